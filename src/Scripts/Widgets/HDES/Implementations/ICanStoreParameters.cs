using System.Collections.Generic;

namespace TellaDor.HUD
{
    /// <summary>A component that keeps the parameters that the trainee changes, to save them in the session's context.</summary>
    public interface ICanStoreParameters
    {
        Dictionary<string, string> ModifiedParameters { get; }

        void StoreParameter(string paramID, string paramValue);

        string GetParameter(string paramID);

        void SaveParameters();
    }
}
