using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts the game afresh: no save or prefs, the scene loaded as the example builds it, one frame run.</summary>
public abstract class GameTest
{
    protected GameTest()
    {
        EngineHost.Clear();
        // A new game model, as a new start of the program has.
        typeof(GetScripts).GetField("gameMasterModel", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        Input.touches = new Touch[0];
        Directory.Delete(Application.persistentDataPath, true);
        LocalizationManager.LoadTexts();
        Scene.Build();
        EngineHost.Frame();
    }

    protected static GameMasterModel Model => GetScripts.GetGameMasterModel();

    /// <summary>Runs the user's commands; returns what the last one printed.</summary>
    protected static string Run(params string[] commands) => commands.Select(Scene.Command).ToArray().Last();

    protected static bool SaveExists => File.Exists(Application.persistentDataPath + "/saveGame.gd");
}
