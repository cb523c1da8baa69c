// The player's stand-in scenes: episode 2's territory, cattle ranch and final journey in the second map (the territory
// minimap, the ranch's gate east of the spawn, a stranger territory and beyond it the rendezvous site north-west, the
// ending's camera marks and screen fade), and the cattle ranch's level.
using UnityEngine;

public static partial class Scenes
{
	static void Territory()
	{
		// The minimap of the territory, which the train-pups dialog hides: its camera in a border, the marking in per cent,
		// the player's marker, the dens' six wedges.
		TerritoryWedges wedges = Add<TerritoryWedges>("Territory Wedges");
		wedges.wedges = new GameObject[6];
		for (int i = 0; i < 6; i++)
		{
			wedges.wedges[i] = Child(wedges.gameObject, "Wedge " + (i + 1));
			wedges.wedges[i].AddComponent(typeof(Renderer));
		}
		TerritoryQuality quality = Add<TerritoryQuality>("Territory Minimap");
		quality.mapBorder = Hud("Territory Map Border");
		quality.mapCam = Add<Camera>("Territory Map Camera");
		quality.mapCamGO = quality.mapCam.gameObject;
		quality.qualityDisplay = Add<GUIText>("Territory Quality");
		Child(Child(quality.gameObject, "TerritoryMinimapMarker"), "Marker Icon").AddComponent(typeof(Renderer));

		// The ranch's gate.
		GameObject gate = new GameObject("Cattle Entry Sphere");
		gate.tag = "FixedMission";
		gate.transform.position = new Vector3(700, 0, 500);
		SphereCollider sphere = (SphereCollider)gate.AddComponent(typeof(SphereCollider));
		sphere.isTrigger = true;
		sphere.radius = 10;
		gate.AddComponent(typeof(TriggerCattleRanch));

		// North-west of the spawn a stranger pack's territory, beyond it the rendezvous site where the ending's camera circles.
		FixedZone("Stranger Territory", FixedMissionType.TerritoryChallenge, new Vector3(300, 0, 636), 6);
		GameObject site = FixedZone("Rendezvous Site", FixedMissionType.Rendezvous, new Vector3(300, 0, 652), 6);
		site.AddComponent(typeof(RendezvousDescriptor));
		Child(site, "Fake Player");
		new GameObject("Bird Mark").AddComponent(typeof(Renderer));
		ScreenFade fade = Hud("Screen Fade").gameObject.AddComponent<ScreenFade>();
		fade.fadeNames = new string[] { "Blip", "Fade To Black" };
		fade.fadeColors = new Color[] { Color.white, Color.black };
		fade.fadeStays = new bool[] { false, true };
	}

	// A fixed mission zone: its trigger collider and map marker, the zone's own trigger spot.
	static GameObject FixedZone(string name, FixedMissionType type, Vector3 position, float radius)
	{
		GameObject zone = new GameObject(name);
		zone.tag = "FixedMission";
		zone.transform.position = position;
		zone.AddComponent(typeof(AudioSource));
		MissionZone mission = (MissionZone)zone.AddComponent(typeof(MissionZone));
		mission.myMissionType = type;
		mission.missionStartSound = Clip(name.ToLower());
		mission.missionTrigger = Child(zone, "Trigger");
		SphereCollider sphere = (SphereCollider)Child(zone, "Collider").AddComponent(typeof(SphereCollider));
		sphere.isTrigger = true;
		sphere.radius = radius;
		sphere.gameObject.AddComponent(typeof(MissionZoneTrigger));
		Child(zone, "MapMarker");
		return zone;
	}

	// The cattle ranch: the map's ground with the ranch in its south-east, the cows guarding their calves east of the wolf
	// and the gate back to Slough Creek north of it.
	static void Ranch()
	{
		Map();
		GameObject.Find("QuestDialogs").name = "Ranch Dialogs";
		GameObject.Find("WolfPlayerSpawn").transform.position = new Vector3(650, 0, 300);
		Add<CattleRanch>("Cattle Ranch");
		for (int i = 0; i < 3; i++)
		{
			GameObject cow = Hunter(Animal("Cow", CreatureType.Cattle, 80, 2, 250, typeof(CreatureFSM)), 20, 2.5f, 4);
			cow.AddComponent(typeof(RanchCow));
			cow.transform.position = new Vector3(680, 0, 295 + i * 5);
			GameObject calf = Animal("Calf", CreatureType.Cattle, 20, 1, 60, typeof(CreatureFSM));
			((CreatureFSM)calf.GetComponent(typeof(CreatureFSM))).fleeDistance = 10;
			calf.AddComponent(typeof(RanchCalf));
			calf.transform.position = new Vector3(685, 0, 295 + i * 5);
		}
		GameObject exit = new GameObject("Ranch Gate");
		exit.transform.position = new Vector3(650, 0, 322);
		Zone(exit, new Vector3(20, 6, 2));
		((LoadSplashOnTrigger)exit.AddComponent(typeof(LoadSplashOnTrigger))).skin = Skin();
	}
}
