/*
 * Runs a credits window that starts hidden. Its Awake wires a close button to Hide and a second
 * button that opens an external web page through Application.OpenURL, then hides the window.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Canvas_Credit : CanvasWindow<Canvas_Credit>
{
    //
    // ==========================================================================================
    // ==========================================================================================
    #region VARIABLES
    [SerializeField] Button     BTN_Close;
    [SerializeField] Button     BTN_BgmSongWritter;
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

        // Only the instance marked IsFirst adds the listeners and hides itself.
        if (IsFirst == false)
            return;

        BTN_Close.onClick.AddListener(() =>
        {
            Hide();
        });

        BTN_BgmSongWritter.onClick.AddListener(() =>
        {
            Application.OpenURL("https://youtu.be/FZe5JhWIzek");
        });
        // Hiding at the end of Awake keeps the window closed until some other code shows it.
        Hide();
    }
    #endregion
    //
    // ==========================================================================================
    // ==========================================================================================
}
