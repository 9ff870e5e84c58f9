/*
 * Drives the lobby through the GameTest harness: each test launches the scene, taps controls by
 * name, waits, and then checks the printed screen, the GM singleton's state, PlayerPrefs and the
 * console output. A second Launch in the same test reads the same prefs file, so the first-run and
 * restart tests can check what the first run saved. The language comes either from the Launch
 * argument or, for sharing, from the current UI culture that Application.systemLanguage reads. The
 * settings and dialog tests also check how Time.timeScale and Application.isQuitRequested move.
 */
using System.Globalization;
using UnityEngine;
using Xunit;

public class LobbyTests : GameTest
{
    [Fact]
    public void LaunchShowsTheLobbyWithBestDayAndCoins()
    {
        Launch();
        string screen = Controls.Show();
        Assert.Contains("Canvas_Lobby/Button_Play/Label: Play", screen);
        Assert.Contains("Canvas_Lobby/Text_MaxSurvivorDay: Best : Day 1", screen);
        Assert.Contains("Canvas_Coin/Text_CoinText: 500", screen);
        Assert.Equal(E_GameStep.Lobby, Gm.GameStep);
        // Each camera is expected to get 3.025 / aspect / 2; with a 9:16 aspect of 0.5625 that is
        // 3.025 / 0.5625 / 2 ≈ 2.689.
        float size = 3.025f / Gm.mainCam.aspect / 2f;
        Assert.Equal(size, Gm.mainCam.orthographicSize);
        Assert.Equal(size, Gm.uiCamCon.orthographicSize);
        Assert.Equal(size, Gm.boarderItemUICam.orthographicSize);
        Assert.True(GameObject.FindObjectOfType<SM>().transform.Find("BgmAudioSource").GetComponent<AudioSource>().isPlaying);
        Assert.Null(Object.FindObjectOfType<JalnovexFrameCounter>());
        Assert.Contains("Ads: banner shown", Output.ToString());
        Assert.Contains("PlayGames: ReportScore 1 to YOUR_LEADERBOARD_ID", Output.ToString());
    }

    [Fact]
    public void FirstRunWelcomesWithCoinsOnce()
    {
        Launch(acceptWelcome: false);
        Assert.Contains("Canvas_ConfirmWithCaption/Text_Caption: Welcome!", Controls.Show());
        Assert.Contains("500", Controls.Show());
        // The coins are not granted until the welcome dialog is accepted, so the count is still 0
        // while the dialog shows.
        Assert.Equal(0, Gm.pInfo.coinCount);
        Controls.Tap("Button_A");
        Controls.Wait(1f);
        Assert.Contains("Canvas_Coin/Text_CoinText: 500", Controls.Show());
        Assert.Contains("\"coinCount\":500", PlayerPrefs.GetString("PlayerData"));

        // This relaunch reads the prefs file the first run wrote, so the saved data must keep the
        // welcome dialog closed and the 500 coins in place.
        Launch(acceptWelcome: false);
        Assert.False(MonoSingletone<Canvas_ConfirmWithCaption>.inst.isShow);
        Assert.Equal(500, Gm.pInfo.coinCount);
    }

    [Fact]
    public void SavedDataSurvivesARestart()
    {
        Launch();
        // The best is set directly and the SFX switch is turned off, and then the game is quit
        // through Escape and B, so the relaunch can show whether both were saved.
        Gm.pInfo.bestStep = 9;
        Controls.Tap("BTN_Setting");
        Controls.Tap("TOGGLE_Sfx");
        Controls.Tap("Button_Close");
        Controls.Wait(1f);
        Controls.Run("key Escape");
        Controls.Tap("Button_B");
        Controls.Wait(1f);

        Launch();
        Assert.Equal(9, Gm.pInfo.bestStep);
        Assert.Equal(500, Gm.pInfo.coinCount);
        Assert.Equal(3, Gm.pInfo.excuteCount);
        Assert.False(MonoSingletone<SM>.inst.bSfxSwitch);
        Assert.True(MonoSingletone<SM>.inst.bBgmSwitch);
        Assert.Contains("Best : Day 9", Controls.Show());
    }

