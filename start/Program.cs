// The start: does the host's part that Unity and the scene would do. It builds the scene the scripts
// expect, takes this machine's role from its argument, and runs a frame for each line of standard
// input, printing what a person would see after it.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

/// <summary>
/// Builds in code the object tree and wiring that the scripts expect, then drives it one frame per
/// call. The order of the AddComponent calls is the order of PlayerLoop.behaviours, so it sets the
/// order of Awake, Start and Update, and which script a click reaches first.
/// </summary>
public class Scene
{
    /// <summary>
    /// Seconds that each frame is taken to last, used both as Time.deltaTime and as the real pause
    /// between input lines; the tests' turn and move figures rest on 0.02.
    /// </summary>
    public const float FrameLength = 0.02f;

    public readonly GameObject car, manager, canvas, navigationSearch, musicMenu, frecce;
    public readonly Controller controller;
    public readonly EventListener listener;
    public readonly RadioScript radio;

    public Scene(string role)
    {
        // The loop list is static, so clearing it drops every behaviour of an earlier scene; the
        // role also resets NetworkServer.active, which a test may have changed.
        PlayerLoop.behaviours.Clear();
        NetworkServer.active = role == "server";

        canvas = new GameObject("Canvas");
        car = new GameObject("Car");
        controller = car.AddComponent<Controller>();
        controller.speedInfo = Child(canvas, "Speed").AddComponent<Text>();
        controller.rpmInfo = Child(canvas, "Rpm").AddComponent<Text>();
        // Status reads these texts before any frame has run, so they start at "0" rather than
        // empty.
        controller.speedInfo.text = controller.rpmInfo.text = "0";

        // The menu's own Image comes first, then its buttons: 1 is navigation, 3 is music.
        var menu = Child(canvas, "Menu");
        menu.AddComponent<Image>();
        for (int i = 1; i <= 3; i++)
            Child(menu, "Button" + i).AddComponent<Image>();
        navigationSearch = Child(canvas, "NavigationSearch");
        musicMenu = Child(canvas, "MusicMenu");
        frecce = Child(canvas, "Frecce");
        // The frecce object starts hidden and muted, and Status reports both its visibility and
        // this mute flag.
        frecce.AddComponent<AudioSource>().mute = true;
        navigationSearch.SetActive(false);
        musicMenu.SetActive(false);
        frecce.SetActive(false);

        manager = new GameObject("Manager");
        listener = manager.AddComponent<EventListener>();
        listener.menu = menu;
        listener.navigationSearch = navigationSearch;
        listener.musicMenu = musicMenu;
        listener.frecce = frecce;
        listener.frecceImg = Child(canvas, "QuattroFrecce").AddComponent<Image>();
        // The songs, the first set to play on awake.
        for (int i = 1; i <= 3; i++)
        {
            var song = Child(manager, "Song" + i).AddComponent<AudioSource>();
            // Only the first song is started, so Status's song index reads 0 until a click moves
            // it.
            if (i == 1)
                song.Play();
        }
        radio = manager.AddComponent<RadioScript>();
        radio.playerPath = Path.Combine(AppContext.BaseDirectory, "vlc");

        var game = new GameObject("Game");
        var gameController = game.AddComponent<GameController>();
        gameController.car = car;
        gameController.manager = manager;
        gameController.canvas = canvas;
        var canvasController = game.AddComponent<CanvasController>();
        canvasController.manager = manager;
        canvasController.canvas = canvas;
        game.AddComponent<CarSwitcherController>().car = car;
    }

    static GameObject Child(GameObject parent, string name)
    {
        var child = new GameObject(name);
        child.transform.SetParent(parent.transform);
        return child;
    }

    // A line's words are keys held or pressed in the frame, or clicks on the button wired to the
    // public method of that name on a shown script.
    public string Frame(string line)
    {
        // Empty entries are dropped, so a blank line runs a frame with no keys and no clicks. Keys
        // are set before the frame so that each Update sees them, and clicks follow the frame's
        // Updates, in the line's order.
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        Time.deltaTime = FrameLength;
        Input.keys = words;
        PlayerLoop.RunFrame();
        foreach (var word in words)
        {
            // For each word, the first active behaviour in AddComponent order that declares a
            // public parameterless method of that name takes the click. A word that names no such
            // method, such as a key, finds nothing and is skipped.
            var (script, button) = PlayerLoop.behaviours.Where(b => b.gameObject.activeInHierarchy)
                .Select(b => (b, Button(b, word))).FirstOrDefault(c => c.Item2 != null);
            button?.Invoke(script, null);
        }
        return Status();
    }

    /// <summary>
    /// DeclaredOnly limits clicks to methods that the script's own class declares, not ones
    /// inherited from the engine base classes, and Type.EmptyTypes admits only the overload with no
    /// parameters.
    /// </summary>
    static MethodInfo Button(MonoBehaviour script, string name) =>
        script.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly, Type.EmptyTypes);

    public string Status()
    {
        var t = car.transform;
        // x and z print to two decimals. Highlight and song print -1 when no button is grey or no
        // song plays, and any indicator colour other than red prints as white.
        return $"car at ({t.position.x:0.00}, {t.position.z:0.00}) heading {t.heading:0.#} | speed {controller.speedInfo.text} rpm {controller.rpmInfo.text}"
            + $" | car {Shown(car)}, manager {Shown(manager)}, canvas {Shown(canvas)}"
            + $" | highlight {Array.FindIndex(listener.buttonList, b => b.color == Color.grey)}, navigation {Shown(navigationSearch)}, music menu {Shown(musicMenu)}"
            + $", song {Array.FindIndex(listener.songs, s => s.isPlaying)} playing"
            + $" | frecce {Shown(frecce)}, {(frecce.GetComponent<AudioSource>().mute ? "muted" : "sounding")}, indicator {(listener.frecceImg.color == Color.red ? "red" : "white")}";
    }

    /// <summary>
    /// An object whose own flag is set still reads hidden under a hidden parent.
    /// </summary>
    static string Shown(GameObject o) => o.activeInHierarchy ? "shown" : "hidden";
}

public static class Program
{
    public static int Main(string[] args)
    {
        // && binds tighter than ||, so this rejects any argument count other than one and any role
        // other than the two names, printing the usage to standard error with exit code 2.
        if (args.Length != 1 || args[0] != "server" && args[0] != "client")
        {
            Console.Error.WriteLine("usage: start server|client, keys and clicks on standard input, a line per frame");
            return 2;
        }
        var scene = new Scene(args[0]);
        string line;
        // Runs until standard input ends. The sleep only paces output in real time, while each
        // frame still counts exactly FrameLength of simulated time.
        while ((line = Console.ReadLine()) != null)
        {
            Console.WriteLine(scene.Frame(line));
            Thread.Sleep(TimeSpan.FromSeconds(Scene.FrameLength));
        }
        return 0;
    }
}
