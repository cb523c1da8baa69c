using UnityEngine;

/// <summary>
/// Base of the wolf controllers; holds the local player's pelt choice.
/// </summary>
[System.Serializable]
public class WolfController : MonoBehaviour {
	public static Color peltColor;
	public static int peltIndex;

	public virtual void Main () {
	}
}
