/*
 * Draws a window near the bottom-right corner that lists every other MonoBehaviour on this
 * GameObject as a toggle button labelled with its type name, so each demo script can be switched
 * on or off.
 */
using UnityEngine;

[System.Serializable]
public class Selector : MonoBehaviour {
	public Texture Hmm;
	public string title = "";
	public string instructions = "";
	public void OnGUI() {
		GUILayout.BeginArea(new Rect(Screen.width-210, Screen.height-240, 200, 230), title, GUI.skin.window);
		// Iterate through all the things
		Component[] behaviours = GetComponents(typeof(MonoBehaviour));
		for(var i = 0; i < behaviours.Length; i++) {
			// and make toggles
			MonoBehaviour behaviour = (MonoBehaviour)behaviours[i];
			if(behaviour != this) behaviour.enabled=GUILayout.Toggle(behaviour.enabled, behaviour.GetType().ToString(), "button");
			
		}
		GUILayout.Label(instructions);
		GUILayout.EndArea();
	}
}
