using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game as the start command does, on a fresh data folder, with the static state of a new
/// process; tests drive it through the example's commands.
/// </summary>
public abstract class GameTest
{
    protected readonly string Data = Path.Combine(Path.GetTempPath(), "tank-tests", Guid.NewGuid().ToString("N"));
    protected Session Game;

    protected GameTest()
    {
        GlobalInfo.LoadMapPath = null;
        GlobalInfo.WinnerRedBlue = 0;
        GlobalInfo.DropDownLastValue = 0;
        GlobalInfo.NewMapCreateTrigger = false;
        Game = new Session(Data);
    }

    /// <summary>Runs the commands and returns what the game printed meanwhile.</summary>
    protected string Run(params string[] commands)
    {
        var output = new StringWriter();
        var console = Console.Out;
        Console.SetOut(output);
        try
        {
            foreach (var command in commands)
            {
                Game.Run(command);
            }
        }
        finally
        {
            Console.SetOut(console);
        }
        return output.ToString();
    }

    protected static T One<T>() => Session.All<T>().Single();

    protected static GameObject[] Tagged(string tag) => Engine.Objects.Where(o => o.tag == tag && o.activeInHierarchy).ToArray();

    protected string File(string name) => System.IO.File.ReadAllText(Path.Combine(Data, name));
}
