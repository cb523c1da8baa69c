/*
 * Shows a timed message box. Awake registers it as PuppyBrains' info notifier, and the component
 * is enabled only while a message is up.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;

[System.Serializable]
public class PopupInfo : UnityEngine.MonoBehaviour
{
    public UnityEngine.GUISkin skin;
    private string message;
    private UnityEngine.Rect displayRect;
	
	public virtual void Awake ()
	{
		PuppyBrains.InfoNotifier = new PuppyBrains.VoidDelegateStringFloat(this.Notify);
		this.enabled = false;
	}
	
	public virtual void Notify (string msg, float duration)
	{
		// An empty message hides the box at once.
		if ((msg == string.Empty)) {
			Cancel();
		} else {
			message = msg;
			// Cancelling the pending timer gives each new message its full duration. A 5-second
			// message replaced at 3 seconds by a 4-second one stays until 7 seconds.
			this.CancelInvoke("Cancel");
			this.Invoke("Cancel", duration);
			this.enabled = true;
			// A 300x50 box centred horizontally, 300 pixels above the screen bottom.
			this.displayRect = new UnityEngine.Rect((UnityEngine.Screen.width / 2) - 150, UnityEngine.Screen.height - 300, 300, 50);
		}
	}
	
	public virtual void Cancel ()
	{
		this.enabled = false;
	}
	
	public virtual void OnGUI ()
	{
        // The box is hidden under other windows, but its timer keeps running.
        if (WindowManager.isLocked || WindowManager.otherIsOpen) return;
		if (((UnityEngine.Object)this.skin)) {
			UnityEngine.GUI.skin = this.skin;
		}
		UnityEngine.GUI.Box(this.displayRect, this.message);
	}
	
	public virtual void Main ()
	{
	}
}
