using UnityEngine;

/// <summary>
/// Death state of a networked entity; distance culling leaves dying entities alone.
/// </summary>
[System.Serializable]
public class DeadState : MonoBehaviour {
	private bool dying = false;

	// Broadcast by the creature's physiology when its health runs out.
	public virtual void Death () {
		dying = true;
	}

	public virtual bool IsDying () {
		return dying;
	}
}
