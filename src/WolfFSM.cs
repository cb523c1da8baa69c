using UnityEngine;

/// <summary>
/// Wolf behaviour state machine, on the player and on the mate.
/// </summary>
[System.Serializable]
public class WolfFSM : MonoBehaviour {
	public bool isHowling;
	public bool isWagging;
	public bool isPeeing;
	// Pack food reserve, 0..1.
	public float ExtraFood;
	public bool FrozenSocialEncounter;
	public Transform Mate;

	private bool playerControlled = false;

	public virtual void SetPlayerControlled () {
		playerControlled = true;
	}
}
