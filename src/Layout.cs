using UnityEngine;

[System.Serializable]
public class Layout : MonoBehaviour {
	public void OnGUI() {
		// Making a place to put stuff with padding
		int padding = 10;
		// The area is fixed in pixels, so content taller than 320 is cut off.
		GUILayout.BeginArea(new Rect(padding, padding, 180, 320));
		GUILayout.Button("Button 1");
		GUILayout.Button("Button 2");
		// Making it square
		GUILayout.Button("I'm So Square", GUILayout.Width(100), GUILayout.Height(100));
		// Make a vertical container
		GUILayout.BeginVertical("box");
		GUILayout.Button("Button 1");
		GUILayout.Button("Button 2");
		GUILayout.EndVertical();
		GUILayout.BeginHorizontal();
		GUILayout.Label("Go here");
		GUILayout.Button("and click me");
		GUILayout.EndHorizontal();
		// inside a hoz layout, an entire vertical column
		GUILayout.BeginHorizontal(GUI.skin.box);
		GUILayout.Label("Choose one");
		GUILayout.BeginVertical();
		GUILayout.Button("And click me");
		GUILayout.Button("...or me...");
		GUILayout.Button("or maybe me");
		GUILayout.EndVertical();
		GUILayout.EndHorizontal();
		// The closing bit;
		GUILayout.EndArea();
	}
}
