/*
 * Starts the state flow once the scene wakes and watches every state change from then on. It keeps
 * the previous state so that a glider round is created only on the exact step from PRE_GLIDER to
 * GLIDER. The round survives trips into PAUSE and INVENTORY and is stopped and destroyed on any
 * other state. Unsubscribes when destroyed.
 */
using UnityEngine;

/// <summary>
/// Starts the game; makes the glider round when PRE_GLIDER hands over to GLIDER, and ends it on
/// any state but GLIDER, PAUSE and INVENTORY.
/// </summary>
public class GameMasterView : MonoBehaviour
{
    public GliderGameManagerView gliderGamePrefab;
    private GliderGameManagerView gliderGame;
    private GameMasterModel gmm;
    /// <summary>
    /// Holds SPLASH, the enum's first value, until the first change arrives.
    /// </summary>
    private GameMasterModel.GameStates oldState;

    void Start()
    {
        gmm = GetScripts.GetGameMasterModel();
        gmm.GameStateChanged += OnGameStateChanged;
        gmm.StartSplash();
    }

    void OnDestroy()
    {
        gmm.GameStateChanged -= OnGameStateChanged;
    }

    void OnGameStateChanged(GameMasterModel.GameStates newState)
    {
        // Coming back to GLIDER from PAUSE or INVENTORY fails the PRE_GLIDER check, so the running
        // round is kept rather than rebuilt.
        if (newState == GameMasterModel.GameStates.GLIDER && oldState == GameMasterModel.GameStates.PRE_GLIDER)
        {
            gliderGame = Instantiate(gliderGamePrefab, Vector3.zero, Quaternion.identity);
            // The desert type's int value indexes the map prefabs.
            gliderGame.Setup((int)gmm.GeneratManager.CurrentDesertType);
            gliderGame.SetRandomObstacles(gmm.IsTutorial);
            gliderGame.StartSpawning();
        }
        else if (newState != GameMasterModel.GameStates.GLIDER && newState != GameMasterModel.GameStates.PAUSE
            && newState != GameMasterModel.GameStates.INVENTORY && gliderGame != null)
        {
            gliderGame.StopSpawning();
            Destroy(gliderGame.gameObject);
            gliderGame = null;
        }
        oldState = newState;
    }
}
