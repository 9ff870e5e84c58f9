/*
 * Serializable player save data: coins, settings, step progress, per-mode current and best scores,
 * and a runtime-only list of owned merchandise. The score setters and the CurStep setter raise the
 * matching best value when the new value exceeds it, and CurStep also flags a leaderboard update.
 * BuyMerchandise and ConsumeMerchandise keep myMercahndises in step with each item's possessCount,
 * paying from coinCount through ItemMerchandise.Buy. The static bNeedSave and IsCanPlayerInput are
 * shared across instances and are not serialized.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[System.Serializable] // 직렬화. 저장을 위해 선언해준다.
public class PlayerInfo {
    public static bool bNeedSave = false;
    public bool isNeedLeaderBoardUpdate = false;
    //광고
    public int adCounter = 0;

    //점수
    public void SetScore (long score, E_GameType gameType) {
        // Goes through the score properties so that the matching best score is raised too; other
        // game types are ignored.
        switch (gameType) {
            case E_GameType.Classic:
            this.ScoreClassic = score;
            break;
            case E_GameType.Double:
            this.ScoreDouble = score;
            break;
            case E_GameType.TimeLimit3Min:
            this.ScoreTimeLimit3 = score;
            break;
            default:
            break;
        }
    }

    /// <summary>
    /// Reads the backing fields directly; other game types give -1.
    /// </summary>
    public long GetScore (E_GameType gameType) {
        switch (gameType) {
            case E_GameType.Classic:
            return this.scoreClassic;
            case E_GameType.Double:
            return this.scoreDouble;
            case E_GameType.TimeLimit3Min:
            return this.scoreTimeLimit3;
            default:
            return -1;
        }
    }   
    
    public long GetScoreBest (E_GameType gameType) {
        switch (gameType) {
            case E_GameType.Classic:
            return this.ScoreClassicBest;
            case E_GameType.Double:
            return this.ScoreDoubleBest;
            case E_GameType.TimeLimit3Min:
            return this.ScoreTimeLimit3Best;
            default:
            return -1;
        }
    }     

    public float currPlayTime = 0f;
    public int excuteCount = -1;

    public E_GameType gameType;

    /// <summary>
    /// Marked NonSerialized, so item attack bonuses are not saved with the player.
    /// </summary>
    [NonSerialized] public float itemAtk = 0f; // 만큼 공격력 증가
    private float baseAtk = 1f;// 기본 공격력

    public int coinCount = 0;
    public bool sfxSwitch = true;
    public bool bgmSwitch = true;
    
    public bool bNeedReset = true;//ResetPlayer(현재넥스트스테이지정보)
    public int curBallCnt = 10;


    
    private int curStep = 1;
    private long scoreClassic = 0;
    public long ScoreClassicBest = 0;
    private long scoreDouble = 0;
    public long ScoreDoubleBest = 0;

    private long scoreTimeLimit3 = 0;
    public long ScoreTimeLimit3Best = 0;

    public int bestStep = 1;

    /// <summary>
    /// Not saved; Contains and Remove on this list match items by itemInfo.seqNum through
    /// ItemMerchandise.Equals.
    /// </summary>
    [NonSerialized] public List<ItemMerchandise> myMercahndises = new List<ItemMerchandise> ();

    public float Atk {
        // E.g. base 1 plus an item bonus of 0.5 gives 1.5.
        get { return baseAtk + itemAtk; }
    }


    public static bool IsCanPlayerInput = true;



    public int CurStep {
        get {return curStep;}
        // Raising the step past bestStep also records it as the new best and flags a leaderboard
        // update; lowering it never lowers bestStep.
        set {
            curStep = value;
            if (curStep > bestStep){
                bestStep = curStep;
                isNeedLeaderBoardUpdate = true;
            }
        }
    }

    /// <summary>
    /// Ties count, so reaching the best step again reads as best.
    /// </summary>
    public bool IsBestStep => curStep >= bestStep;

    public int CurrentStandardMonsterHp {
        // Step 1 gives 20 and step 10 gives 29.
        get { return 20 + curStep - 1; }
    }

    public void Reset () {
        // Blocks input for every player through the static flag.
        IsCanPlayerInput = false;

        this.bNeedReset = false;
        this.currPlayTime = 0f;
        // Writes the field directly, bypassing the CurStep setter, so bestStep and the leaderboard
        // flag stay as they are; scores and coins are kept.
        this.curStep = 1;
        this.curBallCnt = 10;

    }


    /// <summary>
    /// An item not yet in the list is bought once and added only if the purchase succeeds. An owned
    /// item can be bought again when it is not turn-based, or when its turns have run out. Returns
    /// whether coin was spent.
    /// </summary>
    public bool BuyMerchandise (ItemMerchandise im) {
        bool prev = this.myMercahndises.Contains(im);
        bool isDidItBuy = false;
        //안가지고 있었으면
        if (prev == false) {
            isDidItBuy = im.Buy(ref this.coinCount, 1);
            if (isDidItBuy){
                this.myMercahndises.Add(im);
            }
        } else {
            //가지고 있엇으면
            if (im.itemInfo.isTurnBaseItem == false || (im.itemInfo.isTurnBaseItem == true && im.remainTurnCount <= 0)) {
                isDidItBuy = im.Buy(ref this.coinCount, 1);
            }
        }
        return isDidItBuy;
    }


    // 아이템 소비.
    public void ConsumeMerchandise (ItemMerchandise im, int usedCnt) {

        // Consumed refuses non-consumable items or counts above possessCount, and then the item
        // stays in the list; it is removed only once its count reaches zero.
        if (this.myMercahndises.Contains (im) && im.possessCount >= 1) {
            im.Consumed(usedCnt);
            if (im.possessCount <= 0) {            
                this.myMercahndises.Remove(im);
            }
        }
    }

    public void ConsumeMerchandise (E_ItemInfo itemIndex, int usedCnt) {
        // Takes the first owned item whose index matches; with none, nothing happens.
        ItemMerchandise ima = this.myMercahndises.Find(x => itemIndex == x.itemInfo.index);
        if (ima != null){
            ConsumeMerchandise(ima, usedCnt);

        }
    }
   
    /// <summary>
    /// Fixed prices, not read from the item data.
    /// </summary>
    public int OneTurn_Defence_FirstPrice { get { return 25; } //상점에서 최초 구매할때의 가격
    }

    public int OneTurn_2XPowerUp_FirstPrice { get { return 25; } //상점에서 최초 구매할때의 가격
    }
    public int ThderBomb_FirstPrice { get { return 25; } //상점에서 최초 구매할때의 가격
    }

    public int AddOneBall_FirstPrice { get { return 10; } //상점에서 최초 구매할때의 가격
    }



    public long ScoreClassic
    {
        get { return scoreClassic; }
        set { 
            scoreClassic = value; 
            // Only a strictly higher value moves the best score, so lowering the current score
            // keeps the best.
            if (value > ScoreClassicBest){
                ScoreClassicBest = value;
            }

        }
    }

    /// <summary>
    /// True right after any new high or tie, since the setter lifts the best score; a zero score
    /// never counts.
    /// </summary>
    public bool ISscoreClassicBest => this.scoreClassic != 0 && this.scoreClassic >= this.ScoreClassicBest;


    public long ScoreDouble {
        get { return scoreDouble; }
        set { 
            scoreDouble = value; 
            if (value > ScoreDoubleBest){
                ScoreDoubleBest = value;
            }
        }
    }

    public bool ISscoreDoubleBest => this.scoreDouble != 0 && this.scoreDouble >= this.ScoreDoubleBest;   



    public long ScoreTimeLimit3 {
        get { return scoreTimeLimit3; }
        set { 
            scoreTimeLimit3 = value; 
            if (value > ScoreTimeLimit3Best){
                ScoreTimeLimit3Best = value;
            }
        }
    }

    public bool ISscoreTimeLimit3Best => this.scoreTimeLimit3 != 0 && this.scoreTimeLimit3 >= this.ScoreTimeLimit3Best;

}
