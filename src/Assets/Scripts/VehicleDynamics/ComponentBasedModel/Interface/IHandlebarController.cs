namespace VehicleDynamics {
    /// <summary>
    /// The handlebar of a two-wheeler: the rider's steering input, from -1 (full left) to 1 (full right).
    /// </summary>
    public interface IHandlebarController
    {
        float SteerInput { set; }
    }
}
