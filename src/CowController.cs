using UnityEngine;

/// <summary>
/// A ranch cow grazes, and goes for the wolf once it comes near a calf (CreatureFSM chases and attacks its enemy).
/// </summary>
[System.Serializable]
public class CowController : MonoBehaviour {
	public float guardDistance = 15;

	public virtual void Update () {
		CreatureFSM fsm = (CreatureFSM)GetComponent(typeof(CreatureFSM));
		if (fsm.enemy || !WolfWalker.singleton) return;
		foreach (CalfController calf in FindObjectsOfType(typeof(CalfController)))
			if ((calf.transform.position - WolfWalker.singleton.transform.position).magnitude < guardDistance)
				fsm.enemy = WolfWalker.singleton.transform;
	}
}
