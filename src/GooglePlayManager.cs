/*
 * Signs the player into Google Play Games, submits leaderboard scores and opens the leaderboard
 * UI. Start waits two frames. If the network is reachable, it then activates Play Games with a
 * default configuration and authenticates. Each public coroutine repeats that setup if
 * PlayGamesPlatform.Instance is null and waits a frame. It then acts at once when the user is
 * already signed in, or signs in first and acts in the callback. When offline, nothing is
 * attempted.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI;
using Newtonsoft.Json;
using GooglePlayGames.BasicApi;
using GooglePlayGames;

public class GooglePlayManager : MonoSingletone<GooglePlayManager>
{
    protected override void Awake()
    {
        base.Awake();
        if (false == IsFirst)
        {
            return;
        }

    }
    
    IEnumerator Start()
    {
        // Two frames pass before any Play Games setup runs.
        yield return null;
        yield return null;
        if (Application.internetReachability != NetworkReachability.NotReachable)
        {
            // The builder is used with no options, giving a default client configuration.
            PlayGamesClientConfiguration configuration = new PlayGamesClientConfiguration.Builder().Build();
            PlayGamesPlatform.InitializeInstance(configuration);

            PlayGamesPlatform.DebugLogEnabled = true;
            // Activate makes Play Games the Social.Active platform, so the Social.localUser calls
            // below go through it.
            PlayGamesPlatform.Activate();
            yield return null;
            // Sign-in runs asynchronously. Failure is only logged, and the coroutines below try
            // signing in again when called.
            Social.localUser.Authenticate((bool success) =>
            {
                if (success)
                {
                    Debug.Log(Social.localUser.userName);
                }
                else
                {
                    Debug.Log("Fail To Login Google API");
                }
            });
        }
    }

    /// <summary>
    /// Run this through StartCoroutine. SuccessCallback fires only when the platform reports true,
    /// and a null callback is skipped. Failure produces no callback.
    /// </summary>
    public IEnumerator LeaderBoardScoreUpdateCou(string leaderBoardId, long score, Action SuccessCallback)
    {
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            yield break;
        }

        // This covers the case where Start skipped setup, for example when the device was offline
        // at launch.
        if (PlayGamesPlatform.Instance == null)
        {
            PlayGamesClientConfiguration configuration = new PlayGamesClientConfiguration.Builder().Build();
            PlayGamesPlatform.InitializeInstance(configuration);

            PlayGamesPlatform.DebugLogEnabled = true;
            PlayGamesPlatform.Activate();
        }
            // One frame passes after activation before the sign-in state is read.
            yield return null;
        if (Social.localUser.authenticated)
        {
            if (Application.isEditor)
            {
                Debug.Log(Social.localUser.userName);
            }
            // ReportScore finishes asynchronously, so SuccessCallback may run after this coroutine
            // has ended.
            PlayGamesPlatform.Instance.ReportScore(score, leaderBoardId, (bool reported) =>
            {
                if (reported && SuccessCallback != null)
                {
                    SuccessCallback();
                }
            });
        }
        else if (Application.internetReachability != NetworkReachability.NotReachable)
        {
            // Signs in first, then reports the same score from the callback. If sign-in fails,
            // SuccessCallback is never invoked.
            Social.localUser.Authenticate((bool success) =>
            {
                if (success)
                {
                    Debug.Log(Social.localUser.userName);

                    PlayGamesPlatform.Instance.ReportScore(score, leaderBoardId, (bool reported) =>
                    {
                        if (reported && SuccessCallback != null)
                        {
                            SuccessCallback();
                        }
                    });
                }
                else
                {
                    Debug.Log("로그인 실패");
                }
            });
        }
    }

    /// <summary>
    /// Mirrors LeaderBoardScoreUpdateCou, but shows the leaderboard UI instead of reporting a
    /// score.
    /// </summary>
    public IEnumerator ShowLeaderBoardUiCou()
    {
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            yield break;
        }

        if (PlayGamesPlatform.Instance == null)
        {
            PlayGamesClientConfiguration configuration = new PlayGamesClientConfiguration.Builder().Build();
            PlayGamesPlatform.InitializeInstance(configuration);

            PlayGamesPlatform.DebugLogEnabled = true;
            PlayGamesPlatform.Activate();
        }
        yield return null;
        if (Social.localUser.authenticated)
        {
            Debug.Log(Social.localUser.userName);
            PlayGamesPlatform.Instance.ShowLeaderboardUI(null);
        }
        else if (Application.internetReachability != NetworkReachability.NotReachable)
        {
            Social.localUser.Authenticate((bool success) =>
            {
                if (success)
                {
                    PlayGamesPlatform.Instance.ShowLeaderboardUI(null);

                    // Logging in this callback depends on GM.inst.isAdsTest, while the
                    // already-signed-in branch above logs unconditionally.
                    if (GM.inst.isAdsTest)
                    {
                        Debug.Log(Social.localUser.userName);
                    }
                }
                else
                {
                    if (GM.inst.isAdsTest)
                    {
                        Debug.Log("Log in Fail.");
                    }
                }
            });
        }
    }
}
