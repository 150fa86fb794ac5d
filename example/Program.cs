// The host's part: loads the scene, then plays it from typed commands on standard input (one a line).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using VoxelBusters.NativePlugins;

public static class Program
{
    public static void Main()
    {
        TricksScene.Load();
        string line;
        // Load must run first so the scene exists. The loop then ends when ReadLine returns null
        // at end of input, or when Run returns false for "quit".
        while ((line = Console.ReadLine()) != null && Commands.Run(line)) { }
    }
}

public static class Commands
{
    // Runs one command; false for quit. Lines starting with '#' are comments.
    public static bool Run(string line)
    {
        // With a count of 2, everything after the first word stays one argument. For example,
        // "wait 1.5" gives ["wait", "1.5"], and "click A B" gives the argument "A B".
        var words = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
        // Blank lines and '#' lines return true, so reading goes on.
        if (words.Length == 0 || words[0].StartsWith("#")) return true;
        string arg = words.Length > 1 ? words[1].Trim() : "";
        switch (words[0])
        {
            case "wait":
                // The invariant culture makes "0.5" parse the same on every locale. A bad number
                // only prints the usage, and no time passes.
                if (float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out var s)) Host.Run(s);
                else Host.Print("usage: wait SECONDS");
                break;
            // Space stays down from "hold" until "release", across any number of waits between
            // them.
            case "hold": Input.SetKey(KeyCode.Space, true); break;
            case "release": Input.SetKey(KeyCode.Space, false); break;
            case "click":
                // Only the first enabled, interactable button with that exact name is clicked, so
                // a name repeated on two visible screens reaches the earlier one in Host.All
                // order.
                var b = Buttons().FirstOrDefault(x => x.name == arg);
                if (b == null) { Host.Print("no button " + arg); break; }
                // A handler's exception is logged, not rethrown, so one failing listener does not
                // end the session. Host.Frame runs after either outcome.
                try { b.onClick.Invoke(); } catch (Exception e) { Debug.LogException(e); }
                Host.Frame();
                break;
            case "pause": Host.Pause(true); break;
            case "resume": Host.Pause(false); break;
            case "notify": NotificationService.OpenFirstScheduled(); break;
            case "screen": Screen(); break;
            case "buttons": Host.Print("buttons: " + string.Join(", ", Buttons().Select(x => x.name))); break;
            case "quit": return false;
            // Unknown words print the command list and still return true.
            default: Host.Print("unknown command " + words[0] + " (wait S, hold, release, click NAME, pause, resume, notify, screen, buttons, quit)"); break;
        }
        return true;
    }

    // Buttons on screen: active in hierarchy, enabled and interactable.
    static IEnumerable<Button> Buttons() => Host.All<Button>().Where(b => b.enabled && b.interactable);

    // The active screens and windows, then each visible label's text (and the distance bar).
    static void Screen()
    {
        Host.Print("screen: " + string.Join(", ", TricksScene.Screens.Where(g => g != null && g.activeInHierarchy).Select(g => g.name)));
        foreach (var g in Host.All<Graphic>())
        {
            // Only TextMeshProUGUI and legacy Text carry text. Other Graphics, such as Images,
            // give null and are skipped.
            string text = g is TextMeshProUGUI t ? t.text : g is Text x ? x.text : null;
            // Newlines become " / " so each label prints on one line: "A\nB" prints as "A / B".
            if (g.enabled && !string.IsNullOrEmpty(text)) Host.Print("  " + g.name + ": " + text.Replace("\n", " / "));
        }
        // Values are rounded, so a slider at 37.6 with max 100 prints "38 of 100".
        foreach (var sl in Host.All<Slider>()) Host.Print("  " + sl.name + ": " + Mathf.RoundToInt(sl.value) + " of " + Mathf.RoundToInt(sl.maxValue));
    }
}
