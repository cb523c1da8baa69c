using UnityEngine;

/// <summary>
/// A ranch calf runs from the wolf (CreatureFSM flees its enemy).
/// </summary>
[System.Serializable]
public class CalfController : MonoBehaviour {
	public virtual void Update () {
		CreatureFSM fsm = (CreatureFSM)GetComponent(typeof(CreatureFSM));
		if (!fsm.enemy && WolfWalker.singleton) fsm.enemy = WolfWalker.singleton.transform;
	}
}
