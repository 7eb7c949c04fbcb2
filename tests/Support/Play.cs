// Starts each test from a fresh world: the game's statics as at launch, no objects, an empty data folder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Reflection.Emit;
using UnityEngine.StandIn;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

public static class Play
{
    public static string DataDir { get; private set; }

    /// What the game logged since the launch.
    public static readonly List<string> Log = new List<string>();
    static Play() => Engine.Logged += (type, message) => Log.Add(message);

    /// A new launch, as the start makes it: fresh engine and game statics, scene 0 loaded; the data folder is
    /// kept when given (a restart).
    public static void Launch(string dataDir = null)
    {
        DataDir = dataDir ?? Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
        Engine.echoLog = false;
        Log.Clear();
        ResetStatics(Assembly.Load("Game"));
        Engine.Reset(DataDir);
        SceneBuilders.Register();
        Engine.LoadSceneNow(0);
    }

    /// Re-runs the static initialisers of the game's classes, as a new process would.
    static void ResetStatics(Assembly game)
    {
        foreach (var t in game.GetTypes())
        {
            if (t.ContainsGenericParameters) continue;
            foreach (var f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                if (!f.IsLiteral && !f.IsInitOnly) f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
            if (t.TypeInitializer != null) RunInitializer(t);
        }
    }

    /// Runs a class's static initialiser again (reflection's Invoke skips one that has already run).
    static void RunInitializer(Type t)
    {
        var method = new DynamicMethod("init " + t.Name, null, Type.EmptyTypes, t.Module, true);
        var il = method.GetILGenerator();
        il.Emit(OpCodes.Call, t.TypeInitializer);
        il.Emit(OpCodes.Ret);
        method.Invoke(null, null);
    }

    /// From the splash into the room, as a player enters it from the menu.
    public static void EnterRoom() => Do("wait 4", "tap ButtonPlay", "wait 1");

    /// A player with an adult `animal`, which unlocks the game, goes from the room's games list into the game's `tile`.
    public static void OpenGame(string animal, string tile)
    {
        CalneNor.SavedData.SetInt(animal, 3);
        CalneNor.SavedData.SetInt("GamesUnlocked", 1);
        EnterRoom();
        Do("tap ButtonGames", "wait 1", "tap " + tile, "wait 3");
    }

    /// Runs the player's commands, as typed at the start.
    public static string Do(params string[] lines)
    {
        var output = new StringWriter();
        foreach (var line in lines) Commands.Run(line, output);
        return output.ToString();
    }
}