    [Fact]
    public void SettingsSwitchSoundAndIconsAndOpenCredits()
    {
        Launch();
        Controls.Tap("BTN_Setting");
        // Opening the settings must pause the game by setting the time scale to 0.
        Assert.Equal(0f, Time.timeScale);
        Controls.Tap("TOGGLE_Bgm");
        Controls.Tap("TOGGLE_Sfx");
        string screen = Controls.Show();
        Assert.Contains("Canvas_Setting/Image_BgmIcon <spriteMusicOff>", screen);
        Assert.Contains("Canvas_Setting/Image_SfxIcon <spriteSFXOff>", screen);
        Assert.False(MonoSingletone<SM>.inst.bBgmSwitch || MonoSingletone<SM>.inst.bSfxSwitch);
        Controls.Tap("TOGGLE_Sfx");
        Assert.Contains("Canvas_Setting/Image_SfxIcon <spriteSFXOn>", Controls.Show());
        Assert.True(MonoSingletone<SM>.inst.bSfxSwitch);

        Controls.Tap("Button_Credit");
        Controls.Tap("BTN_BgmSongWritter");
        Controls.Tap("Canvas_Credit/BTN_Close");
        Controls.Tap("Button_OtherGames");
        Controls.Tap("Button_Close");
        Controls.Wait(1f);
        Assert.Contains("OpenURL: https://youtu.be/", Output.ToString());
        Assert.Contains("OpenURL: https://play.google.com/store/apps/developer", Output.ToString());
        Assert.False(MonoSingletone<Canvas_Credit>.inst.isShow || MonoSingletone<Canvas_Setting>.inst.isShow);
        Assert.Equal(1f, Time.timeScale);

        // The settings are opened while the game is already paused, so closing them must bring
        // back the earlier scale of 0 and not force it to 1.
        Time.timeScale = 0f;
        MonoSingletone<Canvas_Setting>.inst.Show();
        Controls.Tap("Button_Close");
        Controls.Wait(1f);
        Assert.Equal(0f, Time.timeScale);
    }

    [Fact]
    public void HelpOpensAndCloses()
    {
        Launch();
        Controls.Tap("Button_Help");
        Assert.Contains("Canvas_Help/Label: Drag", Controls.Show());
        Controls.Tap("Canvas_Help/BTN_Close");
        Assert.False(MonoSingletone<Canvas_Help>.inst.isShow);
    }

    [Fact]
    public void LeaderboardPostsThePendingBestAndShowsIt()
    {
        Launch();
        // The test relies on a current step of 12 becoming the best that the leaderboard tap
        // posts, after which the pending-update flag must be clear.
        Gm.pInfo.CurStep = 12;
        Controls.Tap("BTN_LeaderBoard_Google");
        Controls.Wait(1f);
        // The leaderboard line must be the last thing printed; carriage returns are removed so the
        // "\n" ending also matches Windows line endings.
        Assert.EndsWith("Leaderboard YOUR_LEADERBOARD_ID: best 12\n", Output.ToString().Replace("\r", ""));
        Assert.False(Gm.pInfo.isNeedLeaderBoardUpdate);
    }

    [Fact]
    public void ShareSendsTheDeviceLanguageText()
    {
        CultureInfo culture = CultureInfo.CurrentUICulture;
        // The culture is switched only around launch and tap and restored in finally, so later
        // tests keep their own language; "ko" makes Application.systemLanguage report Korean.
        CultureInfo.CurrentUICulture = new CultureInfo("ko-KR");
        try
        {
            Launch();
            Controls.Tap("BTN_ShareAvata");
        }
        finally { CultureInfo.CurrentUICulture = culture; }
        Assert.Contains("Share via \"Share Via\" (text/plain)", Output.ToString());
        Assert.Contains("subject: [페블 포지] 좀비 벽돌깨기!", Output.ToString());
        Assert.Contains("text: https://play.google.com/store/apps/details?id=", Output.ToString());
    }

