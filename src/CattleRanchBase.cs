using UnityEngine;
using System.Collections;

/// <summary>
/// Cattle ranch controller; Main is the live instance.
/// </summary>
[System.Serializable]
public class CattleRanchBase : MonoBehaviour {
	public static CattleRanchBase Main;

	public virtual void Awake () {
		Main = this;
	}

	// Back to Slough Creek: the map loads the save made at the ranch's gate, and the exit dialog goes.
	public virtual IEnumerator ReloadPlayerSave () {
		Loader.LoadLevel(LoadSaveGame.loadTarget, CattleRanchMission.Main.PlayerSave);
		Destroy(GameObject.Find("Cattle Ranch Exit"));
		yield break;
	}
}
