using UnityEngine;

[System.Serializable]
public class Boid : BoidBase {
	// Degrees per second the boid turns at most when it steers.
	public float turnRate = 180;
	public string idleAnimation = "Idle";

	private bool suspended = false;

	public virtual void Suspend () {
		suspended = true;
		SendMessage("OnSuspend", null, SendMessageOptions.DontRequireReceiver);
	}

	public virtual void Resume () {
		suspended = false;
		SendMessage("OnResume", null, SendMessageOptions.DontRequireReceiver);
	}

	public virtual void DoIdle () {
		Move(0, 0);
		SendMessage("ChangeAnimation", idleAnimation, SendMessageOptions.DontRequireReceiver);
	}

	// Turns towards heading and moves at speed, unless suspended.
	public virtual void Steer (Vector3 heading, float speed) {
		if(suspended)
			return;
		Vector3 local = transform.InverseTransformDirection(heading);
		float turn = local.x == 0 && local.z == 0 ? 0 : Mathf.Atan2(local.x, local.z) * Mathf.Rad2Deg;
		Move(speed, Mathf.Clamp(turn, -turnRate * Time.deltaTime, turnRate * Time.deltaTime));
	}
}
