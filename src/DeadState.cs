using UnityEngine;

/// <summary>
/// Death state of a networked entity; distance culling leaves dying entities alone.
/// </summary>
[System.Serializable]
public class DeadState : MonoBehaviour {
	public virtual bool IsDying () {
		throw new System.NotImplementedException();
	}
}
