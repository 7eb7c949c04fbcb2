// The start: registers a builder per scene, loads scene 0 and plays it, reading the player's commands from
// standard input (see README.md).
using System;
using System.IO;
using UnityEngine.StandIn;

public static class Program
{
    public static int Main(string[] args)
    {
        Engine.Reset(null);
        SceneBuilders.Register();
        Engine.LoadSceneNow(0);
        string line;
        while ((line = Console.ReadLine()) != null)
            if (!Commands.Run(line, Console.Out)) break;
        Engine.Quit();
        return 0;
    }
}
