using UnityEngine;
using System.Collections;

/// <summary>
/// State machine of the player's mate.
/// </summary>
[System.Serializable]
public class MateFSM : WolfFSM {
	public virtual bool CanAskForHelp {
		get { throw new System.NotImplementedException(); }
	}

	public virtual IEnumerator PlayerHowl () {
		throw new System.NotImplementedException();
	}

	public virtual IEnumerator PlayerWag () {
		throw new System.NotImplementedException();
	}

	public virtual void HelpWith (Transform prey) {
		throw new System.NotImplementedException();
	}

	public virtual void SetMate (Transform player) {
		throw new System.NotImplementedException();
	}
}
