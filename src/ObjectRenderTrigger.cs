using UnityEngine;
using System.Collections;

[System.Serializable]
public class ObjectRenderTrigger : MonoBehaviour {
	
	private Component[] renderers;

	public virtual void Start() {
		//take all renderers here yo and disable them (this is slicker than a resource path you can put whatever in this game object now
		renderers = gameObject.GetComponentsInChildren(typeof(Renderer));
		foreach (Renderer rend in renderers) {
			rend.enabled = false;
		}
	}
	
	public virtual void OnTriggerEnter(Collider coll) {
		if (NetworkController.IsLocalPlayer(coll.transform)) {
			foreach (Renderer rend in renderers) {
				rend.enabled = true;
			}
		}
	}
	
	public virtual void OnTriggerExit(Collider coll) {
		if (NetworkController.IsLocalPlayer(coll.transform)) {
			foreach (Renderer rend in renderers) {
				rend.enabled = false;
			}
		}
	}
	
}
