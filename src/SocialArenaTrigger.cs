using UnityEngine;

[System.Serializable]
public class SocialArenaTrigger : MonoBehaviour {
	public virtual void OnTriggerEnter(Collider coll) {
		// An inactive trigger ignores entries.
		if (gameObject.active) //don't complete a hunt you didn't start, bug fix
			if (coll.tag=="Player") {
				SendMessageUpwards("RegisterCollider", gameObject, SendMessageOptions.DontRequireReceiver); //send this up the chain in case the script that's testing it is on another game object
				SendMessageUpwards("StartSocialEncounter", SendMessageOptions.DontRequireReceiver); //send this up the chain in case the script that's testing it is on another game object
			}
	}
}
