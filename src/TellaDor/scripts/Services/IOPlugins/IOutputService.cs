/*
 * Global, disposable service that reads and writes signal values by BabelSignal or by name, and
 * changes Babel parameters or config, returning success.
 */
using System;
using TellaDor.Services;

public interface IOutputService : IGlobalService, IDisposable
{
    void WriteValue(BabelSignal signal, float value);
    void WriteValue(string signal, float value);
    float ReadValue(string signal);

    bool ChangeBabelModuleParameter(int paramIndex, int paramValue);

    bool ReloadBabelConfig(string babelConfigName);
}
