using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[CollectionDefinition("Game", DisableParallelization = true)]
public class GameCollection { }

/// <summary>Each test loads the scene through host/Scene.cs on a fresh save, and unloads it after.</summary>
[Collection("Game")]
public abstract class GameTest : IDisposable
{
    static readonly string save = Path.Combine(Path.GetTempPath(), "railshooter-tests-" + Environment.ProcessId);

    protected GameTest()
    {
        Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", save);
        PlayerPrefs.Reload();
        PlayerPrefs.DeleteAll();
        // The same draws each time, so a test plays the same level on every run.
        UnityEngine.Random.InitState(1);
        Scene.Load();
        Engine.Frame();
    }

    public void Dispose()
    {
        Scene.Unload();
        PlayerPrefs.DeleteAll();
    }

    /// <summary>Closes the game and starts it again on the same save.</summary>
    protected static void Restart()
    {
        Scene.Unload();
        PlayerPrefs.Reload();
        Scene.Load();
        Engine.Frame();
    }

    /// <summary>What the player sees: each enabled canvas with its texts, the GUI labels, the targets in view.</summary>
    protected static string ScreenText() { return Program.ScreenText(); }

    /// <summary>A button press, as the host's click command does it.</summary>
    protected static void Click(string target, string arg = null)
    {
        Program.Run(arg == null ? new[] { "click", target } : new[] { "click", target, arg });
    }

    protected static void Wait(float seconds) { Engine.Run(seconds); }

    /// <summary>What the plug-in stand-ins logged while the action ran.</summary>
    protected static string Log(Action act)
    {
        TextWriter old = Console.Out;
        StringWriter log = new StringWriter();
        Console.SetOut(log);
        try { act(); } finally { Console.SetOut(old); }
        return log.ToString();
    }

    /// <summary>From Home to a running game, past the tutorial on a first run.</summary>
    protected static void StartRun()
    {
        Click("HomeHud.PlayClicked");
        Wait(1);
        Click("MenuBarHud.PlayClicked");
        Wait(1);
        if (TutoPopup.Instance.myCanvas.enabled) Click("TutoPopup.HideTuto");
        Wait(0.5f);
    }

    /// <summary>Taps the nearest target in view of the type, waiting for one to come into view.</summary>
    protected static void Shoot(string type = null)
    {
        for (int i = 0; i < 200; i++)
        {
            if (Program.TargetsInView().Any(t => type == null || t.type.ToString() == type)) { Assert.True(Program.Shoot(type)); return; }
            Engine.Frame();
        }
        Assert.Fail("no " + type + " target came into view");
    }
}
