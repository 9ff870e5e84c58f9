/*
 * Tracks one shop item a player can own: its data record, owned count, remaining turns and
 * purchase counters. The price grows linearly with the per-game purchase counter. Buy checks coin
 * and the possession cap through BuyIsCan, takes coin from the caller's variable by reference,
 * raises the counts and refills the turns. Consumed and ConsumeTurn spend owned units and turns.
 * Equality and hashing use only itemInfo.seqNum, so two instances for the same item match in lists
 * and hash sets, while ordering defers to ItemInfo.CompareTo.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class ItemMerchandise : System.IComparable<ItemMerchandise>, IEqualityComparer<ItemMerchandise>, IEquatable<ItemMerchandise>
{
    public ItemInfo itemInfo;

    public int possessCount = 0; // 소지 개수

    public int remainTurnCount = 0; // 싱마치 동안 사용가능한 턴횟수

    /// <summary>
    /// Multiplies incresingPrice in PriceCurrent, so each unit counted here raises the unit price
    /// by one step.
    /// </summary>
    public int buyCountDruingOneGame = 0; // 게임할때마다 아이템당 구매횟수 0이됨 , 0이면 일반가격 ++;

    public int buyCountForTotal = 0; // 누적 총 구매개수

    public ItemMerchandise (ItemInfo itemInfo){
        this.itemInfo = itemInfo;
        this.remainTurnCount = itemInfo.maxTurnCnt;
    }

    public ItemMerchandise (E_ItemInfo e_ItemInfo){
        this.itemInfo = DataSheet<E_ItemInfo, ItemInfo>.dic[e_ItemInfo];
        this.remainTurnCount = itemInfo.maxTurnCnt;
    }

    /// <summary>
    /// Copy brings over every counter, but the turn count is then overwritten, so the new instance
    /// starts with a full maxTurnCnt allowance instead of the source's remaining turns.
    /// </summary>
    public ItemMerchandise(ItemMerchandise im){
        Copy(im);
        this.remainTurnCount = itemInfo.maxTurnCnt;
    }
    public void Copy (ItemMerchandise src) {
        this.itemInfo = src.itemInfo;
        this.possessCount = src.possessCount; // 소지 개수

        this.remainTurnCount = src.remainTurnCount; // 싱마치 동안 사용가능한 턴횟수

        this.buyCountDruingOneGame = src.buyCountDruingOneGame; // 게임할때마다 아이템당 구매횟수 0이됨 , 0이면 일반가격 ++;

        this.buyCountForTotal = src.buyCountForTotal; // 누적 총 구매개수

    }

    public string GetCaption () {
        return itemInfo.name;
    }

    
    public string GetExplaination () {
        return itemInfo.explaination;
    }

    /// <summary>
    /// Returns the name followed by the turns in parentheses when above zero, e.g. name + "(3)"; at
    /// zero or below, concatenating the null string adds nothing.
    /// </summary>
    public string GetItemBuffMessge () {
        string cntString  = null;
        if (this.remainTurnCount > 0)
        {
            cntString = "(" + this.remainTurnCount.ToString()  + ")";
        }
        return itemInfo.name + cntString;
    }  
    //정렬
    public int CompareTo (ItemMerchandise other) {
        return this.itemInfo.CompareTo(other.itemInfo);
    }

    /// <summary>
    /// Identity is seqNum alone; every equality member here must agree with the GetHashCode
    /// overloads, which return that same seqNum.
    /// </summary>
    public bool Equals(ItemMerchandise x, ItemMerchandise y){
        return x.itemInfo.seqNum == y.itemInfo.seqNum;
    } 
    public int GetHashCode(ItemMerchandise obj){
        return obj.itemInfo.seqNum;
    }

    public bool Equals(ItemMerchandise other){
        return this.itemInfo.seqNum == other.itemInfo.seqNum;
    }

    public override bool Equals(object obj){
        ItemMerchandise other = obj as ItemMerchandise;
        if (other != null){
            return this.itemInfo.seqNum == other.itemInfo.seqNum;
        }
        return false;
    }

    public override int GetHashCode(){
        return this.itemInfo.seqNum;
    }       
       
    //구매--------------------------------------------------------------------

    public int PriceCurrent => itemInfo.startPrice + itemInfo.incresingPrice*buyCountDruingOneGame;

    public bool IsPosses() => this.possessCount > 0;

    public bool IsCanMorePosses (int wantCnt) {
        if (this.possessCount + wantCnt <= this.itemInfo.maxPossesCnt) {
            return true;
        }  
        return false;
    }
    
    /// <summary>
    /// The whole order is checked at once. For example, a price of 20 with a count of 3 needs 60
    /// coins, and with 3 already owned and maxPossesCnt 5 the order still fails because 6 &gt; 5.
    /// </summary>
    public bool BuyIsCan(int yourCoin, int count){ // 살수있껀지 없껀지만 체크해줌
        if (yourCoin < 0 || count <= 0) return false;
        //yourCoin이 default는 int max일수있으니까.            
        if (yourCoin >= PriceCurrent*count && IsCanMorePosses(count)) return true;  
        return false;
    }

    /// <summary>
    /// Coin is deducted only when BuyIsCan passes, so on false the caller's coin and all counters
    /// are unchanged; a purchase also refills the turn allowance.
    /// </summary>
    public bool Buy (ref int yourCoin, int wantCnt) {
        if (BuyIsCan(yourCoin,wantCnt)){
            yourCoin = yourCoin - PriceCurrent*wantCnt;
            this.possessCount += wantCnt;
            this.buyCountForTotal += wantCnt;
            this.remainTurnCount = itemInfo.maxTurnCnt;
            return true;
        }
        return false;
    }


    /// <summary>
    /// Refuses non-consumable items and counts above possessCount, returning false and leaving the
    /// count as it was.
    /// </summary>
    public bool Consumed(int wantCnt){
        if (itemInfo.isConsumable){
            if (wantCnt <= this.possessCount){
                this.possessCount -= wantCnt;
                return true;
            }        
        }
        return false;
    }

    //--------------------------------------------------------------------

    public bool ConsumeTurn (int wantTurnCnt) {
        if (itemInfo.isTurnBaseItem) {
            remainTurnCount -= wantTurnCnt;
            if (remainTurnCount < 0) {
                remainTurnCount = 0;
            }
        }
        return IsHasNoTurn();
    }
    public bool IsHasNoTurn () => remainTurnCount <= 0;
    //--------------------------------------------------------------------

}//end of class ItemMerchandise
