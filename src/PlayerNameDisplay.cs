/*
 * Draws a wolf's name at the screen position of its "POV" child, using the map camera while it is
 * active and the main camera otherwise. Whether the name shows is just the component's enabled
 * state, set through ShowHideName. Start follows the global nametag setting unless
 * ForceDisplayStatusAtStart has already fixed a status. Death hides the name.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;


[System.Serializable]
public class PlayerNameDisplay : UnityEngine.MonoBehaviour
{
    public UnityEngine.GUISkin guiSkin;
    private int windowWidth = 125;
    private int windowHeight = 35;
    private WorldMap map;
    private UnityEngine.Transform pov;
    [UnityEngine.HideInInspector]
    public string wolfName;
    private bool startDisplayStatusForced;
    private bool startDisplayStatus;
    public bool doGUIStuff;
    private UnityEngine.Vector3 pos;
	
	public virtual void Start ()
	{
		// Requires a child named "POV".
		pov = (UnityEngine.Transform)this.transform.Find("POV").GetComponent(typeof(UnityEngine.Transform));
		map = (WorldMap)UnityEngine.Object.FindObjectOfType(typeof(WorldMap));
		if ((!this.startDisplayStatusForced)) {
			this.ShowHideName(((TogglePlayerName)UnityEngine.Object.FindObjectOfType(typeof(TogglePlayerName))).GetNametagStatus());
		} else {
			this.ShowHideName(this.startDisplayStatus);
		}
	}
	
	public virtual void ShowHideName (bool show)
	{
		this.enabled = show;
	}
	
	public virtual void Death ()
	{
		this.ShowHideName(false);
	}
	
	public virtual void ForceDisplayStatusAtStart (bool status)
	{
		// Setting the forced flag makes Start keep this status instead of reading
		// TogglePlayerName. To take effect it must be called before Start.
		startDisplayStatusForced = true;
		startDisplayStatus = status;
		this.ShowHideName(status);
	}
	
	public virtual void SetDisplayName (string nm)
	{
		this.wolfName = nm;
	}
	
	public virtual string GetDisplayName ()
	{
		return this.wolfName;
	}
	
	public virtual void OnGUI ()
	{
		if (map.mapCam.active) {
			this.pos = map.mapCam.camera.WorldToScreenPoint(pov.position);
			// In map view the label is raised 30 pixels.
			this.pos.y = (this.pos.y + 30);
		} else {
			this.pos = UnityEngine.Camera.main.WorldToScreenPoint(pov.position);
		}
		// A depth of zero or less means the point is behind the camera, so nothing is drawn.
		if ((this.pos.z <= 0)) {
			return;
		}
		UnityEngine.GUI.skin = this.guiSkin;
		// Screen points count y from the bottom and GUI areas count it from the top. With a height
		// of 720 and pos.y 500, the area's top is at 220.
		UnityEngine.GUILayout.BeginArea(new UnityEngine.Rect(this.pos.x, UnityEngine.Screen.height - this.pos.y, this.windowWidth, this.windowHeight));
		UnityEngine.GUILayout.BeginVertical(new UnityEngine.GUILayoutOption[0]);
		UnityEngine.GUILayout.BeginHorizontal(new UnityEngine.GUILayoutOption[0]);
		UnityEngine.GUILayout.Label(this.wolfName, "player_name", new UnityEngine.GUILayoutOption[0]);
		UnityEngine.GUILayout.FlexibleSpace();
		UnityEngine.GUILayout.EndHorizontal();
		UnityEngine.GUILayout.FlexibleSpace();
		UnityEngine.GUILayout.EndVertical();
		UnityEngine.GUILayout.EndArea();
	}
	
	public virtual void Main ()
	{
	}
}
