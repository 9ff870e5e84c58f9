/*
 * Plays whole turns of the board game through simulated input. Play launches the game and taps
 * Button_Play, Fire drags upward from (540, 300), and WaitForTurn steps frames until the volley
 * ends. Tests read the board through the Boarder and BallHome singletons, and the screen text
 * through Controls.Show, which lists paths with their text. Shop, pause, speed and magnet controls
 * are reached by tapping named buttons between these steps.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;
using Object = UnityEngine.Object;

public class PlayTests : GameTest
{
    static BallHome Home => MonoSingletone<BallHome>.inst;
    static Boarder Board => MonoSingletone<Boarder>.inst;
    /// <summary>
    /// boarderItems is a grid with null in empty cells; Cast flattens it and the nulls are dropped.
    /// </summary>
    static BoarderItem[] Zombies => Board.boarderItems.Cast<BoarderItem>().Where(z => z != null).ToArray();

    void Play()
    {
        Launch();
        Controls.Tap("Button_Play");
        // The 0.5 s wait lets the move into the game finish before any input.
        Controls.Wait(0.5f);
    }

    /// <summary>
    /// The drag goes from (540, 300) to (toX, 1200). The default 540 keeps x the same, so the shot
    /// goes straight up the board; a larger toX angles it right, a smaller one left.
    /// </summary>
    static void Fire(float toX = 540f) => Controls.Drag(new Vector2(540f, 300f), new Vector2(toX, 1200f));

    /// <summary>Runs frames until the volley and the turn after it are over (input open again, or game over).</summary>
    static void WaitForTurn()
    {
        // The wait is capped at 3600 frames. It needs the balls home and either input reopened or
        // game over, since a turn can end either way.
        for (int i = 0; i < 60 * 60; i++)
        {
            Controls.Wait(0f);
            if (Home.IsReady() && (PlayerInfo.IsCanPlayerInput || Gm.GameStep == E_GameStep.InGameGameOver)) return;
        }
        throw new TimeoutException("the volley never ended");
    }

    [Fact]
    public void PlayStartsABoardWithTwoLinesOfZombies()
    {
        Play();
        Assert.Equal((8, 6), (Board.RowCnt, Board.ColCnt));
        // The starting zombies sit in rows 5 and 6 with 20 hp each, and there are between 4 and 8
        // of them.
        Assert.All(Zombies, z => Assert.True(z.coord.row is 5 or 6 && z.hp == 20 && z.itemType == E_BoarderItemType.Zombie));
        Assert.InRange(Zombies.Length, 4, 8);
        Assert.Equal(20, Home.balls.Count);
        string screen = Controls.Show();
        Assert.Contains("Canvas_InGame/TXT_CurrentScore: 1", screen);
        Assert.Contains("Canvas_InGame/TXT_BestScore: BEST : 1", screen);
        Assert.Contains("Canvas_Coin/Text_CoinText: 500", screen);
        Assert.Contains("BallHome/Canvas_BallCount/Text_BallCounter: X 20", screen);
        Assert.True(MonoSingletone<Canvas_TouchMask>.inst.isShow);
    }

    [Fact]
    public void AimingDrawsTheSightLinesAndTheHitMarker()
    {
        Play();
        var mask = MonoSingletone<Canvas_TouchMask>.inst;
        var data = new PointerEventData(null) { pressPosition = new Vector2(540f, 300f), position = new Vector2(540f, 1200f) };
        mask.OnPointerDown(data);
        mask.OnDrag(data);
        Transform marker = Home.transform.Find("LineTargetBall");
        LineRenderer main = Home.transform.Find("LineDrawtMain").GetComponent<LineRenderer>();
        Assert.True(main.gameObject.activeSelf && marker.gameObject.activeSelf);
        Assert.Equal(Vector3.forward, (main.GetPosition(1) - main.GetPosition(0)).normalized);
        // The marker should sit at the nearest zombie in the shot's lane (|x| < 0.325), at its z
        // less 0.225 and 0.1. With no zombie in the lane, the expected z is 1.9.
        float expected = Zombies.Where(z => Math.Abs(z.transform.position.x) < 0.325f)
            .Select(z => z.transform.position.z - 0.225f - 0.1f).DefaultIfEmpty(1.9f).Min();
        Assert.Equal(expected, marker.position.z, 3);

        // From the press at (540, 300), the point (1000, 330) is 460 px right and 30 px up, about
        // 86° from straight up. The line still shows 80°, so the aim is held to 80°.
        data.position = new Vector2(1000f, 330f);
        mask.OnDrag(data);
        Vector3 turned = (main.GetPosition(1) - main.GetPosition(0)).normalized;
        Assert.Equal(80f, Vector3.Angle(Vector3.forward, turned), 2);
        mask.OnPointerUp(data);
        Assert.False(main.gameObject.activeSelf);
        // After release the line hides, and within 0.5 s the first ball moves at the same 80°.
        Controls.Wait(0.5f);
        Assert.Equal(80f, Vector3.Angle(Vector3.forward, Home.balls[0].rb.velocity), 2);
    }

    [Fact]
    public void VolleyHitsZombiesDropsAndComesHome()
    {
        // A fixed seed keeps the board layout and the drops the same between runs.
        UnityEngine.Random.InitState(12);
        Play();
        // With hp 1, every hit is a kill.
        foreach (BoarderItem z in Zombies) z.hp = 1;
        int zombies = Zombies.Length;
        Fire(700f);
        Controls.Wait(0.2f);
        // After 0.2 s three of the 20 balls have left, so the counter reads 17.
        Assert.Contains("Text_BallCounter: X 17", Controls.Show());
        WaitForTurn();
        // Survivors keep hp 1 and have moved one row, while newly spawned zombies have hp 20. So
        // counting hp == 1 below row 7 counts only survivors.
        int killed = zombies - Zombies.Count(z => z.hp == 1 && z.coord.row < 7);
        Assert.True(killed > 0);
        int dropped = Home.balls.Count - 20;
        Assert.True(dropped > 0 && Gm.pInfo.coinCount > 500);
        Assert.Contains("FloatingMsg(Clone)/rAniParent/Text_Msg: + " + dropped, Controls.Show());
        // The home moves to where the first ball came back, which is off centre for this angled
        // shot.
        Assert.Equal(Home.balls[0].transform.position.x, BallHome.pos.x);
        Assert.NotEqual(0f, BallHome.pos.x);

        // With the block list replaced by the ordinary item prefab, the regenerated line yields a
        // single item of type Block.
        MonoSingletone<PrefabManager>.inst.pBlocks = new[] { MonoSingletone<PrefabManager>.inst.pBoarderItem };
        Board.RegenLine(1, 0, 1, 20);
        BoarderItem block = Zombies.Single(z => z.itemType == E_BoarderItemType.Block);
        // 5 + 15 = 20 damage clears its cell at once, while the object itself is destroyed within
        // 2.5 s.
        block.TakeDamage(5f);
        block.TakeDamage(15f);
        Assert.Null(Board[1, block.coord.col]);
        Controls.Wait(2.5f);
        Assert.False(block);
    }

    [Fact]
    public void NextTurnBringsALineAndGameOverReturnsToTheLobby()
    {
        Play();
        var rows = Zombies.ToDictionary(z => z, z => z.coord.row);
        Fire(340f);
        WaitForTurn();
        // One straight turn moves to step 2 and adds a ball (20 → 21). Every old zombie moves one
        // row lower, and 3 to 5 new ones appear at row 6 with 20 hp.
        Assert.Equal((2, 21), (Gm.pInfo.CurStep, Gm.pInfo.curBallCnt));
        Assert.Contains("Canvas_InGame/TXT_CurrentScore: 2", Controls.Show());
        Assert.All(Zombies.Where(rows.ContainsKey), z => Assert.Equal(rows[z] - 1, z.coord.row));
        Assert.InRange(Zombies.Count(z => !rows.ContainsKey(z) && z.coord.row == 6 && z.hp == 20), 3, 5);
        // Either the score is queued for a leaderboard update or it has already been reported.
        Assert.True(Gm.pInfo.isNeedLeaderBoardUpdate || Output.ToString().Contains("ReportScore 2"));

        // Dating the last interstitial two minutes back lets one show at this game over.
        MonoSingletone<AdsManager>.inst.lastInterstitialTime = DateTime.Now.AddMinutes(-2);
        // The line regenerated here makes the next volley end the game at Day 2.
        Board.RegenLine(1, 6, 0, 1000);
        Fire(340f);
        WaitForTurn();
        Assert.Equal(E_GameStep.InGameGameOver, Gm.GameStep);
        string screen = Controls.Show();
        Assert.Contains("Canvas_GameOver/TXT_Day: Survived : Day 2", screen);
        Assert.Contains("Canvas_GameOver/TXT_Best: Best : Day 2", screen);
        Assert.Contains("Ads: interstitial shown", Output.ToString());
        Controls.Tap("BTN_Lobby");
        Assert.Equal(E_GameStep.Lobby, Gm.GameStep);
        // Returning to the lobby saves the best step into the PlayerData JSON.
        Assert.Contains("\"bestStep\":2", PlayerPrefs.GetString("PlayerData"));

        // Right after the first interstitial, a second game over must not show another one, so
        // exactly one such line is in the output.
        Controls.Tap("Button_Play");
        Board.RegenLine(1, 6, 0, 1000);
        Fire(340f);
        WaitForTurn();
        Assert.Single(Output.ToString().Split('\n'), l => l.StartsWith("Ads: interstitial"));
    }

    [Fact]
    public void SpeedAndMagnetButtonsComeDuringAVolley()
    {
        Play();
        Fire(700f);
        // At 2.9 s into the volley the speed and magnet buttons can be tapped, and speed doubles
        // the time scale.
        Controls.Wait(2.9f);
        Assert.True(Controls.Tap("BTN_Speed"));
        Assert.Equal(2f, Time.timeScale);
        Assert.True(Controls.Tap("BTN_Magnet"));
        // After the magnet, the turn finishes within 3 s and the time scale returns to 1.
        Controls.Wait(3f);
        Assert.True(Home.IsReady());
        Assert.Equal(2, Gm.pInfo.CurStep);
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void PauseStopsTimeUntilResumeAndGoesHome()
    {
        Play();
        // Pausing stops time. The toggle turns BGM off, and the rating button opens the store
        // page, which is logged as OpenURL.
        Controls.Tap("BTN_Pause");
        Assert.Equal((E_GameStep.InGamePause, 0f), (Gm.GameStep, Time.timeScale));
        Controls.Tap("Canvas_Pause/TOGGLE_Bgm");
        Controls.Tap("Canvas_Pause/BTN_Assetment");
        Assert.Contains("Canvas_Pause/TXT_BgmMsg: OFF", Controls.Show());
        Assert.False(MonoSingletone<SM>.inst.bBgmSwitch);
        Assert.Contains("OpenURL: https://play.google.com/store/apps/details?id=", Output.ToString());
        // Resume keeps time stopped for about half a second: the scale is 0 at 0.4 s, and back to
        // 1 with the game running at 0.6 s.
        Controls.Tap("BTN_Resume");
        Controls.Wait(0.4f);
        Assert.Equal(0f, Time.timeScale);
        Controls.Wait(0.2f);
        Assert.Equal((E_GameStep.InGame, 1f), (Gm.GameStep, Time.timeScale));
        Assert.False(MonoSingletone<Canvas_Pause>.inst.isShow);

        // The Escape key opens the pause window as well.
        Controls.Run("key Escape");
        Assert.True(MonoSingletone<Canvas_Pause>.inst.isShow);
        Controls.Tap("BTN_Home");
        Assert.Equal(E_GameStep.Lobby, Gm.GameStep);
        Assert.True(MonoSingletone<Canvas_Lobby>.inst.isShow);
    }

    [Fact]
    public void ShopSellsForCoinsAtRisingPricesUntilTheGameEnds()
    {
        Play();
        Controls.Tap("BTN_Shop");
        // The first extra ball costs 10 coins (500 → 490), and the price then rises to 15.
        Controls.Tap("AddOneBall/Button_Buy");
        Controls.Wait(0.1f);
        Assert.Equal(21, Home.balls.Count);
        Assert.Contains("Canvas_LineMsg/TXT_Msg: Extra Ball / 20 -> 21", Controls.Show());
        Assert.Contains("AddOneBall/Text_Price: 15", Controls.Show());
        Assert.Equal(490, Gm.pInfo.coinCount);

        // With 20 coins the double damage buy fails and shows the ItemBuyFail text; it takes no
        // coins and adds no item.
        Gm.pInfo.coinCount = 20;
        Controls.Tap("Damage2XUp/Button_Buy");
        Assert.Contains("Canvas_LineMsg/TXT_Msg: " + DataSheet<E_TextInfo, TextInfo>.dic[E_TextInfo.ItemBuyFail].english, Controls.Show());
        Assert.Equal(20, Gm.pInfo.coinCount);
        Assert.Empty(Gm.pInfo.myMercahndises);

        Gm.pInfo.coinCount = 500;
        Controls.Tap("Damage2XUp/Button_Buy");
        Controls.Tap("ProhibitOneTurnHeadway/Button_Buy");
        // Double damage sets Atk to 2 and lasts 3 turns; Hold the Line lasts 1.
        Assert.Equal(2f, Gm.pInfo.Atk);
        Assert.Contains("Canvas_InGame/TXT_ItemMsg: Double Damage(3) / Hold the Line(1)", Controls.Show());
        var rows = Zombies.ToDictionary(z => z, z => z.coord.row);
        Controls.Tap("Canvas_Shop/Button_Close");
        Fire(340f);
        WaitForTurn();
        // Hold the Line keeps every zombie on its row for this turn. It then drops out of the item
        // message, while double damage falls to 2.
        Assert.All(Zombies, z => Assert.Equal(rows[z], z.coord.row));
        Assert.Contains("Canvas_InGame/TXT_ItemMsg: Double Damage(2)", Controls.Show());

        Controls.Tap("BTN_Pause");
        Controls.Tap("BTN_Home");
        Controls.Tap("Button_Play");
        Controls.Tap("BTN_Shop");
        // A new game resets the per-game buy count, so the price is back to 10.
        Assert.Contains("AddOneBall/Text_Price: 10", Controls.Show());
    }

    [Fact]
    public void ThunderBoltHitsCellsAndWaitsForEveryBoltBeforeTheConfirm()
    {
        Play();
        // Hp 1000 keeps every zombie alive, so the damage from the bolts can be read off.
        foreach (BoarderItem z in Zombies) z.hp = 1000;
        Controls.Tap("BTN_Shop");
        Controls.Tap("ThunderBolt/Button_Buy");
        GameObject confirm = MonoSingletone<Canvas_Shop>.inst.transform.Find("ConfirmRow").gameObject;
        // This waits up to 600 frames for the confirm row; by then no Bolt objects remain, so the
        // confirm waits for every bolt.
        for (int i = 0; i < 600 && !confirm.activeSelf; i++) Controls.Wait(0f);
        Assert.Empty(Object.FindObjectsOfType<Bolt>());
        Assert.Contains(Zombies, z => z.hp < 1000);
        // Each amount of hp lost is a multiple of 2.
        Assert.All(Zombies, z => Assert.Equal(0f, (1000f - z.hp) % 2f));
        Controls.Tap("Button_ConfirmButton");
        Assert.True(Home.IsReady());
        Assert.Empty(Gm.pInfo.myMercahndises);
    }

    [Fact]
    public void PushOneLinePushesEachColumnsFrontZombieBack()
    {
        Play();
        // This puts a single zombie at row 2, at the front of its column.
        Board.RegenLine(2, 1, 0, 20);
        BoarderItem front = Zombies.Single(z => z.coord.row == 2);
        BoarderItem behind = Zombies.First(z => z.coord.row == 6);
        Controls.Tap("BTN_Shop");
        Controls.Tap("Push1Line/Button_Buy");
        Controls.Wait(2f);
        // The pushed zombie moves to a higher row and the grid follows, leaving row 2 empty; a
        // zombie already at row 6 stays where it is.
        Assert.True(front.coord.row > 2 && Board[front.coord.row, front.coord.col] == front);
        Assert.Null(Board[2, front.coord.col]);
        Assert.Equal(6, behind.coord.row);
        // Confirming brings the shop button back to the in-game screen.
        Controls.Tap("Button_ConfirmButton");
        Controls.Wait(0.1f);
        Assert.Contains("[Canvas_InGame/BTN_Shop]", Controls.Show());
    }
}
