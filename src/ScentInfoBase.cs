using UnityEngine;

/// <summary>
/// One scent segment.
/// </summary>
[System.Serializable]
public class ScentInfoBase : MonoBehaviour {
	public float timeLaid;
	// What the scent box shows for this scent, e.g. "Female Elk".
	public string description;

	public virtual string GetDescriptionString () {
		return description;
	}
}
