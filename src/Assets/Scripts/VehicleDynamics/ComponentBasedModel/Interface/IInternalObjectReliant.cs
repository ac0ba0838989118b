namespace VehicleDynamics {
    /// <summary>
    /// A part of the machine that keeps an internal object of the physics vehicle (engine, gearbox...).
    /// The Vehicle asks it to get the object again whenever the physics vehicle is enabled again.
    /// </summary>
    public interface IInternalObjectReliant
    {
        void GetInternalObject();
    }
}
