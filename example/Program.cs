// The console program that does Unity's part: reads one command a line from standard input and
// runs frames in real time between them, until Application.Quit or the end of the input.
using System;
using System.Collections.Concurrent;
using System.Threading;
using UnityEngine;

public static class Program {
    public static void Main() {
        Shell.Start();
        BlockingCollection<string> lines = new BlockingCollection<string>();
        new Thread(() => {
            string line;
            while ((line = Console.ReadLine()) != null) {
                lines.Add(line);
            }
            lines.CompleteAdding();
        }) { IsBackground = true }.Start();
        while (!Player.QuitRequested) {
            if (lines.TryTake(out string line)) {
                Console.WriteLine("> " + line);
                Shell.Frames(Shell.Execute(line, Console.Out));
            }
            else if (lines.IsCompleted) {
                break;
            }
            else {
                Shell.Frames(0);
            }
        }
        if (Player.QuitRequested) {
            Console.WriteLine("Application.Quit");
        }
    }
}
