using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts the game afresh, on a fresh data folder, as the start does, and fails on any error the game logs.
public abstract class GameTest : IDisposable
{
    /// <summary>
    /// A unique folder per test keeps saved data from carrying over between tests.
    /// </summary>
    protected readonly string DataFolder = Path.Combine(Path.GetTempPath(), "tricks-test-" + Guid.NewGuid().ToString("N"));

    protected GameTest()
    {
        Directory.CreateDirectory(DataFolder);
        Environment.SetEnvironmentVariable("TRICKS_DATA", DataFolder);
        Environment.SetEnvironmentVariable("TRICKS_ADFILL", null);
        Environment.SetEnvironmentVariable("TRICKS_REMOTE", Path.Combine(DataFolder, "remote.txt"));
        // LC_ALL is cleared because the locale stub reads it before LANG; en_US gives region US.
        Environment.SetEnvironmentVariable("LC_ALL", null);
        Environment.SetEnvironmentVariable("LANG", "en_US.UTF-8");
        Host.Echo = false;
        Restart();
    }

    // Starts the game again on the same data folder, as the player does after closing it.
    protected void Restart()
    {
        TricksScene.Load();
        // A new app starts its idle timer from zero; this test process keeps the game's statics from scene to scene.
        IdleCheck.ReportAction();
    }

    // Starts the game again on a device set to this locale (its region decides the GDPR quiz).
    protected void StartIn(string locale)
    {
        Environment.SetEnvironmentVariable("LANG", locale);
        Restart();
        Do("wait 1");
    }

    protected void Do(params string[] commands)
    {
        foreach (string command in commands)
        {
            Commands.Run(command);
        }
    }

    // What the `screen` command prints: the active screens, then each visible label.
    protected static string Screen()
    {
        // Only lines printed from here on belong to this call's output.
        int from = Host.Lines.Count;
        Commands.Run("screen");
        return string.Join("\n", Host.Lines.Skip(from));
    }

    // The first line of `screen`: the active screens.
    protected static string ActiveScreens()
    {
        return Screen().Split('\n')[0];
    }

    protected static string ButtonsOnScreen()
    {
        int from = Host.Lines.Count;
        Commands.Run("buttons");
        return string.Join("\n", Host.Lines.Skip(from)) + ",";
    }

    // Claims the first daily reward of a fresh game and comes back to the title screen.
    protected void ToTitle()
    {
        Do("wait 2", "click Claim", "wait 3", "click Close", "wait 2");
    }

    // Rides in short holds, so that a release in the air lands the bike on its head; returns the screens shown then.
    protected static string RideUntilCrash()
    {
        // At most 30 rounds, so a ride that never crashes still ends and the test reports the
        // screens.
        for (int i = 0; i < 30 && GameController.Instance.Playing; i++)
        {
            Commands.Run("hold");
            Commands.Run("wait 1");
            Commands.Run("release");
            Commands.Run("wait 1");
        }
        return ActiveScreens();
    }

    protected static bool Printed(string text)
    {
        return Host.Lines.Any(line => line.Contains(text));
    }

    protected static int CountPrinted(string text)
    {
        return Host.Lines.Count(line => line.Contains(text));
    }

    public void Dispose()
    {
        // Errors are copied before unloading, so anything logged during unload is not counted.
        string[] errors = Host.Errors.ToArray();
        Host.UnloadScene();
        Directory.Delete(DataFolder, true);
        // The assert comes last so the data folder is deleted even when the test fails here.
        Assert.Empty(errors);
    }
}
