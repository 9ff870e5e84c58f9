/*
 * Holds one touch's id and screen start position; an id of -1 means the slot is free.
 */
using UnityEngine;

public class TouchData
{
    public int touchId;
    public Vector2 touchStartScreenPos;

    public TouchData()
    {
        Clear();
    }

    public bool IsUsing
    {
        get { return touchId > -1; }
    }

    public void Clear()
    {
        touchId = -1;
    }
}
