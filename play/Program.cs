using System;
using UnityEngine;

// The start: `play` runs the game's scene, `play sample` the platform SDK sample's; then one
// command a line from standard input (see Commands), until the input ends or the game quits.
public static class Program
{
    public static int Main(string[] args)
    {
        bool sample = args.Length > 0 && args[0] == "sample";
        Scene.Register(sample);
        Application.LoadLevel(0);
        // The platform's launch reaches the game once its scene runs: GUIController subscribes to
        // the platform's events in Start, on the first frame.
        Engine.Frame();
        Nemesis.Launch();
        string line;
        while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
        {
            string output = Commands.Run(line);
            if (output.Length > 0)
                Console.WriteLine(output);
        }
        return 0;
    }
}
