using UnityEngine;

/// <summary>
/// Episode 2 control of the stranger wolf triggers.
/// </summary>
[System.Serializable]
public class StrangerWolfController : MonoBehaviour {
	public static void TriggerExit (GameObject trigger) {
		throw new System.NotImplementedException();
	}
}
