/*
 * Copies the tracked transform's yaw onto this object every frame, so the landmarks and mate icon
 * parented to it turn with it.
 */
using UnityEngine;

[System.Serializable]
public class CompassRotate : MonoBehaviour {
	public static CompassRotate main;
	
	private Transform trackObject; //transform that we're tracking
	
	public void  Awake (){ main = this; }
	
	
	public void Update ()
	{
		if(!trackObject) return;
		
		float angle = trackObject.eulerAngles.y;
		transform.eulerAngles = new Vector3(transform.eulerAngles.x, angle, transform.eulerAngles.z);
	}
	
	public void  SetTrackByObject (Transform tbo) {
		trackObject = tbo.transform;
	}
}
