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

	private static bool inputsDisabled = false;
	private float maxSpeed = 0;
	private float turnSpeedFactor = 1;
	private float rotationScale = 1;
	private Transform lockTarget;

	public void Start()
	{
		rotationScale = PlayerPrefs.GetFloat("Steering Scale", defaultRotationScale);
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
