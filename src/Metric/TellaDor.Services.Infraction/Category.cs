/*
 * Two infraction categories, each with its own maximum and current points in the service.
 */
namespace TellaDor.Services.Infraction
{
    public enum Category
    {
        Security,
        Efficiency
    }
}
