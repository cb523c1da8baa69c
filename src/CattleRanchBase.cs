using UnityEngine;
using System.Collections;

/// <summary>
/// Cattle ranch controller; Main is the live instance.
/// </summary>
[System.Serializable]
public class CattleRanchBase : MonoBehaviour {
	public static CattleRanchBase Main;

	public virtual IEnumerator ReloadPlayerSave () {
		throw new System.NotImplementedException();
	}
}
