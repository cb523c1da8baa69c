/*
 * Holds static window flags shared across scripts: isLocked, and otherIsOpen, which blocks cursor
 * lock changes while set. Both reset when the instance wakes and after every level load.
 */
using System;

[System.Serializable]
public class WindowManager : UnityEngine.MonoBehaviour
{
    public static WindowManager singleton;
    public static bool isLocked;
    public static bool otherIsOpen;
    public WindowManager()
    {
    }
    public virtual void Awake()
    {
        singleton = this;
        isLocked = false;
        otherIsOpen = false;
    }
    public virtual void OnLevelWasLoaded(int level)
    {
        ClearAll();
    }
    public static void RelockCursor()
    {
        // Only locks when no other window holds the screen.
        if (!otherIsOpen)
            UnityEngine.Screen.lockCursor = true;
    }
    public static void UnlockCursor()
    {
        if (!otherIsOpen)
            UnityEngine.Screen.lockCursor = false;
    }
    public static void ClearAll()
    {
        isLocked = false;
        otherIsOpen = false;
    }
}
