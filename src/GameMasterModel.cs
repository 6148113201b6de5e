/*
 * Keeps the game's current state and changes it only through ChangeState, which sets State and
 * then raises GameStateChanged. Listeners therefore react to every Start/Stop call. Inventory and
 * pause each remember the state they interrupted, and their Stop methods return to it. The save is
 * JSON in the persistent data folder: SaveGame writes it, ContinueGame rebuilds fresh stats from
 * it, and game over deletes it.
 */
using System.IO;
using UnityEngine;

/// <summary>
/// The game's state flow, its stats and the save file.
/// </summary>
public class GameMasterModel : IGameMasterModel
{
    public enum GameStates { SPLASH, MAINMENU, TUTORIAL, GAME, PRE_GLIDER, GLIDER, INVENTORY, PAUSE }
    public enum GameOverReason { AMELIA }

    /// <summary>Raised on each state change with the new state.</summary>
    public event System.Action<GameStates> GameStateChanged;
    public GameStates State { get; private set; }
    public StatsManager StatsManager { get; private set; } = new StatsManager();
    public GeneratManager GeneratManager { get; } = new GeneratManager();
    public bool IsTutorial { get; private set; }

    /// <summary>
    /// Each holds a single slot. Opening the inventory, then pausing, unwinds correctly: StopPause
    /// returns to INVENTORY, then StopInventory returns to the earlier state. Starting the same
    /// overlay twice overwrites its slot with the overlay's own state.
    /// </summary>
    private GameStates stateBeforePause, stateBeforeInventory;
    private bool gameAfterTutorial;
    private static string SavePath => Application.persistentDataPath + "/saveGame.gd";

    public void StartSplash() => ChangeState(GameStates.SPLASH);

    public void StartMainMenu()
    {
        IsTutorial = false;
        ChangeState(GameStates.MAINMENU);
    }

    public void StartTutorial(bool startGameAfter)
    {
        gameAfterTutorial = startGameAfter;
        IsTutorial = true;
        ChangeState(GameStates.TUTORIAL);
    }

    public void StopTutorial()
    {
        // Marks the tutorial as seen in PlayerPrefs. IsTutorial is cleared before StartGame or
        // StartMainMenu raise their state change, so their listeners see it as false.
        PlayerPrefs.SetString("Tutorial", "true");
        IsTutorial = false;
        if (gameAfterTutorial) StartGame(); else StartMainMenu();
    }

    /// <summary>Fresh stats, desert 1 of a random type, then the launch screen.</summary>
    public void StartGame()
    {
        StatsManager = new StatsManager();
        GeneratManager.CurrentDesertNumber = 1;
        // Random.Range with int arguments excludes the upper bound, so this yields 0, 1 or 2: one
        // of the three DesertType values.
        GeneratManager.CurrentDesertType = (GeneratManager.DesertType)Random.Range(0, 3);
        ChangeState(GameStates.PRE_GLIDER);
    }

    public void ContinueGame()
    {
        // Load returns null when there is no readable save, so callers are expected to check
        // CanLoad first.
        SaveData s = Load();
        StatsManager = new StatsManager();
        GeneratManager.CurrentDesertNumber = s.desertNumber;
        GeneratManager.CurrentDesertType = s.desertType;
        HealthManagerModel[] h = Healths();
        // The saved arrays are read in the order Healths returns, Francisco, Amelia and then
        // Glider, and need at least three entries.
        for (int i = 0; i < h.Length; i++)
        {
            // Passes the difference rather than the value: a current health of 100 and a saved 60
            // gives a change of -40, ending at 60.
            h[i].ChangeCurrentHealth(s.health[i] - h[i].CurrentHealth);
            h[i].HasFracture = s.fracture[i];
            h[i].IsSick = s.sick[i];
            h[i].IsImmune = s.immune[i];
        }
        StatsManager.WaterManager.ChangeCurrentWater(s.water);
        InventoryManager im = StatsManager.InventoryManager;
        im.GliderBodyInventory.SetItems(s.bodyItems);
        im.GliderNetInventory.SetItems(s.netItems);
        im.GliderWingInventory.SetItems(s.wingItems);
        StatsManager.GliderManager.SpeedBoost = s.speedBoost;
        // The saved flag decides whether play resumes on the launch screen or in the GAME state.
        ChangeState(s.atPreGlider ? GameStates.PRE_GLIDER : GameStates.GAME);
    }

    public void StartPreGlider() => ChangeState(GameStates.PRE_GLIDER);

    public void StartInventory()
    {
        stateBeforeInventory = State;
        ChangeState(GameStates.INVENTORY);
    }

    public void StopInventory() => ChangeState(stateBeforeInventory);

    public void StartPause()
    {
        stateBeforePause = State;
        ChangeState(GameStates.PAUSE);
    }

    public void StopPause() => ChangeState(stateBeforePause);

    public void StartGliderGame() => ChangeState(GameStates.GLIDER);

    public void StopGliderGame() => ChangeState(GameStates.GAME);

    public void HideMapsCinematics()
    {
        foreach (GameObject g in GameObject.FindGameObjectsWithTag("MapCinematic")) g.SetActive(false);
    }

    public void StartGameOver(GameOverReason reason)
    {
        DeleteSave();
        StartMainMenu();
    }

    /// <summary>Writes the save file.</summary>
    public void SaveGame(bool atPreGlider)
    {
        HealthManagerModel[] h = Healths();
        InventoryManager im = StatsManager.InventoryManager;
        // ConvertAll keeps Healths' order, which ContinueGame relies on when it reads the arrays
        // back.
        File.WriteAllText(SavePath, JsonUtility.ToJson(new SaveData
        {
            desertNumber = GeneratManager.CurrentDesertNumber,
            desertType = GeneratManager.CurrentDesertType,
            health = System.Array.ConvertAll(h, x => x.CurrentHealth),
            fracture = System.Array.ConvertAll(h, x => x.HasFracture),
            sick = System.Array.ConvertAll(h, x => x.IsSick),
            immune = System.Array.ConvertAll(h, x => x.IsImmune),
            water = StatsManager.WaterManager.CurrentWater,
            bodyItems = im.GliderBodyInventory.ItemNames(),
            netItems = im.GliderNetInventory.ItemNames(),
            wingItems = im.GliderWingInventory.ItemNames(),
            speedBoost = StatsManager.GliderManager.SpeedBoost,
            atPreGlider = atPreGlider
        }));
    }

    /// <summary>
    /// Does a full read and parse, so an unparsable file counts as no save.
    /// </summary>
    public bool CanLoad() => Load() != null;

    /// <summary>
    /// File.Delete does not throw when the file is absent, so this is harmless with no save
    /// present.
    /// </summary>
    public void DeleteSave() => File.Delete(SavePath);

    /// <summary>The saved game, or null when the file is missing or does not parse.</summary>
    private SaveData Load()
    {
        // Any read or parse failure, a missing file included, comes back as null.
        try { return JsonUtility.FromJson<SaveData>(File.ReadAllText(SavePath)); }
        catch (System.Exception) { return null; }
    }

    private HealthManagerModel[] Healths() =>
        new[] { StatsManager.HealthFrancisco, StatsManager.HealthAmelia, StatsManager.HealthGlider };

    private void ChangeState(GameStates newState)
    {
        // State is set before the event fires, so handlers that read State see the new value.
        State = newState;
        GameStateChanged?.Invoke(newState);
    }
}
