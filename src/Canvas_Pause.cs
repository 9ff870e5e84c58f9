/*
 * Pause window: Awake wires the BGM and SFX toggles and the home, resume and rating buttons, and
 * the window starts hidden. Show plays the Open animation. Hide plays Close and deactivates half a
 * second later, or deactivates at once if the window is already inactive.
 */
using UnityEngine;
using UnityEngine.UI;

public class Canvas_Pause : CanvasWindow<Canvas_Pause>
{
	//
	//  Field
	//
	#region SERIALIZED FIELD
	#region ANIMATOR
	[SerializeField] Animator ANI_Animator;
	#endregion
	#region TOGGLE
	[SerializeField] Toggle TOGGLE_Bgm;
	[SerializeField] Toggle TOGGLE_Sfx;
	[SerializeField] Text TXT_BgmMsg;
	[SerializeField] Text TXT_SfxMsg;
	#endregion
	#region BUTTON
	[SerializeField] Button BTN_Home;
	[SerializeField] Button BTN_Resume;
	[SerializeField] Button BTN_Assetment;
	#endregion
	#endregion

	//
	//  Unity event function
	//
	#region AWAKE
	protected override void Awake()
	{
		base.Awake();
		if (!IsFirst) return;

		TOGGLE_Bgm.onValueChanged.AddListener(OnTogleBgm);
		TOGGLE_Sfx.onValueChanged.AddListener(OnTogleSfx);
		BTN_Home.onClick.AddListener(OnHome);
		BTN_Resume.onClick.AddListener(OnResume);
		BTN_Assetment.onClick.AddListener(() =>
		{
			MonoSingletone<GM>.inst.OpenAssetment();
			MonoSingletone<SM>.inst.PlaySfx_BtnClick();
		});

		Hide();
	}
	#endregion

	//
	// Method
	//
	#region Show
	public override void Show()
	{
		base.Show();
		ANI_Animator.Play("Open");
	}
	#endregion
	public override void Hide()
	{
		// When the window is already inactive, as on the Hide at the end of Awake, no animation or
		// click sound plays and base.Hide runs immediately.
		if (base.gameObject.activeSelf)
		{
			ANI_Animator.Play("Close");
			// Deactivation waits 0.5 s so the Close animation can play on the still-active object.
			InvokeUnScaledTime(0.5f, () =>
			{
				base.Hide();
				MonoSingletone<SM>.inst.PlaySfx_BtnClick();
			});
		}
		else
		{
			base.Hide();
		}
	}

	#region Event
	/// <summary>
	/// Each toggle change plays the click sound, writes ON or OFF to its label and passes the new
	/// state to the sound manager.
	/// </summary>
	void OnTogleBgm(bool isOn)
	{
		MonoSingletone<SM>.inst.PlaySfx_BtnClick();
		if (isOn)
		{
			TXT_BgmMsg.text = "ON";
			MonoSingletone<SM>.inst.SwitchBgm(true);
		}
		else
		{
			TXT_BgmMsg.text = "OFF";
			MonoSingletone<SM>.inst.SwitchBgm(false);
		}
	}
	void OnTogleSfx(bool isOn)
	{
		MonoSingletone<SM>.inst.PlaySfx_BtnClick();
		if (isOn)
		{
			TXT_SfxMsg.text = "ON";
			MonoSingletone<SM>.inst.SwitchSfx(true);
		}
		else
		{
			TXT_SfxMsg.text = "OFF";
			MonoSingletone<SM>.inst.SwitchSfx(false);
		}
	}
	void OnHome()
	{				
		MonoSingletone<GM>.inst.StartLobbyScene(0f);
	}
	void OnResume()
	{
		MonoSingletone<GM>.inst.InGameResume();
	}
	#endregion
}
