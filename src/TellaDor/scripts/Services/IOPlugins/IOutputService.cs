using System;
using TellaDor.Services;

/// <summary>
/// The outputs of the cockpit's hardware (platform, force feedback and the Babel board's signals), behind one global
/// service that hides the devices.
/// </summary>
public interface IOutputService : IGlobalService, IDisposable
{
    void WriteValue(BabelSignal signal, float value);
    void WriteValue(string signal, float value);
    float ReadValue(string signal);

    /// <summary>Changes a parameter of the Babel board's module; false when it could not.</summary>
    bool ChangeBabelModuleParameter(int paramIndex, int paramValue);

    /// <summary>Starts the Babel board with another configuration file; false when it could not.</summary>
    bool ReloadBabelConfig(string babelConfigName);
}
