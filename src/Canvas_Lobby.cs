/*
 * Lobby window: its Awake wires every lobby button to a game-manager, window or sound-manager call
 * and then hides itself, and Show reopens it with the best-score line refreshed. Nearly every
 * click handler runs its action first and plays the click sound after it. The reward-ad button
 * instead opens a yes/no dialog whose yes action starts the reward video.
 */
using UnityEngine;
using UnityEngine.UI;

public class Canvas_Lobby : CanvasWindow<Canvas_Lobby>
{
	//
	//  Field
	//

	#region SERIALZED FIELD
	#region Atimator
	[Space]
	[Header("ANIMATOR")]
	[SerializeField] Animator ANI_ani;
	#endregion
	#region AD
	[Space]
	[Header("BTN Watching AD")]
	[SerializeField] Button Button_AD;
	[SerializeField] Text Text_ItemCount;
	#endregion
	#region Player mode
	[Space]
	[Header("BTN Player Mode")]
	[SerializeField] Button Button_Help;
	[SerializeField] Button Button_LeftTurn;
	[SerializeField] Button Button_RightTurn;
	[SerializeField] Image Image_GameTypeImage;
	[SerializeField] Text Text_ModeName;
	[SerializeField] Text Text_ModeDescription;
	[SerializeField] Button Button_Play;
	#endregion
	#region ButtonFunctions
	[Space]
	[Header("BTN Functions")]
	[SerializeField] Button BTN_ShareAvata;
	[SerializeField] Button BTN_Setting;
	[SerializeField] Button BTN_FaceBook;
	[SerializeField] Button BTN_Twitter;
	[SerializeField] Button BTN_Assetment;
	[SerializeField] Button BTN_LeaderBoard_Google;
	#endregion
	#region Sprite
	[Space]
	[Header("Mode Images")]
	[SerializeField] Sprite Sprite_ClassicMode;
	[SerializeField] Sprite Sprite_DoubleMode;
	[SerializeField] Sprite Sprite_TimeLimitMode;
	#endregion
	#region MaxSurvivorDay
	[Space]
	[Header("최대 생존일")]
	[SerializeField] Text Text_MaxSurvivorDay;
	#endregion
	#endregion

	//
	//  Unity event function
	//

	#region AWAKE
	protected override void Awake()
	{
		base.Awake();
		// Listener wiring happens only when IsFirst is true; any other instance returns after
		// base.Awake, with no listeners and without the final Hide.
		if (!IsFirst) return;

		Button_Play.onClick.AddListener(() =>
		{
			MonoSingletone<GM>.inst.StartInGameMode(0f, true);
			MonoSingletone<SM>.inst.PlaySfx_BtnClick();
		});
		Button_Help.onClick.AddListener(() =>
		{
			MonoSingletone<Canvas_Help>.inst.Show();
			MonoSingletone<SM>.inst.PlaySfx_BtnClick();
		});
		Button_AD.onClick.AddListener(OnButton_AD);
		BTN_LeaderBoard_Google.onClick.AddListener(() =>
		{
			MonoSingletone<GM>.inst.OpenLeaderBoardGoogle();
			MonoSingletone<SM>.inst.PlaySfx_BtnClick();
		});
		BTN_ShareAvata.onClick.AddListener(() =>
		{
			MonoSingletone<GM>.inst.Share();
			MonoSingletone<SM>.inst.PlaySfx_BtnClick();
		});
		BTN_Setting.onClick.AddListener(() =>
		{
			MonoSingletone<Canvas_Setting>.inst.Show();
			MonoSingletone<SM>.inst.PlaySfx_BtnClick();
		});
		BTN_FaceBook.onClick.AddListener(() =>
		{
			MonoSingletone<GM>.inst.OpenFaceBook();
			MonoSingletone<SM>.inst.PlaySfx_BtnClick();
		});
		BTN_Twitter.onClick.AddListener(() =>
		{
			MonoSingletone<GM>.inst.OpenTwitter();
			MonoSingletone<SM>.inst.PlaySfx_BtnClick();
		});
		BTN_Assetment.onClick.AddListener(() =>
		{
			MonoSingletone<GM>.inst.OpenAssetment();
			MonoSingletone<SM>.inst.PlaySfx_BtnClick();
		});

		// Hide comes after all listeners are added, so the lobby starts closed and opens only
		// through Show.
		Hide();
	}
	#endregion

	//
	//  Method
	//

	#region SHOW
	public override void Show()
	{
		base.Show();
		// Refreshed on every Show so the text matches pInfo.bestStep at the moment the lobby
		// reopens.
		UpdateMaxSurvivorDay();
	}
	#endregion

	public void UpdateMaxSurvivorDay()
	{
		// The localized BestScore text serves as the format string and bestStep fills its first
		// placeholder; if that text were "Best {0}" and bestStep 12, the label would read "Best
		// 12".
		this.Text_MaxSurvivorDay.text = string.Format(DataSheet<E_TextInfo, TextInfo>.dic[E_TextInfo.BestScore].GetContent(GM.lang),
			MonoSingletone<GM>.inst.pInfo.bestStep);
	}

	#region ADS
	/// <summary>
	/// Plays the click sound and asks whether to watch a reward ad, in the dialog the quit prompt uses.
	/// </summary>
	void OnButton_AD()
	{
		MonoSingletone<SM>.inst.PlaySfx_BtnClick();

		string strTitle = "REWARD AD!";
		// Each string takes a Korean and an English variant.
		string strYes = GM.GetGlobalString("좋아요", "Yesh!");
		string strNo = GM.GetGlobalString("안봐요", "Nope!");
		// strNo is paired with a null action and strYes with the lambda that calls
		// ShowRewardVideo, so only the yes choice triggers the reward video here.
		MonoSingletone<Canvas_ConfirmNoCaption>.inst.Show(strTitle, strNo, null, strYes, () => MonoSingletone<AdsManager>.inst.ShowRewardVideo(), null, null);
	}
	#endregion
}
