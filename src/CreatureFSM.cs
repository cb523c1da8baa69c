using UnityEngine;

/// <summary>
/// State machine on the root of every creature a wolf can bite.
/// </summary>
[System.Serializable]
public class CreatureFSM : MonoBehaviour {
	public float biteEnergyDrainMultiplier = 1.0f;

	public virtual void OnBitten (Transform biter) {
		throw new System.NotImplementedException();
	}
}
