using MojoSharp.Compilator;
using MojoSharp.Context;
using MojoSharp.Machine;
using MojoSharp.SmartObjects;
using Sprache;
using UnityEngine;
using Xunit;

// Groups 35 and 32: MojoSharp exercise scripts, the training manager's steps and its mode.
public class TrainingManagerTests
{
    static SmartObject Smart(Context context, string name)
    {
        var go = new GameObject(name);
        var smart = go.AddComponent<SmartAsset>();
        smart.ParentObject = go;
        context.Add(smart);
        return smart;
    }

    [Fact]
    public void TheVirtualMachineCallsTheLibraryMethodsOfAScriptInOrder()
    {
        Host.Boot.Start();
        EngineLoop.Run(0.5f, Host.Program.FrameStep);
        var context = new Context();
        var mainThread = new GameObject("MojoSharp").AddComponent<MainThreadHelper>();
        SmartObject cone = Smart(context, "Cone"), gate = Smart(context, "Gate");
        gate.SetMachine(new VirtualMachine(context, mainThread, Host.Boot.Context.Container));
        var vm = new VirtualMachine(context, mainThread, Host.Boot.Context.Container);

        ByteCode code = new Compiler().Compile("Asset.Enable(\"Cone\", false);\n Babel.SetValue(\"SET_QUIZTIME\", -2.5);\nAsset.Kill( \"Gate\" );");
        Assert.Equal(8, code.Instructions.Count);
        vm.Run(code);
        EngineLoop.Frame(Host.Program.FrameStep);

        Assert.False(cone.gameObject.activeSelf);
        Assert.False(gate.gameObject.activeSelf);
        Assert.Throws<ParseException>(() => new Compiler().Compile("Asset.Enable(\"Cone\" false);"));
    }
}
