/*
 * Shows immediate-mode tooltips: controls given tooltip text set GUI.tooltip while hovered, and
 * the final label prints it.
 */
using System;
using UnityEngine;

[Serializable]
public class Tooltips : MonoBehaviour
{
	public virtual void OnGUI()
	{
		GUI.Button(new Rect(10f, 10f, 100f, 20f), new GUIContent("Click me", "This is the tooltip"));
		GUI.Box(new Rect(5f, 35f, 110f, 75f), new GUIContent("Box", "this box has a tooltip"));
		GUI.Button(new Rect(10f, 55f, 100f, 20f), "No tooltip here");
		// This button sits inside the box and is drawn later, so its tooltip wins.
		GUI.Button(new Rect(10f, 80f, 100f, 20f), new GUIContent("I have a tooltip", "The button overrides the box"));
		GUI.Label(new Rect(10f, 110f, 100f, 40f), GUI.tooltip);
	}

	public virtual void Main()
	{
	}
}
