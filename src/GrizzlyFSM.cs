using UnityEngine;

/// <summary>
/// State machine of the grizzly: it asks the wolf it chases how fast that one runs, and runs a little slower.
/// </summary>
[System.Serializable]
public class GrizzlyFSM : CreatureFSM {
	public float escapeSpeedFactor = 0.9f;

	private float escapeSpeed = 0;

	public virtual void SetEscapeSpeed (float speed) {
		escapeSpeed = speed;
	}

	protected override float ChaseSpeed () {
		enemy.SendMessage("GrizzlyAsksForSpeed", this, SendMessageOptions.DontRequireReceiver);
		return escapeSpeed > 0 ? Mathf.Min(runSpeed, escapeSpeed * escapeSpeedFactor) : runSpeed;
	}
}
