/*
 * Holds one localized string, keyed by E_TextInfo and parsed from a tab-separated row through
 * DataSheet. GetContent returns the Korean text for Korean and the English text for any other
 * language, so it never returns others. ItemInfo reads its names from this sheet's dic, so this
 * sheet must be loaded before ItemInfo.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DefineDatas;

public class TextInfo : DataSheet<E_TextInfo, TextInfo>, IRecordStringToRecord<E_TextInfo, TextInfo>, IEquatable<E_TextInfo>, IEqualityComparer<E_TextInfo>, IComparable<TextInfo>
{       
    public int seqNum;
    public int indexNum;
    public E_TextInfo index;
    public string korean;
    public string english;
    public string others;

    public string GetContent(SystemLanguage lang)
    {
        switch (lang)
        {
            case SystemLanguage.Korean:
                return korean;

            case SystemLanguage.English:
                return english;

            default:
                return english;
        }
    }

    public E_TextInfo GetKey()
    {
        return index;
    }

    public TextInfo RecordStringToRecord(string recordString)
    {
        if(recordString != null)
        {
            recordString = recordString.Replace(DM.strLineFeedFrom, DM.strLineFeedTo); //엑셀에서 \n 캐릭터 대신 \\n 을 사용하라고함.
        }
       
        string[] attrArr = recordString?.Split('\t');

        // Rows need "#" first and a non-empty key in column 3. Text then comes from columns 4 to
        // 6, which must exist.
        if (attrArr == null || attrArr[0] != "#" || attrArr.Length < 4 || attrArr[3] == string.Empty)
        {
            return null;
        }

        int cur = 2;
        // Commas are stripped before Enum.Parse, which throws on a name it does not know.
        index = (E_TextInfo)Enum.Parse(typeof(E_TextInfo), attrArr[++cur].Replace(",", string.Empty));        
        
        
        
        this.korean = attrArr[++cur];
        this.english = attrArr[++cur];        
           
        
        this.others = attrArr[++cur];   

        // Both fields take the counter, which is the record's position among accepted rows of this
        // sheet.
        this.seqNum = seqNumCnt;
        this.indexNum = seqNumCnt;

        seqNumCnt++;

        return this;
    }

    public bool Equals(E_TextInfo x, E_TextInfo y)
    {
        return x == y;
    }

    public int GetHashCode(E_TextInfo obj)
    {
        return (int)obj;
    }

    public int CompareTo(TextInfo other)
    {
        return this.seqNum - other.seqNum;
    }

    public bool Equals(E_TextInfo other)
    {
        return index == other;
    }
}
