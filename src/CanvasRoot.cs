using System;

/// <summary>
/// Every window subscribes its Hide here in its first Awake; calling HideAll closes them all.
/// </summary>
public static class CanvasRoot
{
    public static Action HideAll;
}
