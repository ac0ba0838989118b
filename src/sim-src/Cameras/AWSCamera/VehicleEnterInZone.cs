namespace TellaDor.Services
{
    /// <summary>Signal: the trainee's view has gone under a roof (Inside), or out from under it.</summary>
    public class VehicleEnterInZone
    {
        public VehicleEnterInZone(bool inside)
        {
            Inside = inside;
        }

        public bool Inside { get; }
    }
}
