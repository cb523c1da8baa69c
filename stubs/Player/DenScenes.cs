// The player's stand-in scenes: the second map's episode-2 objects (the den sites with their territories) and the
// episode-2 mission dialogs' contents from src/Data/missions.txt.
using UnityEngine;

public static partial class Scenes
{
	static void Episode2(GUISkin skin)
	{
		MissionDialogs(skin);
		Dens();
		Territory();
	}

	// The mission dialogs: blocks parted by a blank line, "name|heading|button|cancel" then the body lines, or
	// "name tutorial" / "name completed" then that page's lines.
	static void MissionDialogs(GUISkin skin)
	{
		Ep2MissionDialog dialog = (Ep2MissionDialog)GameObject.Find("Ep2MissionDialog").GetComponent(typeof(Ep2MissionDialog));
		dialog.guiSkin = skin;
		dialog.iconImage = new Texture2D(1, 1);
		System.Collections.Hashtable contents = new System.Collections.Hashtable();
		foreach (string block in Data("missions.txt").text.Replace("\r", "").Split(new string[] { "\n\n" }, System.StringSplitOptions.RemoveEmptyEntries))
		{
			string[] lines = block.Trim('\n').Split('\n');
			TextAsset text = new TextAsset(string.Join("\n", lines, 1, lines.Length - 1));
			string[] head = lines[0].Split('|');
			if (head.Length > 1)
			{
				LargeDialogContent content = new LargeDialogContent();
				content.headingText = head[1];
				content.buttonText = head[2];
				content.cancelButtonText = head[3];
				content.musicTrack = "";
				content.bodyText = text;
				contents[head[0]] = content;
			}
			else if (lines[0].EndsWith(" tutorial"))
				((LargeDialogContent)contents[lines[0].Split(' ')[0]]).tutorialText = text;
			else
				((LargeDialogContent)contents[lines[0].Split(' ')[0]]).previousMissionCompletedText = text;
		}
		string[] names = { "findDen", "defendDen", "trainPups", "hungryPups", "markTerritory", "cattleRanch", "growPups", "finalJourney",
			"finalTriumph", "gotPups", "deadPups" };
		foreach (string name in names)
			typeof(Ep2MissionDialog).GetField(name + "Dialog").SetValue(dialog, contents[name]);
	}

	// The den sites, north-west and north-east of the spawn: an outer zone that tells of a den nearby, an inner one at
	// the den itself, and the den's territory of six wedges around it.
	static void Dens()
	{
		Den("Cottonwood Den", new Vector3(475, 0, 525), "A hollow under the roots of an old cottonwood, close to the creek. Water is near, and the brush hides the entrance.");
		Den("Rock Den", new Vector3(525, 0, 525), "A dry burrow dug under a boulder on the hillside. From here you can watch the whole valley.");
	}

	static void Den(string name, Vector3 at, string explanation)
	{
		GameObject zone = new GameObject(name);
		zone.tag = "FixedMission";
		zone.transform.position = TerrainUtility.GroundPoint(at);
		zone.AddComponent(typeof(AudioSource));
		MissionZone mission = (MissionZone)zone.AddComponent(typeof(MissionZone));
		mission.myMissionType = FixedMissionType.DenDefense;
		mission.missionStartSound = Clip("den");
		mission.missionTrigger = zone;
		DenDescriptor den = (DenDescriptor)zone.AddComponent(typeof(DenDescriptor));
		den.chooseDenExplanation = explanation;
		den.Territory = new DenTerritory();
		den.Territory.Center = zone.transform.position;
		den.Territory.LeftBorderVector = Vector3.forward;
		den.Territory.Radius = 150;
		den.Territory.WedgeQualities = new float[6];
		string[] colliders = { "Collider", "Inner Collider" };
		float[] radii = { 12, 5 };
		for (int i = 0; i < 2; i++)
		{
			SphereCollider sphere = (SphereCollider)Child(zone, colliders[i]).AddComponent(typeof(SphereCollider));
			sphere.isTrigger = true;
			sphere.radius = radii[i];
			sphere.gameObject.AddComponent(typeof(MissionZoneTrigger));
		}
		Child(zone, "MapMarker");
	}
}
