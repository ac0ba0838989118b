namespace RouteCreator
{
    /// <summary>The instructor's copy of the arrow that marks the free routes' chased entity.</summary>
    public class PIFreeRouteArrowHierarchySync
    {
    }
}
