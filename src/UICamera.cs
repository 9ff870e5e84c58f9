/*
 * Keeps a singleton handle to the Camera on its own GameObject, so other code can reach that
 * camera through the singleton instance.
 */
using UnityEngine;

public class UICamera : MonoSingletone<UICamera>
{
    //
    // ===========================================================================================
    // ===========================================================================================
    #region Variables
    public Camera cam;
    #endregion
    //
    // ===========================================================================================
    // ===========================================================================================


    //
    // ===========================================================================================
    // ===========================================================================================
    #region MonoSingletone Virtual FUNC
    protected override void Awake()
    {
        base.Awake();

        // Only the instance marked IsFirst looks up the Camera; cam stays null if the GameObject
        // has no Camera component, since GetComponent returns null in that case.
        if (IsFirst == false)
            return;

        cam = GetComponent<Camera>();
    }
    #endregion
    //
    // ===========================================================================================
    // ===========================================================================================
}
