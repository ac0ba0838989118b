/*
 * Reparents handlebar-mounted light transforms under the handlebar transforms so the lights move
 * with them. One overload handles a single handlebar; the other matches each element group to the
 * handlebar group with the same id. The descriptors are fetched through the supplied functions at
 * call time, and a null result from either one returns without changing anything.
 */
using System;
using UnityEngine;

public static class VehicleLightsUtils
{
    public static void PositionHandlebarLights(Func<HandlebarDescriptor> getHandlebarFunc,
        Func<HandlebarElementsDescriptor> getHandlebarLightsFunc)
    {
        var handlebar = getHandlebarFunc();
        if (handlebar == null)
        {
            return;
        }

        var elements = getHandlebarLightsFunc();
        if (elements == null)
        {
            return;
        }

        foreach (var transform in elements.handlebarElements)
        {
            transform.SetParent(handlebar.handlebar);
        }
    }

    public static void PositionHandlebarLights(Func<MultipleHandlebarDescriptor> getMultipleHandlebarFunc,
        Func<MultipleHandlebarElementsDescriptor> getMultipleHandlebarLightsFunc)
    {
        var multipleHandlebarDescriptor = getMultipleHandlebarFunc();
        if (multipleHandlebarDescriptor == null)
        {
            return;
        }

        var multipleHandlebarElementsDescriptor = getMultipleHandlebarLightsFunc();
        if (multipleHandlebarElementsDescriptor == null)
        {
            return;
        }

        for (var index = 0; index < multipleHandlebarElementsDescriptor.handlebarElementsGroups.Length; index++)
        {
            var elementsGroup = multipleHandlebarElementsDescriptor.handlebarElementsGroups[index];

            // The group's id picks the parent, so each group's elements follow their own handlebar
            // rather than the first one.
            var parent = multipleHandlebarDescriptor.GetHandlebarGroup(elementsGroup.id).handlebarElement;

            foreach (var element in elementsGroup.handlebarElements)
            {
                element.SetParent(parent);
            }
        }
    }
}
