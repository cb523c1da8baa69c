/*
 * Each GUI pass draws a boxed name field and description area and writes any edits back into the
 * two public fields.
 */
using System;
using UnityEngine;

[Serializable]
public class TextFields : MonoBehaviour
{
	public string playerName;

	public string playerDesc;

	public TextFields()
	{
		playerName = "Gandalf";
		playerDesc = "Long grey beard with steely eyes staring out under a silly hat";
	}

	public virtual void OnGUI()
	{
		GUI.Box(new Rect(0f, 0f, 120f, 140f), "Player info");
		// The 25 caps the name's length; assigning the result keeps typed text.
		playerName = GUI.TextField(new Rect(10f, 20f, 100f, 20f), playerName, 25);
		playerDesc = GUI.TextArea(new Rect(10f, 50f, 100f, 80f), playerDesc);
	}

	public virtual void Main()
	{
	}
}
