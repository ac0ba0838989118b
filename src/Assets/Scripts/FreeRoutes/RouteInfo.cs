/*
 * Serializable record of a route's settings, which starts with an empty name and no vehicle types.
 */
namespace RouteCreator
{
    [System.Serializable]
    public class RouteInfo
    {
        public string name = string.Empty;
        public int[] vehicleType = new int[0];
        public int loopType;
        public float speed;
        public int amount;
        public float frecuency;
    }
}
