/*
 * Quit confirmation window: the OK button asks the game manager to quit and the No button closes
 * it. Hide lets the Close animation play for half a second before deactivating.
 */
using UnityEngine;
using UnityEngine.UI;

public class Canvas_Quit : CanvasWindow<Canvas_Quit>
{
	#region SERIALIZED FIELD
	#region ANIMATOR
	[Space]
	[Header("Animator")]
	[SerializeField] Animator animator;
	#endregion
	#region BUTTON
	[Space]
	[Header("BTN")]
	[SerializeField] Button BTN_Ok;
	[SerializeField] Button BTN_No;
	#endregion
	#endregion

	protected override void Awake()
	{
		base.Awake();
		if (!IsFirst) return;

		BTN_Ok.onClick.AddListener(() =>
		{
			MonoSingletone<GM>.inst.QuitGame();
			MonoSingletone<SM>.inst.PlaySfx_BtnClick();
		});

		BTN_No.onClick.AddListener(() =>
		{
			Hide();
			MonoSingletone<SM>.inst.PlaySfx_BtnClick();
		});		

		Hide();
	}
	public override void Show()
	{
		base.Show();
		animator.Play("Open");
	}

	public override void Hide()
	{
		// An inactive window, as during Awake, is hidden at once without the animation.
		if (base.gameObject.activeSelf)
		{
			animator.Play("Close");
			InvokeUnScaledTime(0.5f, () =>
			{
				base.Hide();
			});
		}
		else
		{
			base.Hide();
		}
	}
}
