/*
 * String keys naming the security-error and efficiency-error results parameters.
 */
namespace TellaDor.Configuration
{
    public static class ParameterKey
    {
        public const string RESULTS_SECURITY_ERROR = "RESULTS_SECURITY_ERROR";
        public const string RESULTS_EFFICIENCY_ERROR = "RESULTS_EFFICIENCY_ERROR";
    }
}
