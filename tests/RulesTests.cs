/*
 * Checks the data sheets and the PlayerInfo rules without playing. It covers the text and item
 * rows loaded at Launch, the parsing of single sheet records, shop purchases and turn items, and
 * the tracking of best step and scores. The sheet and shop tests call Launch so the sheets are
 * loaded; the last test works on a bare PlayerInfo.
 */
using System;
using UnityEngine;
using Xunit;

public class RulesTests : GameTest
{
    [Fact]
    public void ShippedSheetsParseInBothLanguages()
    {
        Launch();
        foreach (E_TextInfo key in Enum.GetValues(typeof(E_TextInfo)))
        {
            TextInfo row = DataSheet<E_TextInfo, TextInfo>.dic[key];
            // Every text key has distinct Korean and English contents. Japanese, which has no
            // column, gets the English text.
            Assert.NotEqual(row.GetContent(SystemLanguage.Korean), row.GetContent(SystemLanguage.English));
        }
        Assert.Equal("Welcome!", DataSheet<E_TextInfo, TextInfo>.dic[E_TextInfo.MsgWelcome].GetContent(SystemLanguage.Japanese));
        ItemInfo ball = DataSheet<E_ItemInfo, ItemInfo>.dic[E_ItemInfo.AddOneBall];
        // The sheet's start price for an extra ball matches PlayerInfo's first price, and its name
        // is the English text; every E_ItemInfo value has a row.
        Assert.Equal(new PlayerInfo().AddOneBall_FirstPrice, ball.startPrice);
        Assert.Equal(DataSheet<E_TextInfo, TextInfo>.dic[E_TextInfo.ItemName_AddOneBall].english, ball.name);
        Assert.Equal(Enum.GetValues(typeof(E_ItemInfo)).Length, DataSheet<E_ItemInfo, ItemInfo>.arr.Length);

        // A row without the "#" mark is a header and gives null, and an unknown key throws
        // ArgumentException. In the English column the sequence \n becomes a newline and \r is
        // dropped, so A\n\rB reads as A, newline, B.
        Assert.Null(new TextInfo().RecordStringToRecord("Mark\tNo\tComment\tKey\tKorean\tEnglish\tOthers"));
        Assert.Throws<ArgumentException>(() => new TextInfo().RecordStringToRecord("#\t1\tx\tNoSuchKey\t가\tA\t-"));
        Assert.Equal("A\nB", new TextInfo().RecordStringToRecord("#\t1\tx\tHelp\t가\tA\\n\\rB\t-").english);
    }

    [Fact]
    public void ShopRulesTakeCoinsOnlyWhenTheyAreEnough()
    {
        Launch();
        var pInfo = new PlayerInfo { coinCount = 12 };
        var ball = new ItemMerchandise(E_ItemInfo.AddOneBall);
        // 12 coins buy one extra ball at 10, which leaves 2 and counts one purchase overall.
        Assert.True(pInfo.BuyMerchandise(ball));
        Assert.Equal((2, 1), (pInfo.coinCount, ball.buyCountForTotal));
        Assert.Contains(ball, pInfo.myMercahndises);

        var bolt = new ItemMerchandise(E_ItemInfo.ThunderBolt);
        // A ThunderBolt costs more than the 2 coins left, so the buy fails without taking coins or
        // adding the item.
        Assert.False(pInfo.BuyMerchandise(bolt));
        Assert.Equal(2, pInfo.coinCount);
        Assert.DoesNotContain(bolt, pInfo.myMercahndises);

        // Each buy in the current game adds incresingPrice once. With one buy the price is
        // startPrice + incresingPrice, which is 10 + 5 = 15 in the shop play test.
        ball.buyCountDruingOneGame++;
        Assert.Equal(ball.itemInfo.startPrice + ball.itemInfo.incresingPrice, ball.PriceCurrent);
    }

    [Fact]
    public void TurnItemIsNotBoughtAgainWhileItHasTurnsAndLeavesWhenUsedUp()
    {
        Launch();
        var pInfo = new PlayerInfo { coinCount = 100 };
        var hold = new ItemMerchandise(E_ItemInfo.ProhibitOneTurnHeadway);
        Assert.True(pInfo.BuyMerchandise(hold));
        // A turn item that still holds turns can't be bought again, and its coins are taken only
        // once.
        Assert.False(pInfo.BuyMerchandise(hold));
        Assert.Equal(100 - hold.PriceCurrent, pInfo.coinCount);

        // ConsumeTurn(1) uses up the single turn and returns true; ConsumeMerchandise then removes
        // the item, so it can be bought again.
        Assert.True(hold.ConsumeTurn(1));
        pInfo.ConsumeMerchandise(hold, 1);
        Assert.Empty(pInfo.myMercahndises);
        Assert.True(pInfo.BuyMerchandise(hold));
    }

    [Fact]
    public void BestsFollowTheCurrentStepAndScores()
    {
        // There is no Launch here, because PlayerInfo works on its own.
        var pInfo = new PlayerInfo();
        // Raising CurStep to 4 sets bestStep and flags a leaderboard update, and the standard
        // monster hp at step 4 is 23. Lowering the step to 2 leaves the best at 4 and clears
        // IsBestStep.
        pInfo.CurStep = 4;
        Assert.Equal(4, pInfo.bestStep);
        Assert.True(pInfo.isNeedLeaderBoardUpdate && pInfo.IsBestStep);
        Assert.Equal(23, pInfo.CurrentStandardMonsterHp);
        pInfo.isNeedLeaderBoardUpdate = false;
        pInfo.CurStep = 2;
        Assert.False(pInfo.isNeedLeaderBoardUpdate || pInfo.IsBestStep);
        Assert.Equal(4, pInfo.bestStep);

        // Scores are kept per game type: the current score is the last one set (10) and the best
        // is the highest (30), and neither best flag is set. An unknown type gives -1.
        pInfo.SetScore(30, E_GameType.Double);
        pInfo.SetScore(10, E_GameType.Double);
        Assert.Equal(10, pInfo.GetScore(E_GameType.Double));
        Assert.Equal(30, pInfo.GetScoreBest(E_GameType.Double));
        Assert.False(pInfo.ISscoreDoubleBest);
        Assert.False(pInfo.ISscoreClassicBest);
        Assert.Equal(-1, pInfo.GetScore((E_GameType)99));
    }
}
