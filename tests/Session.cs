using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the example's scene 0 and types commands into it as a user at the console does.
/// </summary>
public static class Session {
    public static void Begin(bool online) {
        Application.internetReachability = online ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable;
        Shell.Start();
    }

    /// <summary>
    /// Runs the commands and returns what they printed, ending with the screen.
    /// </summary>
    public static string Run(params string[] lines) {
        StringWriter output = new StringWriter();
        foreach (string line in lines.Append("show")) {
            Shell.Frames(Shell.Execute(line, output));
        }
        return output.ToString();
    }

    /// <summary>
    /// Runs frames until the condition holds, for ten seconds at most.
    /// </summary>
    public static void WaitFor(Func<bool> condition) {
        for (int x = 0; x < 200 && !condition(); x++) {
            Shell.Frames(.05f);
        }
    }

    /// <summary>
    /// The screen line that holds the text, with the lines of its siblings that follow it.
    /// </summary>
    public static string Block(string screen, string text, int lines) {
        string[] all = screen.Split('\n');
        int at = Array.FindLastIndex(all, l => l.Contains(text));
        Assert.True(at >= 0, text + " is not on the screen");
        return string.Join("\n", all.Skip(at).Take(lines + 1));
    }
}
