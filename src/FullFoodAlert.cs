/*
 * Draws a "You're Full!" box near the top-left; Start disables it, so it only shows once other
 * code enables it.
 */
using UnityEngine;

[System.Serializable]
public class FullFoodAlert : MonoBehaviour {
	
	public GUISkin guiSkin;
	
	public void Start () {
		this.enabled = false;
	}
	
    public void OnGUI () {
		GUI.skin = guiSkin;
		GUILayout.BeginArea(new Rect(170+Screen.width*0.05f, 65+Screen.height*0.1f, 100, 30));
		GUILayout.Box("You're Full!", "plain_box");
		GUILayout.EndArea();
    }
    
}
