using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One-line notice across the screen that closes itself after a while.
/// </summary>
public class Canvas_LineMsg : CanvasWindow<Canvas_LineMsg>
{
	//
	// ==========================================================================================
	// ==========================================================================================
	#region VARIABLES
	[Space]
	[Header("Message")]
	[SerializeField] Text TXT_Msg;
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
		if (!IsFirst) return;

		Hide();
	}
	#endregion
	//
	// ==========================================================================================
	// ==========================================================================================


	//
	// ==========================================================================================
	// ==========================================================================================
	#region FUNC
	/// <summary>
	/// A new message replaces the one on screen, and its duration starts over: Show drops the
	/// older message's pending hide. Real time, so it also closes while the game is paused.
	/// </summary>
	public void DrawMsg(string msg, float duration)
	{
		Show();
		TXT_Msg.text = msg;
		InvokeUnScaledTime(duration, Hide);
	}
	#endregion
	//
	// ==========================================================================================
	// ==========================================================================================
}
