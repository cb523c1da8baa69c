using System.Collections;
using UnityEngine;

[System.Serializable]
public class FinalJourneyMission : PlayerApproachMission
{
	public delegate void MarkerFunction(object marker);
	public delegate void MissionIconFunction(GameObject mission);
	public delegate GameObject LandmarkFunction(GameObject mission);

	public static FinalJourneyMission Main = new FinalJourneyMission();
	public static VoidFunction StrangerWarningDialog;
	public static BoolFunction SetFastWater;
	public static MarkerFunction HideLandmark;
	public static MarkerFunction ShowLandmark;
	public static MarkerFunction DestroyLandmark;
	public static MissionIconFunction HideActiveMissionIcon;
	public static LandmarkFunction LandmarkForMission;
	public static VoidFunction DropPup;

	// Takes both a void and an IEnumerator handler of (string dialogText, Ep2Mission mission).
	public System.Delegate MissionTriumphFunction;
	public string TriumphDialogText;
	public bool JourneyComplete = false;

	// The stranger territories warned of on this journey.
	private ArrayList warnedZones = new ArrayList();

	public override string ToString()
	{
		return "Final Journey";
	}

	// From the map: the pack gathers as on the howl, and the journey starts.
	public static void StartJourney()
	{
		PuppyManager.PackAffinity = 1.0f;
		Main.InitGUIFinished(true);
	}

	// The journey waits for the howl armed by its dialog, or the map's Start Journey.
	protected override void Begin()
	{
		MissionIsActive = false;
	}

	// The pack gathered by the howl or the map sets out (a load that finds the howl armed leaves it waiting).
	public override void InitGUIFinished(bool finished)
	{
		if (!finished || MissionIsActive || JourneyComplete || Ep2MissionManager.CurrentMission != this || PuppyManager.PackAffinity < 1) return;
		MissionIsActive = true;
		base.InitGUIFinished(finished);
	}

	// While the journey runs the water is fast and the compass shows the rendezvous sites alone.
	protected override void Run()
	{
		WolfWalker.singleton.startFinalJourneyMissionOnHowl = false;
		warnedZones.Clear();
		SetFastWater(true);
		foreach (GameObject zone in ((Missions)Object.FindObjectOfType(typeof(Missions))).fixedMissions) {
			if (zone.GetComponent(typeof(Rendezvous)))
				ShowLandmark(LandmarkForMission(zone));
			else
				HideLandmark(LandmarkForMission(zone));
		}
	}

	// The pack has come to a rendezvous site: the pup carried is set down, and the triumph follows.
	public static void RendezvousTriggered()
	{
		if (!Main.MissionIsActive) return;
		Main.MissionIsActive = false;
		Main.JourneyComplete = true;
		SetFastWater(false);
		DropPup();
		float nearest = Mathf.Infinity;
		foreach (Rendezvous site in Object.FindObjectsOfType(typeof(Rendezvous))) {
			float distance = (site.transform.position - WolfWalker.singleton.transform.position).magnitude;
			if (distance < nearest) {
				nearest = distance;
				Main.approachZone = (SphereCollider)site.GetComponentInChildren(typeof(SphereCollider));
			}
		}
		Main.MissionTriumphFunction.DynamicInvoke(Main.TriumphDialogText, Main);
	}

	// Each stranger territory entered on the journey brings its warning once.
	public static void SWZoneBreached(Transform zoneParent)
	{
		if (Main.warnedZones.Contains(zoneParent)) return;
		Main.warnedZones.Add(zoneParent);
		StrangerWarningDialog();
	}
}
