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
        foreach (var line in lines)
            scene.Frame(line);
        return scene;
    }

    static string[] Frames(int count, string line) => Enumerable.Repeat(line, count).ToArray();

    [Fact]
    public void DriveClampsAccelerationTurnsAndMovesAlongTheHeading()
    {
        var scene = Run("server", Frames(30, "up"));
        Assert.Equal(1f, scene.controller.acceleration);

        // 50 degrees a second at 0.02 s a frame: 90 frames turn the car a quarter right.
        foreach (var line in Frames(90, "right"))
            scene.Frame(line);
        var before = scene.car.transform.position;
        scene.Frame("");
        var after = scene.car.transform.position;
        Assert.Equal(90f, scene.car.transform.heading, 3);
        Assert.Equal(10f * 0.02f, after.x - before.x, 4);
        Assert.Equal(0f, after.z - before.z, 4);

        scene.Frame("left");
        Assert.Equal(89f, scene.car.transform.heading, 3);
        foreach (var line in Frames(50, "down"))
            scene.Frame(line);
        Assert.Equal(-1f, scene.controller.acceleration);
    }

    [Fact]
    public void SpeedAndRpmShowTheAbsoluteValuesAndLogEachChange()
    {
        var log = new StringWriter();
        var output = Console.Out;
        Console.SetOut(log);
        var scene = Run("server", Frames(25, "up"));
        Assert.Equal("50", scene.controller.speedInfo.text);
        Assert.Equal("2200", scene.controller.rpmInfo.text);
        Assert.Equal(20, log.ToString().Split('\n', StringSplitOptions.RemoveEmptyEntries).Length);

        foreach (var line in Frames(31, "down"))
            scene.Frame(line);
        Assert.Equal("25", scene.controller.speedInfo.text);
        Assert.Equal("1100", scene.controller.rpmInfo.text);
        foreach (var line in Frames(20, "down"))
            scene.Frame(line);
        Assert.Equal("50", scene.controller.speedInfo.text);
        Assert.Equal("2200", scene.controller.rpmInfo.text);
        Console.SetOut(output);
    }

    [Theory]
    [InlineData("server", true)]
    [InlineData("client", false)]
    public void TheServerShowsTheCarAndAClientTheDashboard(string role, bool server)
    {
        var scene = Run(role, "");
        Assert.Equal(server, scene.car.activeSelf);
        Assert.Equal(!server, scene.manager.activeSelf);
        Assert.Equal(!server, scene.canvas.activeSelf);
    }
}
