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
	private Transform seekTarget;
	private bool exiting = false;
	// Speed a boid leaves at after ExitScene, and degrees a second it turns at most when it seeks.
	public float exitSpeed = 4;
	public float turnRate = 360;

	public virtual bool TurnInProgress () {
		return turnInProgress;
	}

	// Moves forward at speed (negative backs up) and turns by turn degrees this frame, on the ground unless a jump lifts it.
	// While it leaves the scene its driver's moves are ignored.
	public virtual void Move (float speed, float turn) {
		if(!exiting)
			Steer(speed, turn);
	}

	// Turns toward the point, at most turnRate a second, and moves at speed.
	public virtual void Seek (Vector3 point, float speed) {
		Vector3 to = transform.InverseTransformPoint(point);
		Steer(speed, Mathf.Clamp(Mathf.Atan2(to.x, to.z) * Mathf.Rad2Deg, -turnRate * Time.deltaTime, turnRate * Time.deltaTime));
	}

	// After ExitScene it heads for its seek target; within a turn's radius of it the player's wolf is given back to its
	// driver and any other boid is gone.
	public virtual void Update () {
		if(!exiting)
			return;
		Vector3 to = seekTarget ? seekTarget.position - transform.position : Vector3.zero;
		to.y = 0;
		if(to.magnitude > exitSpeed / (turnRate * Mathf.Deg2Rad)){
			Seek(seekTarget.position, exitSpeed);
			return;
		}
		exiting = false;
		if(tag != "Player")
			Destroy(gameObject);
	}

	void Steer (float speed, float turn) {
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

	// Free to move again, and to animate its movement.
	public virtual void UpRoot () {
		rooted = false;
		movementAnimationSuspended = false;
	}

	public virtual void SetSeekTarget (Transform target) {
		seekTarget = target;
	}

	public virtual void ExitScene () {
		exiting = true;
	}

	// Sent to every peer by the owner; each destroys its own copy of that boid.
	[RPC]
	public virtual void NetworkDestroyBoid (NetworkViewID id) {
		if(id == networkView.viewID)
			Destroy(gameObject);
	}
}
