using UnityEngine;

/// <summary>
/// One scent segment.
/// </summary>
[System.Serializable]
public class ScentInfoBase : MonoBehaviour {
	public float timeLaid;

	public virtual string GetDescriptionString () {
		throw new System.NotImplementedException();
	}
}
