using System;
using System.Collections.Generic;
using System.IO;
using Games;
using U3DFrameWork;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the player's scene through the start's own commands, afresh for each test.
/// </summary>
public static class Stage
{
    /// <summary>
    /// The films that ship beside the example.
    /// </summary>
    public static readonly string Films = FindFilms();

    private static string FindFilms()
    {
        DirectoryInfo dir = new DirectoryInfo(AppContext.BaseDirectory);
        while (!Directory.Exists(Path.Combine(dir.FullName, "example", "films")))
        {
            dir = dir.Parent;
        }
        return Path.Combine(dir.FullName, "example", "films");
    }

    /// <summary>
    /// Clears the engine and the player's shared state, then starts the scene on that folder.
    /// </summary>
    public static void Start(string folder = null)
    {
        EngineHost.Reset();
        FacadeManager.instance.sendMessage("setstatus_is_scan", false);
        GameDataManager.FilmPath = GameDataManager.thumbnildata = string.Empty;
        GameDataManager.lastFilmPath = GameDataManager.lastFilmName = string.Empty;
        GameDataManager.lastscenemodeEnum = SceneModelEnum.EXIT_RELEASE;
        GameDataManager.Sound = 1f;
        Program.Start(folder ?? Films);
    }

    /// <summary>
    /// Runs the commands, one a line.
    /// </summary>
    public static void Do(params string[] commands)
    {
        foreach (string command in commands)
        {
            Program.Do(command);
        }
    }

    /// <summary>
    /// What the screen shows for the active object whose path ends in that name; null when it
    /// is not shown.
    /// </summary>
    public static string Shown(string name)
    {
        foreach (KeyValuePair<string, string> line in Program.Screen())
        {
            if (line.Key == name || line.Key.EndsWith("/" + name, StringComparison.Ordinal))
            {
                return line.Value;
            }
        }
        return null;
    }

    public static T Get<T>(string name, int index = 0) where T : Component
    {
        return EngineHost.Find(name, index).GetComponent<T>();
    }

    /// <summary>
    /// What the commands printed to the console.
    /// </summary>
    public static string Printed(params string[] commands)
    {
        TextWriter console = Console.Out;
        StringWriter captured = new StringWriter();
        Console.SetOut(captured);
        try
        {
            Do(commands);
        }
        finally
        {
            Console.SetOut(console);
        }
        return captured.ToString();
    }
}