    [Fact]
    public void LinksPrintTheirAddresses()
    {
        Launch();
        Controls.Tap("BTN_FaceBook");
        Controls.Tap("BTN_Twitter");
        Controls.Tap("BTN_Assetment");
        Assert.Contains("OpenURL: https://www.facebook.com/", Output.ToString());
        Assert.Contains("OpenURL: https://mobile.twitter.com/", Output.ToString());
        Assert.Contains("OpenURL: https://play.google.com/store/apps/details?id=", Output.ToString());
    }

    [Fact]
    public void EscapeAsksToQuitAndYesSavesAndEnds()
    {
        Launch();
        Controls.Run("key Escape");
        Assert.Contains("Canvas_ConfirmNoCaption/Text_Msg: QUIT GAME ?", Controls.Show());
        // A on the quit dialog is the refusal: the dialog closes and no quit is requested.
        Controls.Tap("Button_A");
        Controls.Wait(1f);
        Assert.False(MonoSingletone<Canvas_ConfirmNoCaption>.inst.isShow);
        Assert.False(Application.isQuitRequested);

        var dialog = MonoSingletone<Canvas_ConfirmNoCaption>.inst;
        // The Yes callback opens a second dialog from inside the first one's close, which checks
        // that the new dialog stays up and the game stays paused until it is closed too.
        dialog.Show("Again?", "Yes", () => dialog.Show("Again!", "OK", null, null, null, null, null), null, null, null, null);
        Controls.Tap("Button_A");
        Controls.Wait(1f);
        Assert.Contains("Canvas_ConfirmNoCaption/Text_Msg: Again!", Controls.Show());
        Assert.Equal(0f, Time.timeScale);
        Controls.Tap("Button_A");
        Controls.Wait(1f);
        Assert.Equal(1f, Time.timeScale);

        Gm.pInfo.coinCount = 77;
        Controls.Run("key Escape");
        // B on the quit dialog ends the run, so at least one of the two commands answers false;
        // because of &&, the wait is skipped when the tap already answers false.
        Assert.False(Controls.Run("tap Button_B") && Controls.Run("wait 1"));
        Assert.True(Application.isQuitRequested);
        // Quitting must save first, so the coin count set just before shows up in the stored
        // PlayerData JSON.
        Assert.Contains("\"coinCount\":77", PlayerPrefs.GetString("PlayerData"));
    }

    [Fact]
    public void RewardAdIsOfferedAndTheAdsStandInShowsNone()
    {
        Launch();
        Controls.Tap("Button_AD");
        string screen = Controls.Show();
        Assert.Contains("Canvas_ConfirmNoCaption/Text_Msg: REWARD AD!", screen);
        Assert.Contains("Canvas_ConfirmNoCaption/Button_B/Text_B: Yesh!", screen);
        Controls.Tap("Button_B");
        Controls.Wait(1f);
        Assert.Contains("Ads: reward video not shown (no ad)", Output.ToString());
    }

    [Fact]
    public void TextsFollowTheLanguage()
    {
        // The language goes straight to the scene builder here, without changing the culture that
        // Application.systemLanguage reads.
        Launch(SystemLanguage.Korean);
        Assert.Equal(SystemLanguage.Korean, GM.lang);
        Assert.Contains("Canvas_Lobby/Button_Play/Label: " + DataSheet<E_TextInfo, TextInfo>.dic[E_TextInfo.Play].korean, Controls.Show());
        Assert.Contains("Canvas_Lobby/Text_MaxSurvivorDay: 최대", Controls.Show());
        // With Korean chosen, the first of the two strings must come back.
        Assert.Equal("안봐요", GM.GetGlobalString("안봐요", "Nope!"));
    }
}
