/*
 * An interface that declares no members.
 */
namespace RouteCreator
{
    public interface IAttributesExposable
    {
    }
}
