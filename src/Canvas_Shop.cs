/*
 * Shop window whose item area can be shown and hidden, plus a confirm button that callers can wait
 * on. ShowConfirmButton clears the click flag, reveals the button's parent and returns a
 * coroutine. That coroutine finishes once the button click sets the flag, so a caller can yield on
 * it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// InGame의 Mark음으로 구입해 사용할 수 있는 아이템을 진열하는 창
/// 아이템은 따로 프리팹을 만들고, 여기에 이벤트를 붙인 형식으로 제작했음.
/// </summary>
public class Canvas_Shop : CanvasWindow<Canvas_Shop>
{
	#region SERIALIZED FIELD
	[Space]
	[Header("Close Button")]
	[SerializeField] Button Button_Close;
	[SerializeField] GameObject Obj_Box;
	[SerializeField] Button Button_ConfirmButton;
	#endregion
	#region OTHERS
	[Space]
	bool isConfirmButtonClicked;
	#endregion

	protected override void Awake()
	{
		base.Awake();

		if (!IsFirst) return;

		Button_Close.onClick.AddListener(() =>
		{
			Hide();
			MonoSingletone<SM>.inst.PlaySfx_BtnClick();
		});
		Button_ConfirmButton.onClick.AddListener(() =>
		{
			isConfirmButtonClicked = true;
			MonoSingletone<SM>.inst.PlaySfx_BtnClick();
		});
	}

	public override void Show()
	{
		base.Show();
		// Show, ShowView and HideView all keep the confirm button's parent hidden; only
		// ShowConfirmButton reveals it.
		Button_ConfirmButton.transform.parent.gameObject.SetActive(false);
	}

	public void ShowView()
	{
		Obj_Box.SetActive(true);
		Button_ConfirmButton.transform.parent.gameObject.SetActive(false);
	}
	public void HideView()
	{
		Obj_Box.SetActive(false);
		Button_ConfirmButton.transform.parent.gameObject.SetActive(false);
	}

	public Coroutine ShowConfirmButton()
	{
		// Cleared first so a click from an earlier wait does not end this one at once.
		isConfirmButtonClicked = false;
		Button_ConfirmButton.transform.parent.gameObject.SetActive(true);
		return StartCoroutine(ShowConfirmButtonCou());
	}
	IEnumerator ShowConfirmButtonCou()
	{
		yield return new WaitUntil(() => isConfirmButtonClicked);

	}
}
