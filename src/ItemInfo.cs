/*
 * Describes one item loaded through DataSheet from a tab-separated row. A row holds ids, prices,
 * possession and lot limits, attack and defence, turn and consumable settings, and localized name
 * and explanation text. Each row is parsed by a fresh instance that fills itself and takes the
 * next sequence number. Both text fields are looked up in the TextInfo sheet, so TextInfo must be
 * loaded first.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DefineDatas;

public class ItemInfo : DataSheet<E_ItemInfo, ItemInfo>, IRecordStringToRecord<E_ItemInfo, ItemInfo>, IEquatable<E_ItemInfo>, IEqualityComparer<E_ItemInfo>, IComparable<ItemInfo>
{      
    public int seqNum;
    public int indexNum;
    public E_ItemInfo index;
    
    public E_TextInfo nameTextID;
    public string name;

    public int startPrice;

    public int incresingPrice;

    public int maxPossesCnt;
    public int maxLotCnt;
    
    public int atk;
    public int def;
    
    public bool isTurnBaseItem;
    public int maxTurnCnt;

    public bool isConsumable;

    public E_TextInfo explainationTextId;
    public string explaination;

    public int CompareTo(ItemInfo other)
    {
        return this.seqNum - other.seqNum;
    }

    public bool Equals(E_ItemInfo x, E_ItemInfo y)
    {
        return x == y;
    }

    public int GetHashCode(E_ItemInfo obj)
    {
        return (int)obj;
    }

    public bool Equals(E_ItemInfo other)
    {
        return index == other;
    }    

    public E_ItemInfo GetKey()
    {
        return index;
    }

    public ItemInfo RecordStringToRecord(string recordString)
    {
        if(recordString != null)
        {
            recordString = recordString.Replace(DM.strLineFeedFrom, DM.strLineFeedTo); //엑셀에서 \n 캐릭터 대신 \\n 을 사용하라고함.
        }
       
        string[] attrArr = recordString?.Split('\t');

        // A data row needs "#" in its first cell and a non-empty fourth cell, which holds the item
        // key. Other rows return null, and the loader drops them.
        if (attrArr == null || attrArr[0] != "#" || attrArr.Length < 4 || attrArr[3] == string.Empty)
        {
            return null;
        }

        int cur = 2;
        // Commas are stripped before Enum.Parse, which throws on a name it does not know.
        index = (E_ItemInfo)Enum.Parse(typeof(E_ItemInfo), attrArr[++cur].Replace(",", string.Empty));
        // Skips column 4; the name text id is read from column 5.
        cur += 2;
        nameTextID = (E_TextInfo)Enum.Parse(typeof(E_TextInfo), attrArr[cur].Replace(",", string.Empty));
        // Throws KeyNotFoundException if the text id has no TextInfo row. The language comes from
        // GM.lang.
        name = DataSheet<E_TextInfo, TextInfo>.dic[nameTextID].GetContent(GM.lang);        

        // Columns 6 to 14 are read in order: prices, limits, atk, def, the turn fields and the
        // consumable flag. int.Parse and bool.Parse throw on blank or malformed cells.
        startPrice = int.Parse(attrArr[++cur]);
        incresingPrice = int.Parse(attrArr[++cur]);   
        
        maxPossesCnt = int.Parse(attrArr[++cur]);
        maxLotCnt = int.Parse(attrArr[++cur]);
        
        atk = int.Parse(attrArr[++cur]);
        def = int.Parse(attrArr[++cur]);

        isTurnBaseItem = bool.Parse(attrArr[++cur]);
        maxTurnCnt = int.Parse(attrArr[++cur]);
        
        isConsumable = bool.Parse(attrArr[++cur]);

        // Skips column 15; the explanation text id is in column 16.
        cur += 2;

        explainationTextId = (E_TextInfo)Enum.Parse(typeof(E_TextInfo), attrArr[cur].Replace(",", string.Empty));
        explaination = DataSheet<E_TextInfo, TextInfo>.dic[explainationTextId].GetContent(GM.lang);

        // Both fields take the counter, which is the record's position among accepted rows of this
        // sheet.
        this.seqNum = seqNumCnt;
        this.indexNum = seqNumCnt;

        seqNumCnt++;

        return this;
    }
}
