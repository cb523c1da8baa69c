using UnityEngine;

/// <summary>
/// State machine of the grizzly.
/// </summary>
[System.Serializable]
public class GrizzlyFSM : CreatureFSM {
	public virtual void SetEscapeSpeed (float speed) {
		throw new System.NotImplementedException();
	}
}
