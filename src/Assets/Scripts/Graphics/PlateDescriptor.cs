/// <summary>The number plates of a vehicle: every plate pivot shows the same variant.</summary>
public class PlateDescriptor : VehicleTextureDescriptor
{
}
