/*
 * Shows two sets of RGB sliders for the renderer's material color. One set uses fixed-position GUI
 * calls inside a group and the other uses GUILayout, so moving either set changes the color that
 * both show.
 */
using UnityEngine;

[System.Serializable]
public class Sliders : MonoBehaviour {
	public void OnGUI () {
		// set up our container
		GUI.BeginGroup (new Rect (10,110, 200, 100));
		GUI.Label(new Rect(0, 0, 100, 20), "Material Color");
		GUI.Label(new Rect(0, 20, 100, 20), "R");
		// Color is a struct, so each channel is edited on a copy and written back to the material;
		// reading the material again before each slider picks up the channel just written.
		Color color = this.renderer.material.color;
		// Group coordinates are relative to the group's origin, so this slider sits at screen
		// position 30,130.
		color.r = GUI.HorizontalSlider (new Rect (20, 20, 80, 20), color.r, 0, 1);
		this.renderer.material.color = color;
		GUI.Label(new Rect(0, 40, 100, 20), "G");
		color = this.renderer.material.color;
		color.g = GUI.HorizontalSlider (new Rect (20, 40, 80, 20), color.g, 0, 1);
		this.renderer.material.color = color;
		GUI.Label(new Rect(0, 60, 100, 20), "B");
		color = this.renderer.material.color;
		color.b = GUI.HorizontalSlider (new Rect (20, 60, 80, 20), color.b, 0, 1);
		this.renderer.material.color = color;
		GUI.EndGroup ();
		
		GUILayout.BeginArea(new Rect(130, 110, 100, 100));
		GUILayout.Label("Material Color");
		GUILayout.BeginHorizontal();
		GUILayout.Label("R", GUILayout.Width(20));
		color = this.renderer.material.color;
		color.r = GUILayout.HorizontalSlider(color.r, 0, 1);
		this.renderer.material.color = color;
		GUILayout.EndHorizontal();
		GUILayout.BeginHorizontal();
		GUILayout.Label("G", GUILayout.Width(20));
		color = this.renderer.material.color;
		color.g = GUILayout.HorizontalSlider(color.g, 0, 1);
		this.renderer.material.color = color;
		GUILayout.EndHorizontal();
		GUILayout.BeginHorizontal();
		GUILayout.Label("B", GUILayout.Width(20));
		color = this.renderer.material.color;
		color.b = GUILayout.HorizontalSlider(color.b, 0, 1);
		this.renderer.material.color = color;
		GUILayout.EndHorizontal();
		GUILayout.EndArea();
	}
}
