using UnityEngine;

/// <summary>
/// Food store of a dead animal.
/// </summary>
[System.Serializable]
public class CarcassBase : MonoBehaviour {
	public float foodPoints;

	public virtual void Eat (float amount) {
		throw new System.NotImplementedException();
	}
}
