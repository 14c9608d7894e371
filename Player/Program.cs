using System;
using UnityEngine;

/// <summary>
/// The start: what Unity's player does. It loads the first scene (Menu, or the one named on the
/// command line), runs its first frame and then reads commands from standard input.
/// </summary>
public static class Program
{
    public static int Main(string[] args)
    {
        Scenes.Register();
        string first = args.Length > 0 ? args[0] : "Menu";
        if (!EngineHost.HasScene(first))
        {
            Console.WriteLine("error: no scene named " + first);
            return 1;
        }
        EngineHost.LoadScene(first);
        EngineHost.Frame(0f, 0f, false);
        string line;
        while (!EngineHost.QuitRequested && (line = Console.ReadLine()) != null)
            Commands.Run(line);
        return 0;
    }
}
