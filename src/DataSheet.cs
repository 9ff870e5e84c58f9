/*
 * Loads a tab-separated text asset into static tables. Each line goes to a fresh T, which fills
 * and returns itself or returns null. The kept records fill an array in file order and a
 * dictionary keyed by GetKey. The members are static in a generic class, so each closed type such
 * as TextInfo has its own tables and counter.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class DataSheet<K, T> where T : IRecordStringToRecord<K, T>, IEquatable<K>, new()
{
    static DataSheet()
    {
        seqNumCnt = 0;
    }

    /// <summary>
    /// Never reset here, so parsing a second time continues the numbering.
    /// </summary>
    public static int seqNumCnt { get; protected set; }

    public static T[] arr { get; private set; }
    public static Dictionary<K, T> dic { get; private set; }

    public static void Parser_TextToRecords(TextAsset textAsset)
    {
        string[] lines = textAsset.text.Split(new string[] { "\r\n" }, StringSplitOptions.None);         //윈도우 운영제에서 라인바꿈은 \r\n을 사용하는 것 때문에 이렇게 처리        

        List<T> tempList = new List<T>(lines.Length);

        for (int i = 0; i < lines.Length; i++)
        {
            var temp = new T().RecordStringToRecord(lines[i]);

            if (temp != null)
            {
                tempList.Add(temp);
            }
        }

        // If no line gives a record, arr and dic keep their previous values, which are null before
        // the first load.
        if (tempList.Count > 0)
        {
            arr = tempList.ToArray();
            dic = new Dictionary<K, T>(arr.Length);

            for (int i = 0; i < arr.Length; i++)
            {
                // Dictionary.Add throws on a duplicate key.
                dic.Add(arr[i].GetKey(), arr[i]);
            }
        }

    }




}
