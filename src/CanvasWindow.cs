using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Base of every Canvas_ window: a singleton that shows and hides its own game object and joins
/// CanvasRoot.HideAll.
/// </summary>
public class CanvasWindow<T> : MonoSingletone<T> where T : class
{
    //
    // ==========================================================================================
    // ==========================================================================================
    #region VARIABLES
    /// <summary>
    /// Follows the game object, so a window closing with a delayed hide still counts as shown
    /// until it is really deactivated.
    /// </summary>
    public bool isShow => gameObject.activeSelf;

    /// <summary>
    /// Set by Show and cleared by Hide; windows with a close animation clear it before the delay.
    /// </summary>
    public bool bCanInput;
    #endregion
    //
    // ==========================================================================================
    // ==========================================================================================


    //
    // ==========================================================================================
    // ==========================================================================================
    #region MonoSingletone VIRTUAL FUNC
    protected override void Awake()
    {
        base.Awake();

        // Only the kept instance joins the hide-all list; a duplicate is being destroyed.
        if (IsFirst == false)
            return;

        CanvasRoot.HideAll += Hide;
    }
    #endregion
    //
    // ==========================================================================================
    // ==========================================================================================


    //
    // ==========================================================================================
    // ==========================================================================================
    #region Show Hide FUNC
    public virtual void Show()
    {
        // A delayed hide still pending from an earlier Hide would close the window just shown.
        StopAllCoroutines();
        gameObject.SetActive(true);
        bCanInput = true;
    }

    public virtual void Hide()
    {
        bCanInput = false;
        gameObject.SetActive(false);
    }
    #endregion
    //
    // ==========================================================================================
    // ==========================================================================================


    //
    // ==========================================================================================
    // ==========================================================================================
    #region Invoke FUNC
    /// <summary>
    /// Runs on this window, so it waits in real time even while the game is paused, and it is
    /// dropped when the window is deactivated or shown again.
    /// </summary>
    public void InvokeUnScaledTime(float delayTime, Action action)
    {
        StartCoroutine(InvokeUnScaledTimeIenum(delayTime, action));
    }
    IEnumerator InvokeUnScaledTimeIenum(float delayTime, Action action)
    {
        yield return new WaitForSecondsRealtime(delayTime);

        if (action != null) action.Invoke();
    }
    #endregion
    //
    // ==========================================================================================
    // ==========================================================================================
}
