/// <summary>
/// Plates reuse VehicleTextureDescriptor's random child selection and add nothing.
/// </summary>
public class PlateDescriptor : VehicleTextureDescriptor
{
}
