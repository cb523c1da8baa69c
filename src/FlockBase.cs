using UnityEngine;
using System.Collections;

/// <summary>
/// A flock of creature boids, spawned by a CreatureTrigger.
/// </summary>
[System.Serializable]
public class FlockBase : MonoBehaviour {
	public virtual void SetPupKiller (bool pupKiller) {
		throw new System.NotImplementedException();
	}

	public virtual void SetFlockEnemy (Transform enemy) {
		throw new System.NotImplementedException();
	}

	public virtual void SetMemberCount (int count) {
		throw new System.NotImplementedException();
	}

	public virtual void SpawnFlock () {
		throw new System.NotImplementedException();
	}

	// The member Boids.
	public virtual ArrayList GetMembers () {
		throw new System.NotImplementedException();
	}

	public virtual void DestroyMembers () {
		throw new System.NotImplementedException();
	}
}
