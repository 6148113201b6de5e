/*
 * Shows on the SPLASH state and counts splashScreenTime seconds of frame time, then moves to the
 * main menu. GoToNext can also be called directly to skip ahead; it stops the countdown first, so
 * the move happens only once.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

public class SplashScreen : Interface
{
    public float splashScreenTime;
    private IEnumerator splashCoroutine;

    public override void HandleGameStateAll(GameMasterModel.GameStates newState)
    {
        if (newState == GameMasterModel.GameStates.SPLASH)
        {
            Show();
            splashCoroutine = HideCountdown();
            StartCoroutine(splashCoroutine);
        }
        else
        {
            Hide();
        }
    }

    public void GoToNext()
    {
        if (splashCoroutine != null)
        {
            StopCoroutine(splashCoroutine);
        }
        SetVoidDelegate(gameMasterModel.StartMainMenu);
        FadeAndChangeState(false);
    }

    private IEnumerator HideCountdown()
    {
        float timer = 0;
        while (timer < splashScreenTime)
        {
            timer += Time.deltaTime;
            yield return new WaitForEndOfFrame();
        }
        // The handle is cleared before GoToNext, so GoToNext does not stop the very coroutine that
        // is calling it.
        splashCoroutine = null;
        GoToNext();
    }
}
