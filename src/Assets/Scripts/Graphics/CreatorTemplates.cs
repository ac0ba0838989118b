/*
 * Applies every supported descriptor found on the GameObject itself, not on its children. For each
 * MaterialDescriptor, PlateDescriptor, WheelsPivotDescriptor and OffsetTextureDescriptor, in that
 * order, it builds a matching creator bound to that descriptor and runs InitializeCreator. In
 * Simulation mode that call draws a random variant before applying it. Several descriptors of one
 * kind are each handled.
 */
using TellaDor.Graphics;
using TellaDor.SimulatorModes;
using UnityEngine;

public static class CreatorTemplates
{
    public static void Instantiate(GameObject go, Mode mode)
    {
        foreach (MaterialDescriptor descriptor in go.GetComponents<MaterialDescriptor>())
        {
            DescriptorCreators<MaterialDescriptor, MaterialCreator>.CreateWithDescriptor(descriptor).InitializeCreator(mode);
        }
        foreach (PlateDescriptor descriptor in go.GetComponents<PlateDescriptor>())
        {
            DescriptorCreators<PlateDescriptor, PlateCreator>.CreateWithDescriptor(descriptor).InitializeCreator(mode);
        }
        foreach (WheelsPivotDescriptor descriptor in go.GetComponents<WheelsPivotDescriptor>())
        {
            DescriptorCreators<WheelsPivotDescriptor, WheelPivotCreator>.CreateWithDescriptor(descriptor).InitializeCreator(mode);
        }
        foreach (OffsetTextureDescriptor descriptor in go.GetComponents<OffsetTextureDescriptor>())
        {
            DescriptorCreators<OffsetTextureDescriptor, OffsetTextureCreator>.CreateWithDescriptor(descriptor).InitializeCreator(mode);
        }
    }
}
