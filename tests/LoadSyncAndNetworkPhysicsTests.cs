/*
 * Boots the default host and checks its networking. Of the two load sync behaviours, only the load
 * manager's is expected to register. A weight button is expected to send the load by command and
 * by RPC. The physics manager is expected to leave physics on for the machine the host drives.
 * NetworkServer.GetStatsOut is read before and after the press, and its first output, the outgoing
 * message count, must have grown.
 */
using System.IO;
using Rewired;
using TellaDor.Services;
using UnityEngine;
using UnityEngine.Networking;
using Xunit;

// The sync behaviours' commands and RPCs on the network, and the network physics manager.
public class LoadSyncAndNetworkPhysicsTests
{
    [Fact]
    public void TheDumpersLoadSyncsSendTheLoadByCommandAndRpcWhenTheInstructorLoadsIt()
    {
        using (var log = new LogCapture())
        {
            Host.Boot.Start();
            EngineLoop.Run(1.5f, Host.Program.FrameStep);
            Assert.True(log.Has("[UNet] LoadManagerSync netId "));
            Assert.False(log.Has("[UNet] BucketManagerSync netId "));
            // Only the first output is kept as the baseline; the other three are discarded.
            NetworkServer.GetStatsOut(out int before, out _, out _, out _);

            var player = ReInput.players.GetPlayer(0);
            // The action is held for a single 0.1 s window and then released, which makes it one
            // press.
            player.SetActionValue("Cargo_Weight75", 1);
            EngineLoop.Run(0.1f, Host.Program.FrameStep);
            player.SetActionValue("Cargo_Weight75", 0);
            EngineLoop.Run(0.5f, Host.Program.FrameStep);
            Assert.True(log.Has(": command CmdSend(0, 76) on channel 2"));
            Assert.True(log.Has(": RPC RpcUpdate(0, 76) on channel 2"));
            NetworkServer.GetStatsOut(out int after, out _, out _, out _);
            // The traffic must exceed the baseline by more than 20 messages, and the failure
            // message prints the actual difference.
            Assert.True(after - before > 20, "the bucket's cells and the load went by command and RPC: " + (after - before));
        }
    }

    [Fact]
    public void TheNetworkPhysicsManagerLeavesTheMachineThatTheHostDrivesToItsOwnPhysics()
    {
        using (var log = new LogCapture())
        {
            Host.Boot.Start();
            EngineLoop.Run(2f, Host.Program.FrameStep);
            var manager = Object.FindObjectOfType<AlgoryxNetworkPhysicsManager>();
            Assert.Equal("Quarry", manager.gameObject.scene.name);
            Assert.True(log.Has("Physics Enabled: True"));
            Assert.False(log.Has("follows the network: its physics is off here"));
        }
    }
}
