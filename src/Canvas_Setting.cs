/*
 * Settings window that freezes game time while open: Show plays the Open animation and saves
 * Time.timeScale before setting it to 0, and Hide restores that saved value. Awake wires the music
 * and sound toggles, whose icons swap between on and off sprites. It also wires buttons for other
 * games, credits and closing.
 */
using UnityEngine;
using UnityEngine.UI;

public class Canvas_Setting : CanvasWindow<Canvas_Setting>
{
	//
	//  Field
	//

	#region SERIALIZED FIELD
	#region Animator
	[Space]
	[Header("Animator")]
	[SerializeField] Animator ANI_Animator;
	#endregion
	#region Toggle
	[Space]
	[Header("Toggle")]
	[SerializeField] Toggle TOGGLE_Sfx;
	[SerializeField] Toggle TOGGLE_Bgm;
	[SerializeField] Image Image_SfxIcon;
	[SerializeField] Image Image_BgmIcon;
	#endregion
	#region BTN
	[Space]
	[Header("Button")]
	[SerializeField] Button Button_OtherGames;
	[SerializeField] Button Button_Credit;
	[SerializeField] Button Button_Close;
	#endregion
	#region Sprite
	[Space]
	[Header("Sprite")]
	[SerializeField] Sprite spriteSFXOn;
	[SerializeField] Sprite spriteSFXOff;
	[SerializeField] Sprite spriteMusicOn;
	[SerializeField] Sprite spriteMusicOff;
	#endregion
	#endregion

	#region Save value
	[Space]
	[Header("Valiable")]
	float savedTimeScale = 1;
	#endregion

	protected override void Awake()
	{
		base.Awake();		
		if (!IsFirst) return;

		TOGGLE_Bgm.onValueChanged.AddListener(OnTogleBgm);
		TOGGLE_Sfx.onValueChanged.AddListener(OnTogleSfx);
		Button_OtherGames.onClick.AddListener(() =>
		{
			MonoSingletone<GM>.inst.OpenOtherGame();
			MonoSingletone<SM>.inst.PlaySfx_BtnClick();
		});
		Button_Credit.onClick.AddListener(() =>
		{
			MonoSingletone<Canvas_Credit>.inst.Show();
			MonoSingletone<SM>.inst.PlaySfx_BtnClick();
		});
		Button_Close.onClick.AddListener(()=>
		{
			Hide();
			MonoSingletone<SM>.inst.PlaySfx_BtnClick();
		});
		Hide();
	}

	#region SHOW
	public override void Show()
	{
		base.Show();
		ANI_Animator.Play(DM.strOpen);
		// Saved before zeroing: during play at 1, this saves 1 and sets 0, and Hide puts 1 back. A
		// second Show while the window is open would save 0 instead.
		savedTimeScale = Time.timeScale;
		Time.timeScale = 0;
	}
	#endregion
	#region HIDE
	public override void Hide()
	{
		if (base.gameObject.activeSelf)
		{
			ANI_Animator.Play(DM.strClose);
			// Deactivation is delayed 0.5 s so Close can play, but the time scale below is
			// restored right away, not after the delay.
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

		// On hide the time scale saved by Show is put back, so a game that was paused stays paused.
		Time.timeScale = savedTimeScale;
	}
	#endregion

	#region EVENT
	/// <summary>
	/// Each toggle change plays the click sound, swaps the icon sprite and passes the new state to
	/// the sound manager.
	/// </summary>
	void OnTogleBgm(bool isOn)
	{
		MonoSingletone<SM>.inst.PlaySfx_BtnClick();
		if (isOn)
		{
			Image_BgmIcon.sprite = spriteMusicOn;
			MonoSingletone<SM>.inst.SwitchBgm(true);
		}
		else
		{
			Image_BgmIcon.sprite = spriteMusicOff;
			MonoSingletone<SM>.inst.SwitchBgm(false);
		}
	}
	void OnTogleSfx(bool isOn)
	{
		MonoSingletone<SM>.inst.PlaySfx_BtnClick();
		if (isOn)
		{
			Image_SfxIcon.sprite = spriteSFXOn;
			MonoSingletone<SM>.inst.SwitchSfx(true);
		}
		else
		{
			Image_SfxIcon.sprite = spriteSFXOff;
			MonoSingletone<SM>.inst.SwitchSfx(false);
		}
	}
	#endregion
}
