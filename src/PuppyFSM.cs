using UnityEngine;

/// <summary>
/// State machine of a wolf pup.
/// </summary>
[System.Serializable]
public class PuppyFSM : MonoBehaviour {
	public PuppyBrains brains;

	public virtual bool IsHungry {
		get { throw new System.NotImplementedException(); }
	}

	public virtual void PauseForPickup () {
		throw new System.NotImplementedException();
	}

	public virtual void Pickup (Transform attachPoint, ActionZone zone) {
		throw new System.NotImplementedException();
	}

	public virtual void Drop (Transform attachPoint) {
		throw new System.NotImplementedException();
	}

	public virtual void Death () {
		throw new System.NotImplementedException();
	}

	public virtual void Feed (float amount) {
		throw new System.NotImplementedException();
	}
}
