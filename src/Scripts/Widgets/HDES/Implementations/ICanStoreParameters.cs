/*
 * Contract for a component that collects edited parameter values by ID and then saves them all in
 * one call.
 */
using System.Collections.Generic;

namespace TellaDor.HUD
{
    public interface ICanStoreParameters
    {
        Dictionary<string, string> ModifiedParameters { get; }

        void StoreParameter(string paramID, string paramValue);

        string GetParameter(string paramID);

        void SaveParameters();
    }
}
