/*
 * Shows the end of a game: Awake wires the lobby button and hides the window, and each Show
 * refills both texts from GM's PlayerInfo. It formats sheet strings in GM.lang, with CurStep and
 * bestStep as {0}.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Game over window: the day reached, the best day, and the way back to the lobby.
/// </summary>
public class Canvas_GameOver : CanvasWindow<Canvas_GameOver>
{
	//
	// ==========================================================================================
	// ==========================================================================================
	#region VARIABLES
	[Space]
	[Header("Result")]
	[SerializeField] Text TXT_Day;
	[SerializeField] Text TXT_Best;
	[Space]
	[Header("Button")]
	[SerializeField] Button BTN_Lobby;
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
		// A duplicate stops here, so the listener and the hide are set up once, on the kept
		// instance.
		if (!IsFirst) return;

		// The lobby's HideAll closes this window.
		BTN_Lobby.onClick.AddListener(() =>
		{
			MonoSingletone<GM>.inst.StartLobbyScene();
			MonoSingletone<SM>.inst.PlaySfx_BtnClick();
		});

		// Hidden at the end of Awake, so the window stays closed until Show.
		Hide();
	}
	#endregion
	//
	// ==========================================================================================
	// ==========================================================================================


	//
	// ==========================================================================================
	// ==========================================================================================
	#region SHOW
	public override void Show()
	{
		// base.Show comes first: it activates the window and drops any pending delayed hide.
		base.Show();

		PlayerInfo pInfo = MonoSingletone<GM>.inst.pInfo;
		// The lookup throws if the sheet has no GameOverDay row. A row text such as "Day {0}" with
		// CurStep 12 gives "Day 12".
		TXT_Day.text = string.Format(DataSheet<E_TextInfo, TextInfo>.dic[E_TextInfo.GameOverDay].GetContent(GM.lang),
			pInfo.CurStep);
		TXT_Best.text = string.Format(DataSheet<E_TextInfo, TextInfo>.dic[E_TextInfo.BestScore].GetContent(GM.lang),
			pInfo.bestStep);
	}
	#endregion
	//
	// ==========================================================================================
	// ==========================================================================================
}
