using UnityEngine;
using UnityEngine.UI;

public class Canvas_InGame : CanvasWindow<Canvas_InGame>
{
	#region SERIALIZED FIELD
	#region IMPACT MSG
	[Space]
	[Header("Impact Message")]
	[SerializeField] Animator ANI_ImpactMsg;
	[SerializeField] Text TXT_ImpactMsg;
	[SerializeField] Outline OUTLINE_ImpactMsg;
	[SerializeField] Shadow SHADOW_ImpactMsg;
	#endregion
	#region Text
	[Space]
	[Header("Score")]
	[SerializeField] Animator ANI_CurrentScoreUpdate;
	[SerializeField] Text TXT_BestScore;
	[SerializeField] Text TXT_CurrentScore;	
	#endregion
	#region PAUSE
	[Space]
	[Header("Pause")]
	[SerializeField] Button BTN_Pause;
	#endregion
	#region START BUTTON
	[Space]
	[Header("Stage Start Btn")]
	[SerializeField] Animator ANI_StageStart;
	[SerializeField] Button BTN_StageStart;
	[SerializeField] Text TXT_StageStartMsg;
	[SerializeField] GameObject OBJ_StageStartMask;
	#endregion
	#region UTIL BUTTON
	[Space]
	[Header("Speed / Magnet Btn")]
	[SerializeField] Button BTN_Speed;
	[SerializeField] Button BTN_Magnet;
	#endregion
	#region SHOP
	[Space]
	[Header("Shop Btn")]
	[SerializeField] Button BTN_Shop;
	[SerializeField] Text TXT_ItemMsg;
	#endregion
	#endregion
	#region OTHERS
	/// <summary>
	/// Set true by the stage-start button and reset by ShowConfirmMsg; callers poll it to wait for
	/// the player.
	/// </summary>
	[ReadOnly(false)]
	public bool bBtnStageStartClick;
	#endregion
	#region STRING
	readonly string strPopupOpen = "PopupOpen";
	readonly string strPopupClose = "PopupClose";
	readonly string strScoreUpdate = "ScoreUpdate";
	#endregion

	protected override void Awake()
	{
		base.Awake();
		if (!IsFirst) return;

		BTN_Pause.onClick.AddListener(() =>
		{
			MonoSingletone<GM>.inst.InGamePause();
			MonoSingletone<SM>.inst.PlaySfx_BtnClick();
		});		
		BTN_StageStart.onClick.AddListener(OnBtnStageStart);
		BTN_Speed.onClick.AddListener(() =>
		{
			MonoSingletone<GM>.inst.SetupGameSpeed();
			MonoSingletone<SM>.inst.PlaySfx_BtnClick();
		});
		BTN_Magnet.onClick.AddListener(() =>
		{
			MonoSingletone<GM>.inst.MagnetBalls();
			MonoSingletone<SM>.inst.PlaySfx_BtnClick();
		});
		BTN_Shop.onClick.AddListener(() =>
		{
			MonoSingletone<Canvas_Shop>.inst.Show();
			MonoSingletone<SM>.inst.PlaySfx_BtnClick();
		});
		// Hidden first, then the best score text is reset to 0.
		Hide();

		ResetValue();
	}

	/// <summary>
	/// 게임을 새로 시작 할 수 있도록 처리해줌
	/// </summary>
	public void ResetValue()
	{
		// Only the best score label is reset; the current score text keeps its last value.
		SetBestScore(0);
	}

	public override void Show()
	{
		base.Show();
		TXT_ImpactMsg.text = string.Empty;
		// The stage-start prompt appears only through ShowConfirmMsg.
		ANI_StageStart.gameObject.SetActive(false);
	}

	/// <summary>
	/// Opens the window for a new game: the shop button shown, speed and magnet hidden until a shot.
	/// </summary>
	public void Show(E_GameType gameType)
	{
		Show();
		ShowShopButton();
		UtilButtonSwitch(false);
	}

	/// <summary>
	/// The score is the day reached: the current step, and the best step beside it.
	/// </summary>
	public void SetScore(PlayerInfo pInfo)
	{
		SetCurrentScore(pInfo.CurStep);
		SetBestScore(pInfo.bestStep);
	}

	public Vector3 GetTextScoreWordlPos()
	{
		return TXT_CurrentScore.transform.position;
	}

	/// <summary>
	/// 최고기록 갱신
	/// </summary>
	/// <param name="bestScore"></param>
	public void SetBestScore(int bestScore)
	{
		TXT_BestScore.text = "BEST : " + bestScore;
	}

	public void SetBestScore(string msg)
	{
		TXT_BestScore.text = msg;
	}

	/// <summary>
	/// 스코어 상승
	/// </summary>
	/// <param name="currentScore"></param>
	public void SetCurrentScore(int currentScore)
	{
		TXT_CurrentScore.text = currentScore.ToString();
		// The trigger fires even when the number is unchanged, so the update animation plays on
		// every call.
		ANI_CurrentScoreUpdate.SetTrigger(strScoreUpdate);
	}

	public void SetCurrentScore(string msg)
	{
		TXT_CurrentScore.text = msg;
		ANI_CurrentScoreUpdate.SetTrigger(strScoreUpdate);

	}

	public void SetImpactMsg(string impactMsg, Color colorText, Color outLineColor)
	{
		TXT_ImpactMsg.text = impactMsg;
		TXT_ImpactMsg.color = colorText;
		OUTLINE_ImpactMsg.effectColor = outLineColor;
		// The shadow is not recolored; only the text and outline colors follow the arguments.
		ANI_ImpactMsg.SetTrigger(strPopupOpen);
	}

	public void ShowConfirmMsg(string msg)
	{
		bBtnStageStartClick = false;

		// The mask blocks other input until 0.5 seconds after the start button is pressed.
		OBJ_StageStartMask.SetActive(true);
		ANI_StageStart.gameObject.SetActive(true);
		ANI_StageStart.SetTrigger(strPopupOpen);
		TXT_StageStartMsg.text = msg;
	}

	void OnBtnStageStart()
	{
		// The flag is set at once, so a waiting caller resumes before the close animation has
		// finished.
		bBtnStageStartClick = true;
		ANI_StageStart.SetTrigger(strPopupClose);
		InvokeUnScaledTime(0.5f, () =>
		{
			OBJ_StageStartMask.SetActive(false);
		});
		MonoSingletone<SM>.inst.PlaySfx_BtnClick();
	}

	#region IN GAME BUTTONS
	/// <summary>
	/// GM's Escape in game: the same as the pause button.
	/// </summary>
	public void OnButton_Back()
	{
		BTN_Pause.onClick.Invoke();
	}

	/// <summary>
	/// Speed and magnet are of use only while the balls fly: on after a shot, off at the next step.
	/// </summary>
	public void UtilButtonSwitch(bool bOn)
	{
		BTN_Speed.gameObject.SetActive(bOn);
		BTN_Magnet.gameObject.SetActive(bOn);
	}

	public void ShowShopButton()
	{
		BTN_Shop.gameObject.SetActive(true);
	}

	public void HideShopButton()
	{
		BTN_Shop.gameObject.SetActive(false);
	}

	/// <summary>
	/// Lists the held items, one a line, each with its remaining turns where it has any.
	/// </summary>
	public void ItemCheckMessage()
	{
		TXT_ItemMsg.text = string.Join("\n", MonoSingletone<GM>.inst.pInfo.myMercahndises.ConvertAll(im => im.GetItemBuffMessge()));
	}
	#endregion
}
