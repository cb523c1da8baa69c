/*
 * Draws each entry of the inherited displayList as a "+points" box at the on-screen position of
 * that entry's world origin. Nothing is drawn while another window is open or windows are locked.
 */
using UnityEngine;

[System.Serializable]
public class Ep2Experience : Ep2XPBase {
	public GUISkin guiSkin;
   
   
	public void OnGUI() {
		if (WindowManager.otherIsOpen || WindowManager.isLocked) return;
		if (displayList.Count>0) {
			if (guiSkin!=null) GUI.skin = guiSkin;
			for (int i = 0; i < displayList.Count; i++) {
				PointsDisplay pd = (PointsDisplay)displayList[i];

				Vector2 screenPos = Camera.main.WorldToScreenPoint(pd.pointsOrigin);

				pd.displayRect.x = screenPos.x;
				// WorldToScreenPoint measures y from the bottom of the screen, but GUI rectangles
				// measure it from the top, so y is flipped.
				pd.displayRect.y = Screen.height - screenPos.y;
				pd.displayRect.width = 50;
				pd.displayRect.height = 40;
				
				GUI.Box (pd.displayRect, "+"+pd.pointsValue, "xp_box");
				
				displayList[i] = pd;
			}
			
		}
	}
}
