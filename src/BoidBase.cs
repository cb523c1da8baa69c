using UnityEngine;

/// <summary>
/// Steering and locomotion of a creature.
/// </summary>
[System.Serializable]
public class BoidBase : MonoBehaviour {
	// The pup being carried, null when none.
	public Transform Pup;
	public bool Swimming;
	public bool constrainToGround = true;

	private bool turnInProgress = false;
	private bool movementAnimationSuspended = false;

	public virtual bool TurnInProgress () {
		return turnInProgress;
	}

	public virtual void SuspendMovementAnimation (bool suspend) {
		movementAnimationSuspended = suspend;
	}

	public virtual void SetBoidDisabled (bool disabled) {
		throw new System.NotImplementedException();
	}

	public virtual void GrowRoots () {
		throw new System.NotImplementedException();
	}

	public virtual void UpRoot () {
		throw new System.NotImplementedException();
	}

	public virtual void SetSeekTarget (Transform target) {
		throw new System.NotImplementedException();
	}

	public virtual void ExitScene () {
		throw new System.NotImplementedException();
	}

	[RPC]
	public virtual void NetworkDestroyBoid (NetworkViewID id) {
		throw new System.NotImplementedException();
	}
}
