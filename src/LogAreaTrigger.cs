using UnityEngine;

[System.Serializable]
public class LogAreaTrigger : MonoBehaviour {
	//public variables
	public GameObject[] groups;
	
	public virtual void Start() { //to start out set the renderer to false
		if (groups.Length > 0) {
			foreach(GameObject cube in groups)
				if (cube.GetComponent(typeof(Renderer)))
					((Renderer)cube.GetComponent(typeof(Renderer))).enabled = false;
		}		
		else {
			if (this.GetComponent(typeof(Renderer)))
				((Renderer)this.GetComponent(typeof(Renderer))).enabled = false;
		}
	}
	
	public virtual void OnTriggerEnter(Collider coll) {
		// Only the local player counts; remote player copies entering do nothing.
		if (NetworkController.IsLocalPlayer(coll.transform)) { //display visible mesh/logs,  don't use tag check, just want local client in triggers, cause imposters could be anywhere
			if (groups.Length > 0) {
				foreach (GameObject cube in groups)
					if (cube.GetComponent(typeof(Renderer)))
						((Renderer)cube.GetComponent(typeof(Renderer))).enabled = true;
			}
			else {
				if (this.GetComponent(typeof(Renderer)))
					((Renderer)this.GetComponent(typeof(Renderer))).enabled = true;
			}
		}
	}
	
	public virtual void OnTriggerExit(Collider coll) {
		if (NetworkController.IsLocalPlayer(coll.transform)) { //hide visible mesh/logs, , don't use tag check, just want local client in triggers, cause imposters could be anywhere
			if (groups.Length > 0) {
				foreach (GameObject cube in groups)
					if (cube.GetComponent(typeof(Renderer)))
						((Renderer)cube.GetComponent(typeof(Renderer))).enabled = false;
			}
			else {
				if (this.GetComponent(typeof(Renderer)))
					((Renderer)this.GetComponent(typeof(Renderer))).enabled = false;
			}
		}
	}
}
