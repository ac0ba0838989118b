/*
 * Defines two load contracts. ILoad reads a normalized load and sets a percentage tied to a shovel
 * id. ILoadManager adds particle counts, load limits, a content reset and bucket fill levels.
 */
namespace VehicleDynamics {
    public interface ILoad
    {
        float LoadValueNormalized { get; }
        void SetLoadPercentage(float percentage, int currShovelID);
        float GetCurrentLoad();
        float GetOptimalLoadInTons();
        int GetParamID();
    }

    public interface ILoadManager : ILoad 
    {
        int GetCurrentNumOfParticles();
        int GetMaxPatricles();
        float GetMaxLoad();
        float GetOptimalLoad();

        float GetOptimalLoadPercent();
        void ResetContent();

        /// <summary>
        /// Set25PercentBucket through Set100PercentBucket are fixed presets alongside this free
        /// percentage setter.
        /// </summary>
        void SetPercentBucket(float percent);
        void Set25PercentBucket();
        void Set50PercentBucket();
        void Set75PercentBucket();
        void Set100PercentBucket();

        float GetPercentBucket();
    }
    
}
