using System.Collections;
using UnityEngine;

/// <summary>
/// Base of the screens: follows the game state, shows its Canvas and changes state behind a fade.
/// </summary>
public class Interface : MonoBehaviour
{
    public static event System.Action UiFadeInEvent, UiFadeOutEvent;
    protected GameMasterModel gameMasterModel;
    private System.Action[] voidDelegates;
    private System.Action<bool> boolDelegate;

    public virtual void OnEnable()
    {
        gameMasterModel = GetScripts.GetGameMasterModel();
        gameMasterModel.GameStateChanged += HandleGameStateAll;
    }

    public virtual void OnDestroy() => gameMasterModel.GameStateChanged -= HandleGameStateAll;

    public virtual void HandleGameStateAll(GameMasterModel.GameStates newState)
    {
        if (newState == GameMasterModel.GameStates.PAUSE) HandleGameStatePause();
    }

    public virtual void HandleGameStatePause() { }

    /// <summary>Only the Canvas turns off, so the object's coroutines and subscription live on.</summary>
    public virtual void Show() => GetComponent<Canvas>().enabled = true;

    public virtual void Hide() => GetComponent<Canvas>().enabled = false;

    public void SetVoidDelegate(params System.Action[] delegates) => voidDelegates = delegates;

    public void SetBoolDelegate(System.Action<bool> boolAction) => boolDelegate = boolAction;

    /// <summary>Fades in; after 0.5 s runs the delegates (the bool one first or last), clears them, fades out.</summary>
    public void FadeAndChangeState(bool boolDelegateFirst, bool boolValue = false) =>
        StartCoroutine(FadeCoroutine(boolDelegateFirst, boolValue));

    private IEnumerator FadeCoroutine(bool boolDelegateFirst, bool boolValue)
    {
        UiFadeInEvent?.Invoke();
        yield return new WaitForSeconds(0.5f);
        if (boolDelegateFirst) boolDelegate?.Invoke(boolValue);
        foreach (System.Action a in voidDelegates ?? new System.Action[0]) a();
        if (!boolDelegateFirst) boolDelegate?.Invoke(boolValue);
        voidDelegates = null;
        boolDelegate = null;
        UiFadeOutEvent?.Invoke();
    }
}
