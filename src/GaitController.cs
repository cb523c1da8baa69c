using UnityEngine;

/// <summary>
/// Drives the gait animations from movement speed.
/// </summary>
[System.Serializable]
public class GaitController : MonoBehaviour {
	public virtual void ResetInterrupts () {
		throw new System.NotImplementedException();
	}
}
