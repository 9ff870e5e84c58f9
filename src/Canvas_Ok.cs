using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// UI를 프리팹화 하는 부분에서 떠올린 개념 : 아이템을 구입하거나, 샵을 나갈 때, 한번만 View형식으로 보여주고 마는...그런게 있다.
/// </summary>
public class Canvas_Ok : CanvasWindow<Canvas_Ok>
{
	protected override void Awake()
	{
		base.Awake();

		if (!IsFirst) return;

		// Starts hidden until something explicitly shows it.
		Hide();
	}
}
