//<summary>
//Class to simplify the Babel SDK communication with Unity game engine
//</summary>
public static class BabelInput
{
    //Start Babel Result
    // 1 : OK
    // 0 : Otro proceso
    //-1 : No se ha encontrado fichero SMKBabel.ini
    //-2 : Error estableciendo socket
    //-3 : Error relacionado con el módulo
    //-4 : SMKBabel ya inicializado
    public enum InitStatusCode
    {
        /// <summary>
        /// The start-up Babel <3
        /// </summary>
        Ok = 1,

        /// <summary>
        /// Otro proceso (?)
        /// </summary>
        NotUsed = 0,

        /// <summary>
        /// The Babel .ini file was not found
        /// </summary>
        FileError = -1,

        /// <summary>
        /// Babel socket error
        /// </summary>
        SocketError = -2,

        /// <summary>
        /// Babel module error
        /// </summary>
        ModuleError = -3,

        /// <summary>
        /// SMKBabel already set up
        /// </summary>
        AlreadyInit = -4
    }

    /// <summary>
    /// Initialization code   
    /// </summary>
    public static int InitBabelCode { get; private set; }

    /// <summary>
    /// Set by both InitializeBabel and ReloadBabelConfig. A code outside the enum range still
    /// casts, giving an unnamed value.
    /// </summary>
    public static InitStatusCode initStatusCode { get; private set; }

    /// <summary>
    /// Initializes Babel interface
    /// </summary>
    public static bool InitializeBabel()
    {
        // Exists fails when the native Babel calls throw, so no start is attempted without them.
        if (!Exists())
        {
            return false;
        }

        // When Babel is already running this returns true without calling start again, leaving
        // InitBabelCode and initStatusCode unchanged.
        if (IsActive())
        {
            return true;
        }

        InitBabelCode = SMKBabel.start_SMKBabel();
        initStatusCode = (InitStatusCode)InitBabelCode;

        UnityEngine.Debug.Log(string.Format("<<<BabelInput.InitBabel>>> returns '{0}' initStatusCode (Code '{1}')", initStatusCode, InitBabelCode));

        return IsStartCodeValid(InitBabelCode);
    }
    /// <summary>
    /// Returns true if the specified code is valid for Babel.
    /// </summary>
    /// <param name="code"></param>
    /// <returns></returns>
    public static bool IsStartCodeValid(int code)
    {
        // AlreadyInit (-4) counts as success alongside Ok (1). Every other code, including 0, is a
        // failure.
        return (code == (int)InitStatusCode.Ok) || (code == (int)InitStatusCode.AlreadyInit);
    }

    //Ejecutar en la ultima linea de run 
    public static void CloseBabel()
    {
        SMKBabel.close_SMKBabel();
    }

    /// <summary>
    /// Returns true if Babel is running and the communication is OK.
    /// </summary>
    public static bool IsActive()
    {
        // Only a positive status counts as active; zero and negative mean not running.
        return SMKBabel.getStatus_SMKBabel() > 0;
    }

    /// <summary>
    /// Returns true if SMKBabel namespace has been implemented
    /// </summary>
    public static bool Exists()
    {
        // IsActive is called only for the exception it may throw; its result is discarded.
        try
        {
            IsActive();
            return true;
        }
        catch
        {
            return false;
        }
    }

    public static float GetRawValue(BabelSignal signal)
    {
        return SMKBabel.getValue_SMKBabel(signal.Name);
    }

    public static float GetRawValue(string signal)
    {
        return SMKBabel.getValue_SMKBabel(signal);
    }

    public static float GetAxisValue(BabelSignal signal)
    {
        return SMKBabel.getValue_SMKBabel(signal.Name);
    }

    public static bool GetButtonValue(BabelSignal signal)
    {
        // The threshold is strictly above 0.5, so exactly 0.5 reads as released.
        return SMKBabel.getValue_SMKBabel(signal.Name) > 0.5f;
    }

    /// <summary>
    /// Writes any float value, not only 0 or 1.
    /// </summary>
    public static void SetButtonValue(BabelSignal signal, float value)
    {
        SMKBabel.setValue_SMKBabel(signal.Name, value);
    }

    public static void SetButtonValue(string signal, float value)
    {
        SMKBabel.setValue_SMKBabel(signal, value);
    }

    public static void SetValueChar(BabelSignal signal, string value)
    {
        SMKBabel.setValueChar_SMKBabel(signal.Name, value);
    }

    public static bool SetModuleParameter(int paramIndex, int paramValue)
    {
        UnityEngine.Debug.Log(string.Format("BABEL - Modificacion de parametro {0} con valor {1} ", paramIndex, paramValue));
        var res = SMKBabel.setModuleParameter_SMKBabel(paramIndex, paramValue);

        if (res)
        {
            UnityEngine.Debug.Log(string.Format("BABEL - Parametro {0} modificado con valor {1}", paramIndex, paramValue));
        }
        else
        {
            UnityEngine.Debug.Log(string.Format("BABEL - ERROR en la modificacion del parametro {0} con valor {1}", paramIndex, paramValue));
        }

        return res;
    }

    /// <summary>
    /// Reload and start a new Babel configuration.
    /// </summary>
    /// <param name="babelConfigName">Babel configuration .ini file</param>
    /// <returns></returns>
    public static bool ReloadBabelConfig(string babelConfigName)
    {
        // Builds a path relative to the working directory, e.g. 'CAT140' becomes '.\CAT140.ini'.
        // The name must not include the extension.
        babelConfigName = @".\" + babelConfigName + ".ini";

        int status = SMKBabel.start_SMKBabel2(babelConfigName, string.Empty, string.Empty);

        // Only initStatusCode is updated here; InitBabelCode keeps its earlier value.
        initStatusCode = (InitStatusCode)status;

        return IsStartCodeValid(status);
    }
}
