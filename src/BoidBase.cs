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
	private bool boidDisabled = false;
	private bool rooted = false;

	public virtual bool TurnInProgress () {
		return turnInProgress;
	}

	// Moves forward at speed (negative backs up) and turns by turn degrees this frame, on the ground unless a jump lifts it.
	public virtual void Move (float speed, float turn) {
		if(boidDisabled || rooted){
			turnInProgress = false;
			return;
		}
		turnInProgress = speed == 0 && turn != 0;
		transform.rotation = transform.rotation * Quaternion.Euler(0, turn, 0);
		transform.position = transform.position + transform.forward * speed * Time.deltaTime;
		if(rigidbody)
			rigidbody.velocity = transform.forward * speed;
		if(constrainToGround && TerrainUtility.ActiveTerrain)
			transform.position = TerrainUtility.GroundPoint(transform.position);
		GaitController gaits = (GaitController)GetComponent(typeof(GaitController));
		if(gaits && !movementAnimationSuspended)
			gaits.SetGait(speed, turn);
	}

	public virtual void SuspendMovementAnimation (bool suspend) {
		movementAnimationSuspended = suspend;
	}

	public virtual void SetBoidDisabled (bool disabled) {
		boidDisabled = disabled;
	}

	// Pins the boid where it stands; called again after it was placed, it stays where it now is.
	public virtual void GrowRoots () {
		rooted = true;
	}

	public virtual void UpRoot () {
		rooted = false;
	}

	public virtual void SetSeekTarget (Transform target) {
		throw new System.NotImplementedException();
	}

	public virtual void ExitScene () {
		throw new System.NotImplementedException();
	}

	// Sent to every peer by the owner; each destroys its own copy of that boid.
	[RPC]
	public virtual void NetworkDestroyBoid (NetworkViewID id) {
		if(id == networkView.viewID)
			Destroy(gameObject);
	}
}
