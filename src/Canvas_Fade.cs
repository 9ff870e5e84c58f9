/*
 * Covers the screen with a mask, loads a scene behind it and then fades the mask away. SceneChange
 * shows the window, stops any fade still running and starts a coroutine. That coroutine spends
 * half of the given time raising the mask's alpha from 0 to 1, loads the scene, calls the optional
 * callback, then spends the other half lowering alpha back to 0 before hiding.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Canvas_Fade : CanvasWindow<Canvas_Fade>
{
    //
    // ==========================================================================================
    // ==========================================================================================
    #region VARIABLES
    [SerializeField] Image IMG_FadeMask;
    #endregion
    //
    // ==========================================================================================
    // ==========================================================================================


    //
    // ==========================================================================================
    // ==========================================================================================
    #region MonoBehaviour VIRTUAL FUNC
    public void Start()
    {
        // Removes this window's Hide from CanvasRoot.HideAll, so raising that delegate does not
        // cut a fade short.
        CanvasRoot.HideAll -= Hide;
    }
    #endregion
    //
    // ==========================================================================================
    // ==========================================================================================


    //
    // ==========================================================================================
    // ==========================================================================================
    #region FUNC
    public void SceneChange(string sceneName ,float duringTime = 1.0f, Action endCallback = null )
    {
        Show();
        // Stopping earlier coroutines lets a new SceneChange restart the fade instead of two fades
        // fighting over the mask.
        StopAllCoroutines();
        StartCoroutine(FadeAndChangeIenum(sceneName, duringTime, endCallback));
    }

    IEnumerator FadeAndChangeIenum(string sceneName, float duringTime, Action endCallback)
    {
        float passedTime = 0.0f;
        float halfTime = duringTime / 2;
        while (passedTime < halfTime)
        {
            // Unscaled delta time keeps the fade moving even while Time.timeScale is 0.
            passedTime += Time.unscaledDeltaTime;
            var col = IMG_FadeMask.color;
            col.a = Mathf.Lerp(0.0f, 1.0f, passedTime / halfTime);
            IMG_FadeMask.color = col;
            // Moving the window to the last sibling every frame keeps the mask drawn above the
            // other children of the same parent.
            transform.SetAsLastSibling();
            yield return null;
        }

        SceneManager.LoadScene(sceneName);
        if(endCallback != null)
        {
            endCallback();
        }
        while (passedTime <= duringTime)
        {
            passedTime += Time.unscaledDeltaTime;
            var col = IMG_FadeMask.color;
            // Time that overshoots the first half carries over: with duringTime 1, halfTime is
            // 0.5, and at passedTime 0.75 alpha is Lerp(1, 0, 0.5) = 0.5.
            col.a = Mathf.Lerp(1.0f, 0.0f, (passedTime - halfTime) / halfTime);
            IMG_FadeMask.color = col;
            transform.SetAsLastSibling();
            yield return null;
        }
        Hide();
        yield break;
    }
    #endregion
    //
    // ==========================================================================================
    // ==========================================================================================
}
