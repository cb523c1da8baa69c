using UnityEngine;

[System.Serializable]
public class Boid : BoidBase {
	public virtual void Suspend () {
		throw new System.NotImplementedException();
	}

	public virtual void Resume () {
		throw new System.NotImplementedException();
	}

	public virtual void DoIdle () {
		throw new System.NotImplementedException();
	}
}
