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

	public static void StartJourney()
	{
		throw new System.NotImplementedException();
	}

	public static void RendezvousTriggered()
	{
		throw new System.NotImplementedException();
	}

	public static void SWZoneBreached(Transform zoneParent)
	{
		throw new System.NotImplementedException();
	}
}
