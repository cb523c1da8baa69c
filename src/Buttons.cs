/*
 * A demo window of buttons and toggles sets a spin speed and a move flag, and Update applies them
 * to this object's rotation and x position.
 */
using UnityEngine;

[System.Serializable]
public class Buttons : MonoBehaviour {
	public float rotationSpeed=0;
	public bool moveMe=false;
	public float x=0;
	public void OnGUI() {
		GUILayout.BeginArea(new Rect(x,0,100,100), "Buttons demo", "window");
		if(GUILayout.Button("RotateBox")) rotationSpeed+=100;
		// using a button in repeat mode
		if(GUILayout.RepeatButton("Tumble Box")) rotationSpeed+=30;
		GUILayout.BeginHorizontal();
		// a checkbox
		moveMe = GUILayout.Toggle(moveMe, "Move");
		// same, but as a toggle button
		moveMe = GUILayout.Toggle(moveMe, "Move", "button");
		GUILayout.EndHorizontal();
		GUILayout.EndArea();
	}
	
	public void Update () {
		transform.Rotate(new Vector3(rotationSpeed*Time.deltaTime, 0,0));
		// The speed loses ten percent each frame, so 100 from RotateBox falls to about 35 after
		// ten frames.
		rotationSpeed *= 0.9f;
		if(moveMe) {
	    	var x = Mathf.PingPong(Time.time, 3);
			var pos = transform.position;
			pos.x = x;
			transform.position = pos;
			
		}
	}
}
