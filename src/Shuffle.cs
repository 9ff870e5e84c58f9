/*
 * In-place Fisher–Yates shuffles for arrays and lists, drawn from Unity's global random generator
 * or from a supplied System.Random.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Shuffle
{

    //              Do Shuffle.Do<T>(ref T[] arr);

    public static void Do<T>(ref T[] arr)
    {

        if (arr == null) { return; }
        int length = arr.Length;
        var lengthSubOne = length - 1;
        // Position i swaps with a uniform pick from i to length - 1, because the integer Range
        // excludes its upper bound. The last slot could only pick itself, so it is skipped; arrays
        // of length 0 or 1 stay unchanged.
        for (int i = 0; i < lengthSubOne; ++i)
        {
            int randomIndex = UnityEngine.Random.Range(i, length);
            if (randomIndex != i)
            {
                T temp = arr[i];
                arr[i] = arr[randomIndex];
                arr[randomIndex] = temp;
            }
        }

    }
    public static void Do<T>(ref T[] arr, System.Random rnd)
    {

        if (arr == null) { return; }
        int length = arr.Length;
        var lengthSubOne = length - 1;
        for (int i = 0; i < lengthSubOne; ++i)
        {
            // Next also excludes its upper bound, and a seeded generator gives a repeatable order.
            int randomIndex = rnd.Next(i, length);
            if (randomIndex != i)
            {
                T temp = arr[i];
                arr[i] = arr[randomIndex];
                arr[randomIndex] = temp;
            }
        }

    }
    public static void Do<T>(List<T> arr)
    {

        if (arr == null) { return; }
        int length = arr.Count;
        var lengthSubOne = length - 1;
        for (int i = 0; i < lengthSubOne; ++i)
        {
            // Same swap walk as the array version, changing the list in place.
            int randomIndex = UnityEngine.Random.Range(i, length);
            if (randomIndex != i)
            {
                T temp = arr[i];
                arr[i] = arr[randomIndex];
                arr[randomIndex] = temp;
            }
        }

    }
}
