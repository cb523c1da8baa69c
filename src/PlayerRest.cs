using UnityEngine;

/// <summary>
/// Offers the player a rest and advances the time of day; WantToSleepDialog shows it.
/// </summary>
[System.Serializable]
public class PlayerRest : MonoBehaviour {
	public delegate void GUIActivateCallback();
	// seconds is the real-time length of the rest.
	public delegate void GUICountdownCallback(float seconds);
	public delegate void GUIDeactivateCallback(bool resetCreatures);

	public static GUIActivateCallback ActivateRestDialog;
	public static GUICountdownCallback ActivateCountdownTimer;
	public static GUIDeactivateCallback DeactivateDialog;

	public static bool finished;
	public static bool Resting;
	public static bool IsPlayerEating;
	public static bool IsCameraFree;
	// 0 Dawn, 1 Day, 2 Dusk, 3 Night
	public static int TODIndex;

	public static void TodIndexInit (int todIndex) {
		throw new System.NotImplementedException();
	}

	public static void RestTo (int todIndex) {
		throw new System.NotImplementedException();
	}

	public static void CancelRest () {
		throw new System.NotImplementedException();
	}

	public static void CountdownFinished () {
		throw new System.NotImplementedException();
	}

	public static void ImmediateCancel () {
		throw new System.NotImplementedException();
	}
}
