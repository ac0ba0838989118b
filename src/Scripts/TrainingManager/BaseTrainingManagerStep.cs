/*
 * Defines the contract the Training Manager runs each step through for an exercise configuration.
 * Subclasses must implement InitializeInScene, and they may override ordering, inclusion,
 * per-frame Update and finalization, whose defaults are 0, true and empty bodies. It also provides
 * script loading: a script file is read from the exercise folder and compiled into ByteCode for a
 * SmartObject method.
 */
using MojoSharp.Compilator;
using MojoSharp.IO;
using MojoSharp.SmartObjects;
using TellaDor.Services;
using Sprache;
using System.Collections.Generic;
using TrainingManager;
using UnityEngine;
using Zenject;

public abstract class BaseTrainingManagerStep
{
    [Inject] protected ITrainingManagerSceneService TmService;

    public abstract void InitializeInScene(TellaDor.IExerciseConfiguration exerciseConfiguration);

    public virtual int GetOrder() { return 0; }
    public virtual bool ShouldAddStep(TellaDor.IExerciseConfiguration exerciseConfiguration) { return true; }
    public virtual void Update() { }

    public virtual void FinalizeInScene()
    {
        
    }

    /// <summary>
    /// Reads and compiles on every call with no caching, and any read or compile exception goes to
    /// the caller.
    /// </summary>
    protected ByteCode GetCompiledCode(TMScript script)
    {
        Compiler compiler = new Compiler();
        string source = FileIO.ReadScript(TmService.GetExerciseFolder(), script.FileName);
        return compiler.Compile(source);
    }
    /// <summary>
    /// Only ParseException is caught here, so any other exception leaves the method and skips the
    /// remaining scripts. The message names just the file when the SmartObject has no parent
    /// object, and otherwise names the method, the parent's name and the file.
    /// </summary>
    protected virtual void LoadScripts(SmartObject smartGo, List<TMScript> scripts, object optionalArgInOverride = null)
    {
        foreach (TMScript script in scripts)
        {
            try
            {
                smartGo.AddMethod(script.MethodName, GetCompiledCode(script));
            }
            catch (ParseException)
            {
                string error1 = "TM exercise parsing error in script ";
                string error2 = smartGo.ParentObject == null ? script.FileName : script.MethodName + " of " + smartGo.ParentObject.name +
                                $".\nScript file name: {script.FileName}";
                Debug.LogError(error1 + error2);
                TmService.ParsingErrors += error1 + error2 + "\n\n";
            }
        }
    }
}
