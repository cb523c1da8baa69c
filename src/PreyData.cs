/*
 * Shows a name and a health bar for the action zone under the 3D cursor. Zones on a "SocialWolf"
 * parent show the pack name and sex, with no arrow. Other zones show their name, bar and a target
 * arrow, but only while no social interaction is active. In every other case the panel and arrow
 * are hidden. Start sets the static singleton.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;

[System.Serializable]
public class PreyData : UnityEngine.MonoBehaviour
{
    public UnityEngine.GUIText nameText;
    public UnityEngine.GUITexture lifeMeter;
    private float LMXMin;
    private float LMXMax;
    public UnityEngine.GameObject currentTargetArrow;
    public float animationTime = 0.5f;
    private GUIObject gui;
    public static PreyData singleton;
	
	public virtual void Start ()
	{
		singleton = this;
		gui = (GUIObject)this.GetComponent(typeof(GUIObject));
		if (this.lifeMeter) {
			// The inset's edges set the empty and full positions of the bar.
			LMXMin = this.lifeMeter.pixelInset.xMin;
			LMXMax = this.lifeMeter.pixelInset.xMax;
		}
	}
	
	public virtual void Update ()
	{
		ActionZone z = Cursor3D.singleton.activeActionZone;
		if ((z && z.transform.parent) && (z.transform.parent.tag == "SocialWolf")) {
			this.currentTargetArrow.active = false;
			Physiology remoteMate = (Physiology)z.transform.parent.GetComponent(typeof(Physiology));
			if (!remoteMate) {
				return;
			}
			string label = string.Empty;
			if ((remoteMate.CreatureType == CreatureType.Wolf)) {
				// Only wolves get a label; other creatures show an empty name but still show the
				// bar.
				label = RuntimeServices.op_Addition(RuntimeServices.op_Addition(remoteMate.packName, " "), remoteMate.sex.ToString());
			}
			this.SetLifeBar(label, remoteMate.getHealthFraction());
			this.gui.visible = true;
		} else if ((z && !MissionFSM.main.GetSocialActive())) {
			string label = z.zoneName;
			// Renames the zone to the pup's proper name. The label was read just before, so the
			// new name appears from the next frame.
			if ((z.zoneName == "Wolf Pup")) {
				z.zoneName = ((Physiology)z.transform.parent.GetComponent(typeof(Physiology))).ProperName;
			}
			this.SetLifeBar(label, z.getLifebarValue());
			this.gui.visible = true;
			this.currentTargetArrow.active = true;
			// The arrow is placed in viewport coordinates, from 0 to 1, and its z is then forced
			// to -10.
			this.currentTargetArrow.transform.position = UnityEngine.Camera.main.WorldToViewportPoint(z.getUIHotpoint());
			UnityEngine.Vector3 arrowPosition = this.currentTargetArrow.transform.position;arrowPosition.z = -10; this.currentTargetArrow.transform.position = arrowPosition;
		} else {
			this.gui.visible = false;
			this.currentTargetArrow.active = false;
		}
	}
	
	public virtual void SetLifeBar (string myName, float myAmount)
	{
		this.nameText.text = myName;
		float targetX = UnityEngine.Mathf.Lerp(this.LMXMin, this.LMXMax, myAmount);
		// Eases a fifth of the way per frame. With edges 0 and 100 and an amount of 0.5, the
		// target is 50, so an edge at 100 moves to 90.
		float goTo = UnityEngine.Mathf.Clamp(UnityEngine.Mathf.Lerp(this.lifeMeter.pixelInset.xMax, targetX, 0.2f), this.LMXMin, this.LMXMax); UnityEngine.Rect inset = this.lifeMeter.pixelInset; inset.xMax = goTo; this.lifeMeter.pixelInset = inset;
	}
	
	public virtual void Main ()
	{
	}
}
