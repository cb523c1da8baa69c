using UnityEngine;

[System.Serializable]
public class PreyDetection : MonoBehaviour {
	//Trigger detection here along with bookkeeping for cursor3d and targeting/locking as well as reporting/sending
	//of info to player control state
	private WolfWalker ww; //will get set by awake method the first time one of these things triggers, that's cool i think.
	private Transform lastTracked; 
	private PlayerControlState pc;
	private Transform timeoutTrack;
	
	public virtual void Start() {
		// Needs a WolfWalker on the parent; with none, Start throws.
		ww = (WolfWalker)this.transform.parent.GetComponent(typeof(WolfWalker));
		pc = (PlayerControlState)ww.GetComponent(typeof(PlayerControlState));
	}
	
	public virtual void Update() {
		//try to keep the boxcollider oriented properly
		transform.rotation = ww.transform.rotation; //just keep it the same
	}
	
	public virtual void OnTriggerEnter(Collider coll) {
		if (GlobalState.DoNetworking && ! ww.networkView.isMine) return;
		// The same creature re-entering within the timeout keeps its tracking.
		if (lastTracked == coll.transform && timeoutTrack == lastTracked)
			 CancelInvoke("Timeout");
		if (lastTracked != coll.transform && coll.gameObject.layer == LayerMask.NameToLayer("NPCCreatures") && !pc.HasLock()) { //now only overwrite tracking if there's no lock already present--prey
			// A new creature replaces the tracked one only if it is closer to the parent.
			if (lastTracked)
				if ((coll.transform.position - this.transform.parent.position).magnitude >= (lastTracked.position - this.transform.parent.position).magnitude)
					return;
			Cursor3D.hoverCreature = (Physiology) coll.transform.root.gameObject.GetComponent(typeof(Physiology)); //kill two birds with one stone
		 	Cursor3D.singleton.activeActionZone = ww.GetClosestActionZone(coll.transform.root); //get the closest action zone or make a new one, if necessary
			lastTracked = coll.transform; //note the most recent tracked creature so his distance can be checked against whatever else is coming into the collider, makes boxcollider more tolerant
		}
	}
		
	public virtual void OnTriggerStay(Collider coll) {
		if (GlobalState.DoNetworking && ! ww.networkView.isMine) return;
		//acquire the target if it's the one we have locked on already and it's close=continuous method for tracking up close, in case enter trigger got missed
		if (lastTracked == coll.transform && pc.GetLockTarget() == coll.transform) { //lastTracked always gets set to the lock, no biggie if it already is
			Cursor3D.hoverCreature = (Physiology) coll.transform.root.gameObject.GetComponent(typeof(Physiology)); //kill two birds with one stone
		 	Cursor3D.singleton.activeActionZone = ww.GetClosestActionZone(coll.transform.root); //get the closest action zone or make a new one, if necessary
		}
	}
	
	public virtual void OnTriggerExit(Collider coll) {
		if (GlobalState.DoNetworking && ! ww.networkView.isMine) return;
		if (coll.transform == lastTracked) { //if you leave the trigger remove tracking
			timeoutTrack = coll.transform;
			CancelInvoke("Timeout");
			// Tracking is dropped 2 seconds after exit unless the same creature re-enters or
			// another one takes over.
			Invoke("Timeout",2f); //in case nothing comes into scope after a delay
		}
	}
	
	public virtual void ResetTrack() {
		Cursor3D.hoverCreature = null;
		Cursor3D.singleton.activeActionZone = null; //clear tracking
		lastTracked = null;
		timeoutTrack = null;
	}
	
	public virtual void Timeout() {
		// If another creature is now tracked, the timeout does nothing.
		if (lastTracked == timeoutTrack) ResetTrack();
	}
}
