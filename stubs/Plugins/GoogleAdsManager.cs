// Stands in for the ads plug-in behind GoogleAdsManager: banner and interstitial requests are printed,
// and a reward video always answers that no ad was shown (it never grants a reward).
using System;
using UnityEngine;

public class GoogleAdsManager : MonoBehaviour
{
    public void ShowBanner()
    {
        Debug.Log("Ads: banner shown");
    }

    public void HideBanner()
    {
        Debug.Log("Ads: banner hidden");
    }

    public void ShowInterstitial()
    {
        Debug.Log("Ads: interstitial shown");
    }

    public void ShowRewardInterstitial(Action sucAction, Action failAction)
    {
        Debug.Log("Ads: reward video not shown (no ad)");
        if (failAction != null) failAction();
    }
}
