using UnityEngine;

/// <summary>
/// Food store of a dead animal.
/// </summary>
[System.Serializable]
public class CarcassBase : MonoBehaviour {
	public float foodPoints = 100;
	// The food of a whole carcass, for its life bar.
	public float maxFoodPoints = 100;

	private bool eatenFrom = false;

	// The food stops at exactly 0; the first bite counts the carcass as one the player fed on.
	public virtual void Eat (float amount) {
		foodPoints = Mathf.Max(0, foodPoints - amount);
		if(!eatenFrom){
			eatenFrom = true;
			GlobalStated.PlayerStats.carcassesFed++;
		}
	}
}
