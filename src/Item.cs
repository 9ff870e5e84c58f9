/*
 * Rolls one Random.value: 0.20 or less drops a Ball, above 0.20 and under 0.40 a Coin, otherwise
 * None, roughly 20/20/60 percent.
 */
using UnityEngine;

class Item
{
    public static readonly int itemCount = System.Enum.GetValues(typeof(E_ItemType)).Length;

    public static E_ItemType AutoSelectDropItem()
    {
        E_ItemType itemType = E_ItemType.None;

        float rand = Random.value;

        if (rand <= 0.20f)
        {
            itemType = E_ItemType.Ball;
        }
        else if (rand > 0.20f && rand < 0.40f)
        {
            itemType = E_ItemType.Coin;
        }

        return itemType;
    }
}
