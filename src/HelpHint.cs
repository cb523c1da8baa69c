/*
 * Draws a box near the top-left that tells the player to press "?" for control help; Awake
 * disables it until other code enables it.
 */
using UnityEngine;

[System.Serializable]
public class HelpHint : MonoBehaviour {
	
	public GUISkin guiSkin;
	
	public void Awake () {
		this.enabled = false;
	}
	
    public void OnGUI () {
		GUI.skin = guiSkin;
		GUILayout.BeginArea(new Rect(Screen.width*0.05f, 5, 165, 45));
		GUILayout.Box("Press \"?\"\nfor control help", "plain_box");
		GUILayout.EndArea();
    }
    
}
