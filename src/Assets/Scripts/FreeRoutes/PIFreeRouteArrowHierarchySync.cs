/*
 * A class with no members.
 */
namespace RouteCreator
{
    public class PIFreeRouteArrowHierarchySync
    {
    }
}
