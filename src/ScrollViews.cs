/*
 * Three scroll view demos: a fixed-rect view over a larger canvas, a layout view of text that can
 * grow, and a horizontal strip of buttons whose count is changed by the buttons below it. Each
 * scroll position is kept in a field and passed back on every OnGUI call, because the view keeps
 * its offset only through that round trip.
 */
using UnityEngine;

[System.Serializable]
public class ScrollViews : MonoBehaviour {
	public Vector2 scrollPosition = Vector2.zero;
	public Vector2 scrollPosition2 = Vector2.zero;
	public Vector2 scrollPosition3 = Vector2.zero;
	public int buttonCount = 2;
	public string longString = "This is a long-ish string";
	public Texture2D testTexture;
	
	public void OnGUI () {
		// The 100x100 viewport shows a 250x200 content rect, so both scrollbars appear and you
		// reach the four corner buttons by scrolling.
		scrollPosition = GUI.BeginScrollView (new Rect (40,40, 100, 100), scrollPosition, new Rect (0, 0, 250, 200));
		{
			GUI.Box(new Rect(0, 0, 250, 200), "");
			GUI.Button(new Rect(10, 10, 100, 20), "Top-left");
			GUI.Button(new Rect(140, 10, 100, 20), "Top-right");
			GUI.Button(new Rect(10, 170, 100, 20), "Bottom-left");
			GUI.Button(new Rect(140, 170, 100, 20), "Bottom-right");
		}
		GUI.EndScrollView();
		
		// Quick scroll views in a layout area
		GUILayout.BeginArea(new Rect(120, 300, 100, 100));
		scrollPosition2 = GUILayout.BeginScrollView(scrollPosition2);
		GUILayout.Label(longString);
		if(GUILayout.Button("Clear")) longString="";
		GUILayout.EndScrollView();
		if (GUILayout.Button("Add More Text")) longString += "\nHere is another line";
		GUILayout.EndArea();
		
		// Horizontal scroll example
		GUILayout.BeginArea(new Rect(230, 300, 200, 100), "", "box");
		scrollPosition3 = GUILayout.BeginScrollView(scrollPosition3);
		GUILayout.BeginHorizontal();
		// If buttonCount drops to zero or below, the loop draws no buttons.
		for(var i = 0; i < buttonCount; i++) {
			GUILayout.Button(new GUIContent("button " + i, testTexture));
		}
         GUILayout.EndHorizontal();
		GUILayout.EndScrollView();
		// Add and remove buttons
		GUILayout.BeginHorizontal();
		if(GUILayout.Button("[-]")) buttonCount--;
		if(GUILayout.Button("[+]")) buttonCount++;
		GUILayout.EndHorizontal();
		GUILayout.EndArea();
	}
}
