/*
 * Drives one numbered circle. Regen assigns its number, label and world position, the Flip methods
 * switch the label between that number and a question mark, and DestroySelf plays the removal
 * effect and sound.
 */
using UnityEngine;
using UnityEngine.UI;

public class TouchCircle : MonoBehaviour
{
    //
    // ===========================================================================================
    // ===========================================================================================
    #region Variables
    [ReadOnly] public int number = -1;

    [SerializeField] Animator ANI_Animator;

    [SerializeField] Text TXT_Number;
    [SerializeField] Button BTN_Btn;

    [SerializeField] GameObject PREFAB_DestroyEffect;
    #endregion
    //
    // ===========================================================================================
    // ===========================================================================================


    //
    // ===========================================================================================
    // ===========================================================================================
    #region FUNC
    //
    internal void Regen(int number, Vector3 worldPos)
    {
        this.number = number;
        TXT_Number.text = number.ToString();
        // The position is set in world space, not local space.
        this.transform.position = worldPos;
    }

    public void FlipToNumber()
    {
        // Shows the number stored by the last Regen, or -1 if Regen has not run.
        TXT_Number.text = number.ToString();
    }
    public void FlipToQuestion()
    {
        TXT_Number.text = "?";
    }

    public void DestroySelf()
    {
        // Only the spawned effect is destroyed, 0.5 seconds after it appears; the circle's own
        // GameObject is left in place.
        var go = Instantiate(PREFAB_DestroyEffect, transform.position, Quaternion.identity);
        Destroy(go, 0.5f);
        SM.inst.PlaySfx_CardFlipCorrect();
    }
    #endregion
    //
    // ===========================================================================================
    // ===========================================================================================
}
