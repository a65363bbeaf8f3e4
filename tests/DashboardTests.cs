/*
 * Unit tests for the dashboard as a client sees it. They step the highlight with w and s, toggle
 * the navigation and music menus with a, and click PlayNextSong and QuattroFrecce, then read
 * button colours, visibility, the songs' playing flags, the frecce mute and the indicator colour.
 * One test switches NetworkServer.active on, and the next Scene resets it.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Networking;
using Xunit;

public class DashboardTests
{
    /// <summary>
    /// Returns the indices of the grey entries in buttonList. Index 0 is the menu's own Image, so
    /// the buttons are 1 to 3.
    /// </summary>
    static int[] Greys(Scene scene) =>
        Enumerable.Range(0, scene.listener.buttonList.Length).Where(i => scene.listener.buttonList[i].color == Color.grey).ToArray();

    [Fact]
    public void WAndSMoveTheHighlightBetweenButtonOneAndTheLast()
    {
        var scene = CarTests.Run("client", "s");
        Assert.Equal(new[] { 1 }, Greys(scene));
        Assert.Equal(Color.black, scene.listener.buttonList[0].color);
        // From 1, three s presses reach 3 and stay there; three w presses come back to 1 and stop.
        CarTests.Frames(scene, "s", "s", "s");
        Assert.Equal(new[] { 3 }, Greys(scene));
        CarTests.Frames(scene, "w", "w", "w");
        Assert.Equal(new[] { 1 }, Greys(scene));
    }

    [Fact]
    public void NavigationSearchTogglesFromButtonOneOrItsClickOnly()
    {
        var scene = CarTests.Run("client", "s", "a");
        Assert.True(scene.navigationSearch.activeSelf);
        scene.Frame("NavigationMenuPressed");
        Assert.False(scene.navigationSearch.activeSelf);
        // With the highlight on 1, s moves it to 2, and a on button 2 opens neither menu.
        CarTests.Frames(scene, "s", "a");
        Assert.False(scene.navigationSearch.activeSelf);
        Assert.False(scene.musicMenu.activeSelf);
    }

    [Fact]
    public void AOnButtonThreeTogglesTheMusicMenu()
    {
        var scene = CarTests.Run("client", "s", "s", "s", "a");
        Assert.True(scene.musicMenu.activeSelf);
        scene.Frame("a");
        Assert.False(scene.musicMenu.activeSelf);
    }

    [Fact]
    public void PlayNextSongMovesOnAndReplaysTheLast()
    {
        var scene = CarTests.Run("client", "PlayNextSong");
        Assert.Equal(new[] { false, true, false }, scene.listener.songs.Select(s => s.isPlaying));
        // From song 1, the next click reaches 2 and the one after that replays 2.
        CarTests.Frames(scene, "PlayNextSong", "PlayNextSong");
        Assert.Equal(new[] { false, false, true }, scene.listener.songs.Select(s => s.isPlaying));
    }

    [Fact]
    public void QuattroFrecceTogglesTheLightsTheirSoundAndTheIndicator()
    {
        var scene = CarTests.Run("client", "QuattroFrecce");
        var sound = scene.frecce.GetComponent<AudioSource>();
        Assert.True(scene.frecce.activeSelf);
        Assert.False(sound.mute);
        Assert.Equal(Color.red, scene.listener.frecceImg.color);
        scene.Frame("QuattroFrecce");
        Assert.False(scene.frecce.activeSelf);
        Assert.True(sound.mute);
        Assert.Equal(Color.white, scene.listener.frecceImg.color);

        // The server takes the [ClientRpc] branch.
        NetworkServer.active = true;
        scene.Frame("QuattroFrecce");
        Assert.True(scene.frecce.activeSelf);
        Assert.False(sound.mute);
    }
}
