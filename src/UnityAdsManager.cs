/*
 * A singleton component that declares video and reward-video entry points taking optional success
 * and failure callbacks.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class UnityAdsManager : MonoSingletone<UnityAdsManager>
{
	private float lastPlayedTime = 0;

	private Action sucAction = null;
	private Action failAction = null;

	public void ShowVideo(bool bIsForced, ref int curIndex, int baseCount, float baseTime, Action sucAction = null, Action failAction = null)
	{

	}

    public void ShowRewardVideo(Action sucAction = null, Action failAction = null)
    {

    }
}
