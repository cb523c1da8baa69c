/*
 * Flips a nametag flag when the toggle button is pressed outside chat and the stats window, and
 * pushes the new value to every PlayerNameDisplay in the scene.
 */
using System;

[System.Serializable]
public class TogglePlayerName : UnityEngine.MonoBehaviour
{
    private bool nametags;
    public TogglePlayerName()
    {
    }
    public virtual void Update()
    {
        PlayerNameDisplay[] displays;
        if (UnityEngine.Input.GetButtonDown("Player Info Toggle") && !ChatWindow.chatActive && !StatsWindow.main.enabled)
        {
            nametags = !nametags;
            displays = (PlayerNameDisplay[])UnityEngine.Object.FindObjectsOfType(typeof(PlayerNameDisplay));
            int i = 0;
            int count;
            for (count = displays.Length; i < count; ++i)
            {
                displays[i].ShowHideName(nametags);
            }
        }
    }
    public virtual bool GetNametagStatus()
    {
        return nametags;
    }
    /// <summary>
    /// Changes only the flag; displays keep their state until the next button press pushes a
    /// toggled value.
    /// </summary>
    public virtual void ToggleNametagStatus()
    {
        nametags = !nametags;
    }
    public virtual void SetNametagStatus(bool status)
    {
        nametags = status;
    }
}
