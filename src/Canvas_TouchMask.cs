/*
 * Passes the player's pointer events on this full-screen window to GM: press, drag and release
 * hand their PointerEventData unchanged to TouchStart, TouchDrag and TouchEnd. Hidden from Awake,
 * the window gets no events until it is shown.
 */
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Full-screen input layer shown in game: the player's press, drag and release on it are handed
/// to GM, which aims and shoots.
/// </summary>
public class Canvas_TouchMask : CanvasWindow<Canvas_TouchMask>, IPointerDownHandler, IDragHandler, IPointerUpHandler
{
	//
	// ==========================================================================================
	// ==========================================================================================
	#region MonoBehaviour VIRTUAL FUNC
	protected override void Awake()
	{
		base.Awake();
		// A duplicate returns before hiding, so only the kept instance joins HideAll and starts
		// hidden.
		if (!IsFirst) return;

		// Shown only in game.
		Hide();
	}
	#endregion
	//
	// ==========================================================================================
	// ==========================================================================================


	//
	// ==========================================================================================
	// ==========================================================================================
	#region Pointer Event FUNC
	public void OnPointerDown(PointerEventData eventData)
	{
		// This class keeps no state between the three calls.
		MonoSingletone<GM>.inst.TouchStart(eventData);
	}

	public void OnDrag(PointerEventData eventData)
	{
		MonoSingletone<GM>.inst.TouchDrag(eventData);
	}

	public void OnPointerUp(PointerEventData eventData)
	{
		MonoSingletone<GM>.inst.TouchEnd(eventData);
	}
	#endregion
	//
	// ==========================================================================================
	// ==========================================================================================
}
