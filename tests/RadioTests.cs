/*
 * Unit test for the radio clicks. After each click it reads RadioScript's private process field by
 * reflection and checks that the old player exited, a new one runs, and its arguments match the
 * expected station; the last player is killed at the end.
 */
using System.Diagnostics;
using System.Reflection;
using UnityEngine.Networking;
using Xunit;

public class RadioTests
{
    static Process Player(Scene scene) =>
        (Process)typeof(RadioScript).GetField("process", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(scene.radio);

    // Each click ends the running player and starts one with the stream the pattern matches.
    static void Click(Scene scene, string click, string stream)
    {
        var before = Player(scene);
        scene.Frame(click);
        var player = Player(scene);
        Assert.NotSame(before, player);
        // The old player must exit within 5000 ms; on the first click there is none.
        Assert.True(before == null || before.WaitForExit(5000));
        Assert.False(player.HasExited);
        Assert.Matches(stream, player.StartInfo.Arguments);
    }

    [Fact]
    public void RadioClicksRestartThePlayerOnTheNextOrPreviousStationOrNone()
    {
        // No frame runs here, so the scripts' Awake and Start happen in the first click's frame.
        var scene = CarTests.Run("client");
        try
        {
            Click(scene, "playRadio", "RadioDeejay");
            Click(scene, "previousRadio", "RadioDeejay");
            Click(scene, "nextRadio", "RadioM2o");
            Click(scene, "pauseRadio", "^$");
            scene.radio.i = 5;
            Click(scene, "nextRadio", "RadioCapital");
            Click(scene, "nextRadio", "RadioCapital");

            // The server takes the [ClientRpc] branch.
            NetworkServer.active = true;
            Click(scene, "previousRadio", "rai.it/5");
        }
        finally
        {
            Player(scene)?.Kill();
        }
    }
}
