/*
 * Shows a modal dialog with a caption, a message and up to three buttons, pausing the game while
 * it is open. Show writes the texts, decides which buttons appear, saves Time.timeScale and then
 * sets it to zero. A press restores that scale, starts the close through Hide and calls the chosen
 * action 0.4 unscaled seconds later. Hide turns input off at once and defers the base Hide by 0.5
 * seconds so the Close animation can play.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class Canvas_ConfirmWithCaption : CanvasWindow<Canvas_ConfirmWithCaption>
{
    //
    // ==========================================================================================
    // ==========================================================================================
    #region VARIABLES
    [SerializeField] Animator Animator_Open;

    [SerializeField] Button Button_A;
    [SerializeField] Button Button_B;
    [SerializeField] Button Button_C;

    [SerializeField] Text Text_A;
    [SerializeField] Text Text_B;
    [SerializeField] Text Text_C;

    [SerializeField] Text Text_Caption;
    [SerializeField] Text Text_Msg;

    /// <summary>
    /// Stored by Show and called by the matching button handler; a null action means the button
    /// only closes the dialog.
    /// </summary>
    Action actionA;
    Action actionB;
    Action actionC;

    float oldTimeScale;
    #endregion
    //
    // ==========================================================================================
    // ==========================================================================================


    //
    // ==========================================================================================
    // ==========================================================================================
    #region MonoBehaviour VIRTUAL FUNC
    protected override void Awake()
    {
        base.Awake();

        // Only the instance the base marks with IsFirst registers the button listeners.
        if (IsFirst == false)
            return;

        Button_A.onClick.AddListener(OnButton_A);
        Button_B.onClick.AddListener(OnButton_B);
        Button_C.onClick.AddListener(OnButton_C);
    }

    public override void Hide()
    {
        // Turning input off first makes repeated presses during the close do nothing.
        bCanInput = false;
        if (gameObject.activeSelf)
        {
            Animator_Open.Play("Close");
            InvokeUnScaledTime(0.5f, () => { base.Hide(); });
            return;
        }
        else
        {
            // When the window is already inactive, no Close animation is played and the base Hide
            // runs at once.
            base.Hide();
        }
    }
    #endregion
    //
    // ==========================================================================================
    // ==========================================================================================



    //
    // ==========================================================================================
    // ==========================================================================================
    #region Button Event FUNC
    void OnButton_A()
    {
        // The click sound comes before the input check, so it also plays for ignored presses.
        SM.inst.PlaySfx_BtnClick();

        if (bCanInput == false)
            return;

        // The saved scale is restored before the action runs, so the action sees the game already
        // running again.
        Time.timeScale = oldTimeScale;
        Hide();

        // 0.4 seconds is shorter than the 0.5-second close delay in Hide, so the action runs while
        // the Close animation is still on screen.
        InvokeUnScaledTime(0.4f, () =>
        {
            if (actionA is not null)
            {
                actionA();
            }
        });
    }
    void OnButton_B()
    {
        SM.inst.PlaySfx_BtnClick();

        if (bCanInput == false)
            return;

        Time.timeScale = oldTimeScale;
        Hide();

        InvokeUnScaledTime(0.4f, () =>
        {
            if (actionB is not null)
            {
                actionB();
            }
        });
    }

    void OnButton_C()
    {
        SM.inst.PlaySfx_BtnClick();

        if (bCanInput == false)
            return;

        Time.timeScale = oldTimeScale;
        Hide();

        InvokeUnScaledTime(0.4f, () =>
        {
            if (actionC is not null)
            {
                actionC();
            }
        });
    }
    #endregion
    //
    // ==========================================================================================
    // ==========================================================================================





    //
    // ==========================================================================================
    // ==========================================================================================
    #region Show FUNC
    public void Show(string caption, string msg, string msgA, Action A, string msgB = null, Action B = null, string msgC = null, Action C = null)
    {
        // B and C default to null along with their labels, so Show(caption, msg, "OK", onOk) shows
        // a single button; a button is hidden only when both its label and its action are null.
        Text_Caption.text = caption;
        Text_Msg.text = msg;
        if ((A == null) && (msgA == null))
        {
            Button_A.gameObject.SetActive(false);
        }
        else
        {
            Button_A.gameObject.SetActive(true);
            actionA = A;
            Text_A.text = msgA;
        }

        if ((B == null) && (msgB == null))
        {
            Button_B.gameObject.SetActive(false);
        }
        else
        {
            Button_B.gameObject.SetActive(true);
            actionB = B;
            Text_B.text = msgB;
        }

        if ((C == null) && (msgC == null))
        {
            Button_C.gameObject.SetActive(false);
        }
        else
        {
            Button_C.gameObject.SetActive(true);
            actionC = C;
            Text_C.text = msgC;
        }

        // Time scale is saved before pausing, but not again while this dialog is open and has
        // paused the game itself, so closing it puts back the time scale from before it opened.
        if (bCanInput == false)
            oldTimeScale = Time.timeScale;
        Show();
        Animator_Open.Play("Open");
        // Time stops only after the window is shown and its Open animation has started; only the
        // button handlers in this class put the saved scale back.
        Time.timeScale = 0.0f;
    }
    #endregion
    //
    // ==========================================================================================
    // ==========================================================================================
}
