/*
 * Configuration keys for infraction notification and filtering; each equals its own name.
 */
namespace TellaDor.Configuration
{
    public static class CfgPropertyId
    {
        public const string Product_InfractionsNotification = "Product_InfractionsNotification";
        public const string Product_Infraction_Filter = "Product_Infraction_Filter";
    }
}
