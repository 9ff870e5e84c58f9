/*
 * Serializable record pairing an index, a name and a price with a sprite.
 */
using System;
using UnityEngine;

[Serializable]
public class AnimalDataStruct
{
    public int index;                        //인덱스
    public string name;                      //이름
    public int price;                   //가격
    public Sprite sprite;               //이미지
}
