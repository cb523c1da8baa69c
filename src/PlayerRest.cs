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

	// Seconds the wolf must stand idle before a rest is offered, and the real-time length of the rest.
	public float idleTimeBeforeRest = 20;
	public float restDuration = 5;

	private static int restTo;
	// Set by RestTo; the countdown starts on the next frame, once the dialog has closed itself.
	private static bool countdownPending = false;
	// Set once the rest was offered; cleared when the wolf moves, so a refused rest is offered again only after the next stop.
	private bool offered = false;

	// The local player's wolf offers the rest when it has stood idle long enough, with the camera free and no other window up.
	public virtual void Update () {
		WolfWalker walker = (WolfWalker)GetComponent(typeof(WolfWalker));
		if(walker != WolfWalker.singleton || walker.GetIsDead())
			return;
		if(countdownPending){
			countdownPending = false;
			ActivateCountdownTimer(restDuration);
		}
		if(walker.GetIdleTime() < idleTimeBeforeRest){
			offered = false;
			return;
		}
		if(offered || !finished || Resting || IsPlayerEating || !IsCameraFree || WindowManager.isLocked || WindowManager.otherIsOpen ||
				ActivateRestDialog == null)
			return;
		offered = true;
		if(FindObjectOfType(typeof(TimeOfDayManager)))
			TODIndex = (int)TimeOfDayManager.currentDayTime;
		finished = false;
		ActivateRestDialog();
	}

	public static void TodIndexInit (int todIndex) {
		TODIndex = todIndex;
	}

	public static void RestTo (int todIndex) {
		restTo = todIndex;
		Resting = true;
		countdownPending = true;
	}

	public static void CancelRest () {
		Resting = false;
		countdownPending = false;
		finished = true;
	}

	// The rest is over: the chosen time of day comes and the wolf has its energy back.
	public static void CountdownFinished () {
		TimeOfDayManager tod = (TimeOfDayManager)FindObjectOfType(typeof(TimeOfDayManager));
		if(tod)
			tod.AdvanceTimeOfDay(restTo);
		TODIndex = restTo;
		if(WolfWalker.singleton){
			Physiology phys = (Physiology)WolfWalker.singleton.GetComponent(typeof(Physiology));
			phys.energy = phys.maxEnergy;
		}
		Resting = false;
		finished = true;
	}

	// A threat ends the rest at once, dialog or countdown alike.
	public static void ImmediateCancel () {
		if(!finished && DeactivateDialog != null)
			DeactivateDialog(false);
		CancelRest();
	}
}
