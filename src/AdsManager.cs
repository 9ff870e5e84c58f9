/*
 * A singleton front end that hands banner, interstitial and rewarded-ad requests to a
 * GoogleAdsManager on the same GameObject. That component is looked up in Start. Until then, or
 * while it is absent, each request does nothing. Interstitials can be rate-limited per call using
 * lastInterstitialTime.
 */
using System;
using UnityEngine;

public class AdsManager : MonoSingletone<AdsManager>
{
    private UnityAdsManager unityAdsMnager;
    private GoogleAdsManager googleAdsmanager;

    /// <summary>
    /// This is set when the component is created, so a rate-limited interstitial requested within
    /// its interval of creation is skipped.
    /// </summary>
    public DateTime lastInterstitialTime = DateTime.Now;

    protected override void Awake()
    {
        base.Awake();
        if (false == IsFirst)
        {
            return;
        }
    }

    public void Start()
    {
        // Before this runs, googleAdsmanager is null and every forwarding method does nothing.
        googleAdsmanager = GetComponent<GoogleAdsManager>();
    }

    public void ShowBanner()
    {
        if (googleAdsmanager != null)
        {
            googleAdsmanager.ShowBanner();
        }
    }

    public void HideBanner()
    {
        if (googleAdsmanager != null)
        {
            googleAdsmanager.HideBanner();
        }
    }

    /// <summary>
    /// An intervalSeconds of 0 or less skips the rate limit and leaves the timestamp alone. With
    /// 30, a call 10 s after the last stamp returns early, while one at 35 s proceeds and restamps.
    /// </summary>
    public void ShowIterstitial(int intervalSeconds = 0)
    {
        if(intervalSeconds > 0)
        {
            if (DateTime.Now - lastInterstitialTime < TimeSpan.FromSeconds(intervalSeconds))
            {
                return;
            }

            // The stamp is taken before the ad manager is checked, so the interval restarts even
            // when no ad is shown.
            lastInterstitialTime = DateTime.Now;
        }

        if (googleAdsmanager != null)
        {
            googleAdsmanager.ShowInterstitial();
        }
    }

    public void ShowRewardVideo(Action sucAction = null, Action failAction = null, bool editTestForcedSuccess = false)
    {
        if (googleAdsmanager != null)
        {
            googleAdsmanager.ShowRewardInterstitial(sucAction, failAction);
        }
    }
}
