// The start: plays the engine's part for the game's scripts. It registers the scene builders, loads the
// first scene and runs the frame loop, reading a player's touches and the engine's events from standard
// input, one command a line (see README.md).
using System;
using UnityEngine;

public static class Program
{
    public static int Main(string[] args)
    {
        Scenes.RegisterAll();
        Engine.LoadScene(Scenes.First);
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            line = line.Trim();
            if (line.Length == 0 || line.StartsWith("#")) continue;
            if (line == "quit") break;
            Console.WriteLine("> " + line);
            try { Console.WriteLine(Commands.Run(line)); }
            catch (Exception e) { Console.WriteLine("error: " + e.Message); }
        }
        PlayerPrefs.Save();
        return 0;
    }
}
