using UnityEngine;

/// <summary>
/// A den the player can choose, with its territory.
/// </summary>
[System.Serializable]
public class Den : MonoBehaviour
{
	public string chooseDenExplanation;
	public DenTerritory Territory;
}
