namespace RouteCreator
{
    /// <summary>What the author set for a route: its name, the vehicles that run it, how it loops and their speed and numbers.</summary>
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
