/*
 * Title logo window: Show runs a half-second intro that fades in a foreground image while the logo
 * text grows from zero. Only when the intro ends are the face image and the touch-to-start button
 * shown, and that button hides the window.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

/// <summary>
/// 타이틀씬에서 페이드하면서 나오는 화면이 캔버스로 제작되었으나,
/// 페이드인, 로고, 터치 투 스타트, 플레이 버튼이 한꺼번에 엉켜있다.
/// </summary>
public class Canvas_Logo : CanvasWindow<Canvas_Logo>
{
	[SerializeField] Image IMG_Fg;
	[SerializeField] Image IMG_Face;
	[SerializeField] Text TXT_Logo;
	[SerializeField] Button BTN_TouchToStart;

	protected override void Awake()
	{
		base.Awake();

		if (!IsFirst) return;

		BTN_TouchToStart.onClick.AddListener(() =>
		{
			Hide();
			MonoSingletone<SM>.inst.PlaySfx_BtnClick();
		});		
	}

	public override void Show()
	{
		base.Show();
		StartCoroutine(ViewLogoIenum(0.5f));
	}

	IEnumerator ViewLogoIenum(float duration)
	{
		float passTime = 0;
		IMG_Face.gameObject.SetActive(false);
		TXT_Logo.gameObject.SetActive(true);
		BTN_TouchToStart.gameObject.SetActive(false);
		while (passTime < duration)
		{
			float t = passTime / duration;

			Color fgColor = IMG_Fg.color;
			fgColor.a = t;
			IMG_Fg.color = fgColor;

			// Alpha uses t linearly while scale uses it eased: at 0.125 s of 0.5 s, t is 0.25,
			// alpha 0.25 and scale about 0.156.
			t = Mathf.SmoothStep(0, 1, t);
			TXT_Logo.transform.localScale = new Vector3(t, t, t);

			passTime += Time.deltaTime;
			yield return null;
		}
		// Snaps to the end values because the loop exits on a frame where t is still below 1.
		Color fgColor2 = IMG_Fg.color;
		fgColor2.a = 1;
		IMG_Fg.color = fgColor2;
		TXT_Logo.transform.localScale = Vector3.one;
		IMG_Face.gameObject.SetActive(true);
		TXT_Logo.gameObject.SetActive(true);
		BTN_TouchToStart.gameObject.SetActive(true);
	}
}
