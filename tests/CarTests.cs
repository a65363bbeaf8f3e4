/*
 * Unit tests that build a scene from a role and drive the car with lines of keys, then check the
 * controller's acceleration, the car's heading and position, the speed and rpm texts with their
 * log lines, and which objects each role shows. Parallel runs are turned off because the behaviour
 * list, NetworkServer.active, Input.keys and Console.Out are static and shared by every scene.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class CarTests
{
    // Builds the scene as the start does and runs one frame a line.
    public static Scene Run(string role, params string[] lines)
    {
        var scene = new Scene(role);
        Frames(scene, lines);
        return scene;
    }

    public static void Frames(Scene scene, params string[] lines)
    {
        foreach (var line in lines)
            scene.Frame(line);
    }

    static string[] Repeat(int count, string line) => Enumerable.Repeat(line, count).ToArray();

    [Fact]
    public void DriveClampsAccelerationTurnsAndMovesAlongTheHeading()
    {
        // Thirty frames of up leave acceleration at its limit of 1.
        var scene = Run("server", Repeat(30, "up"));
        Assert.Equal(1f, scene.controller.acceleration);

        // 50 degrees a second at 0.02 s a frame: 90 frames turn the car a quarter right.
        Frames(scene, Repeat(90, "right"));
        var before = scene.car.transform.position;
        // This frame has no keys. At heading 90, Translate turns the forward move into +x, so 10
        // units a second times 0.02 s gives 0.2 in x and nothing in z.
        scene.Frame("");
        var after = scene.car.transform.position;
        Assert.Equal(90f, scene.car.transform.heading, 3);
        Assert.Equal(10f * 0.02f, after.x - before.x, 4);
        Assert.Equal(0f, after.z - before.z, 4);

        // One frame of left turns back 50 × 0.02 = 1 degree.
        scene.Frame("left");
        Assert.Equal(89f, scene.car.transform.heading, 3);
        Frames(scene, Repeat(50, "down"));
        Assert.Equal(-1f, scene.controller.acceleration);
    }

    [Fact]
    public void SpeedAndRpmShowTheAbsoluteValuesAndLogEachChange()
    {
        var log = new StringWriter();
        var output = Console.Out;
        Console.SetOut(log);
        // Debug.Log writes to Console.Out, so redirecting it lets the test count log lines: 25 up
        // frames log 20.
        var scene = Run("server", Repeat(25, "up"));
        Assert.Equal("50", scene.controller.speedInfo.text);
        Assert.Equal("2200", scene.controller.rpmInfo.text);
        Assert.Equal(20, log.ToString().Split('\n', StringSplitOptions.RemoveEmptyEntries).Length);

        // Thirty-one down frames bring the speed text to 25 and rpm to 1100; twenty more show 50
        // and 2200 again, because the texts hold absolute values.
        Frames(scene, Repeat(31, "down"));
        Assert.Equal("25", scene.controller.speedInfo.text);
        Assert.Equal("1100", scene.controller.rpmInfo.text);
        Frames(scene, Repeat(20, "down"));
        Assert.Equal("50", scene.controller.speedInfo.text);
        Assert.Equal("2200", scene.controller.rpmInfo.text);
        Console.SetOut(output);
    }

    [Theory]
    [InlineData("server", true)]
    [InlineData("client", false)]
    public void TheServerShowsTheCarAndAClientTheDashboard(string role, bool server)
    {
        // One blank frame runs the first Awake and Start. After it, the server keeps the car shown
        // and a client keeps the manager and canvas.
        var scene = Run(role, "");
        Assert.Equal(server, scene.car.activeSelf);
        Assert.Equal(!server, scene.manager.activeSelf);
        Assert.Equal(!server, scene.canvas.activeSelf);
    }
}
