/*
 * Fades a CanvasGroup's alpha to 1 or 0 over half a second when the static fade events on
 * Interface fire. Only one fade runs at a time: a new request stops the running one and starts
 * from the current alpha, so a reversed fade continues without a jump.
 */
using System.Collections;
using UnityEngine;

public class ScreenCrossfader : MonoBehaviour 
{
    private CanvasGroup myCanvasGroup;
    private IEnumerator fadeCoroutine;

    public void Awake()
    {
        myCanvasGroup = this.GetComponent<CanvasGroup>();
        Interface.UiFadeInEvent += FadeIn;
        Interface.UiFadeOutEvent += FadeOut;
    }
	
    /// <summary>
    /// Unsubscribing keeps the static events from calling into a destroyed component.
    /// </summary>
    public void OnDestroy()
    {
        Interface.UiFadeInEvent -= FadeIn;
        Interface.UiFadeOutEvent -= FadeOut;
    }

    private void FadeIn()         { StartFade(1f); }
    private void FadeOut()         { StartFade(0f); }

    private void StartFade(float goalAlpha)
    {
        if(fadeCoroutine != null)
        {
            StopCoroutine(fadeCoroutine);
            fadeCoroutine = null;
        }
        fadeCoroutine = CrossfadeClips(goalAlpha);
        StartCoroutine(fadeCoroutine);
    }

    private IEnumerator CrossfadeClips(float goalAlpha)
    {
        float currentfade = 0;
        float initialAlpha = myCanvasGroup.alpha;
        float fadeTime = 0.5f;
        while (currentfade < fadeTime)
        {
            currentfade += Time.deltaTime;
            // factor is currentfade / 0.5, so after 0.25 s the alpha is halfway from the start
            // value to the goal; Mathf.Lerp clamps any factor above 1.
            float factor = (1 / fadeTime) * currentfade;
            myCanvasGroup.alpha = Mathf.Lerp(initialAlpha, goalAlpha, factor);
            yield return new WaitForEndOfFrame();
        }
        // This sets the goal alpha exactly and clears the handle, so StartFade knows no fade is
        // running.
        myCanvasGroup.alpha = goalAlpha;
        fadeCoroutine = null;
    }
}
