/*
 * Shows the player's coin count on a UI Text inside a CanvasWindow-based window; other code pushes
 * each new total through UpdateCoin, which writes the integer with ToString, so 1250 appears as
 * "1250" with no grouping.
 */
using UnityEngine;
using UnityEngine.UI;

public class Canvas_Coin : CanvasWindow<Canvas_Coin>
{
    //
    // ==========================================================================================
    // ==========================================================================================
    #region VARIABLES
    [Space][Header("Coin")]
    [SerializeField] Animator Animator_CoinTarget;
    [SerializeField] Text Text_CoinText;

    /// <summary>
    /// Caches the integer id of the Animator parameter named "t", computed once per instance so
    /// calls can pass the id instead of the string.
    /// </summary>
    int tHashCode = Animator.StringToHash("t");
    #endregion
    //
    // ==========================================================================================
    // ==========================================================================================

    //
    // ==========================================================================================
    // ==========================================================================================
    #region FUNC
    protected override void Awake()
    {
        base.Awake();

        if (IsFirst == false)
            return;
    }
    public void UpdateCoin(int coin)
    {
        Text_CoinText.text = coin.ToString();
    }
    #endregion
    //
    // ==========================================================================================
    // ==========================================================================================
}
