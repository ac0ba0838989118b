namespace RouteCreator
{
    /// <summary>An entity of a free route whose attributes (speed, lights, ...) the route's nodes set.</summary>
    public interface IAttributesExposable
    {
    }
}
