using UnityEngine;

/// <summary>
/// Moves and steers the player's wolf, and holds its autopilot lock on a target.
/// </summary>
[System.Serializable]
public class PlayerControlState : MonoBehaviour
{
	public float maxRunSpeed;
	public float defaultRotationScale = 1;
	public float minRotationScale = 0.25f;
	public float maxRotationScale = 2;
	// Degrees a frame that one unit of steering (mouse X plus the turn keys, through Cursor2D) turns the wolf.
	public float steeringDegrees = 5;
	// Degrees per second the wolf turns at most.
	public float turnRate = 360;

	private static bool inputsDisabled = false;
	private float maxSpeed = 0;
	private float turnSpeedFactor = 1;
	private float rotationScale = 1;
	private Transform lockTarget;
	private BoidBase boid;

	public void Start()
	{
		rotationScale = PlayerPrefs.GetFloat("Steering Scale", defaultRotationScale);
		boid = (BoidBase)GetComponent(typeof(BoidBase));
	}

	// Only the local player's wolf reads input: steering while the cursor is locked, else towards the locked target.
	public void Update()
	{
		if (!boid || GlobalState.DoNetworking && !networkView.isMine)
			return;
		float steer = 0;
		if (!inputsDisabled && Screen.lockCursor && Cursor2D.singleton)
			steer = Cursor2D.singleton.mouseMove.x;
		float turn = steer * steeringDegrees * rotationScale * turnSpeedFactor;
		if (steer == 0 && lockTarget)
		{
			Vector3 toTarget = transform.InverseTransformPoint(lockTarget.position);
			turn = Mathf.Atan2(toTarget.x, toTarget.z) * Mathf.Rad2Deg;
		}
		turnSpeedFactor = 1;
		turn = Mathf.Clamp(turn, -turnRate * Time.deltaTime, turnRate * Time.deltaTime);
		boid.Move(inputsDisabled ? 0 : Mathf.Min(maxSpeed, maxRunSpeed), turn);
	}

	public static void DisableInputs()
	{
		inputsDisabled = true;
	}

	public void SetMaxSpeed(float speed)
	{
		maxSpeed = speed;
	}

	public void ModulateTurnSpeed(float factor)
	{
		turnSpeedFactor = factor;
	}

	public bool HasLock()
	{
		return lockTarget != null;
	}

	public void SetLock(Transform target)
	{
		lockTarget = target;
	}

	public Transform GetLockTarget()
	{
		return lockTarget;
	}

	public void ReleaseLock()
	{
		lockTarget = null;
	}

	public float GetDefaultRotationScale()
	{
		return defaultRotationScale;
	}

	public float GetMinRotationScale()
	{
		return minRotationScale;
	}

	public float GetMaxRotationScale()
	{
		return maxRotationScale;
	}

	public void SetRotationScale(float scale)
	{
		rotationScale = Mathf.Clamp(scale, minRotationScale, maxRotationScale);
	}
}
