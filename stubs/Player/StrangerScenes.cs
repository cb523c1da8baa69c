// The player's stand-in scenes: the stranger wolves' area south of the spawn (trigger, social arena, the resident and
// the dispersal pack, the stranger wolf prefab) and the mate prefab that NetworkController.wolfMate holds.
using UnityEngine;
using UnityEngine.StandIn;

public static partial class Scenes
{
	// Per level 0-4: aggressive, neutral, submissive, affiliative and run texts on the incline and on the decline, then
	// the stranger's neutral label.
	static readonly string[] SocialTexts = {
		"Approach|Approach|Watch|Watch|Look away|Look away|Turn away|Turn away|Walk away|Walk away|The wolf ignores you",
		"Stand tall|Stand over|Hold still|Hold still|Look away|Look away|Wag tail|Wag tail|Back off|Walk off|The wolf watches you",
		"Raise hackles|Stand over|Stand firm|Stand firm|Lower head|Lower head|Sniff noses|Sniff noses|Back away|Walk off|The wolf eyes you",
		"Snarl|Pin down|Hold ground|Hold ground|Crouch|Crouch|Play bow|Play bow|Retreat|Walk off|The wolf bristles",
		"Attack|Pin down|Stand ground|Stand ground|Roll over|Roll over|Beg food|Beg food|Flee|Walk off|The wolf bares its teeth"
	};

	static Transform Spot(GameObject parent, string name, float x, float z, float heading)
	{
		Transform t = Child(parent, name).transform;
		t.position = TerrainUtility.GroundPoint(new Vector3(x, 0, z));
		t.rotation = Quaternion.Euler(0, heading, 0);
		return t;
	}

	// The stranger area: entering spawns a stranger at the arena's NPCPos, 4 ahead of PlayerPos; crossing the arena
	// trigger starts the encounter. Strangers leave south, the player's wolf north out of the area.
	static void Strangers(GUISkin skin)
	{
		GameObject area = new GameObject("Stranger Wolf Area");
		area.transform.position = new Vector3(500, 0, 470);
		Zone(area, new Vector3(30, 40, 30));
		GameObject arena = Child(area, "SocialArena");
		Spot(arena, "PlayerPos", 500, 472, 180);
		Spot(arena, "NPCPos", 500, 468, 0);
		Transform cam = Spot(arena, "CamTarget", 494, 474, 90);
		cam.position += Vector3.up * 2;
		cam.LookAt(TerrainUtility.GroundPoint(new Vector3(500, 0, 470)));
		GameObject enter = Child(arena, "Arena Trigger");
		enter.transform.position = new Vector3(500, 0, 476);
		Zone(enter, new Vector3(20, 40, 2));
		enter.AddComponent(typeof(SocialArenaTrigger));

		SocialController social = (SocialController)arena.AddComponent(typeof(SocialController));
		social.guiSkin = skin;
		social.isPlayerHome = false;
		social.mateName = "";
		for (int i = 0; i < SocialTexts.Length; i++)
		{
			string[] t = SocialTexts[i].Split('|');
			SocialWolfBehavior b = social.behaviorStates[i] = new SocialWolfBehavior();
			b.aggressiveOnIncline = t[0]; b.aggressiveOnDecline = t[1];
			b.neutralOnIncline = t[2]; b.neutralOnDecline = t[3];
			b.submissiveOnIncline = t[4]; b.submissiveOnDecline = t[5];
			b.affiliativeOnIncline = t[6]; b.affiliativeOnDecline = t[7];
			b.runOnIncline = t[8]; b.runOnDecline = t[9];
			b.neutralLabel = t[10];
		}
		social.growlSound = Clip("growl");
		social.biteSound = Clip("bite");
		social.whineSound = Clip("whine");
		social.grinSound = Clip("grin");
		social.sniffNosesSound = Clip("sniff");
		social.foodBegSound = Clip("food beg");
		social.heartSound = Clip("heart");
		social.loseHeartSound = Clip("lose heart");
		social.mateSound = Clip("mate");

		StrangerWolfTrigger trigger = (StrangerWolfTrigger)area.AddComponent(typeof(StrangerWolfTrigger));
		trigger.npcExitTarget = Spot(area, "Stranger Exit", 500, 448, 180);
		trigger.pcExitTarget = Spot(area, "Player Exit", 500, 495, 0);
		// In the episode-2 maps the trigger is re-armed by its controller.
		if (Application.loadedLevel != 1) area.AddComponent(typeof(StrangerWolfController));
		GameObject stranger = WolfBody("Stranger Wolf", typeof(Boid), typeof(GaitController));
		stranger.tag = "SocialWolf";
		((ActionZone)Child(stranger, "Bite Zone").AddComponent(typeof(ActionZone))).zoneName = "Wolf";
		Engine.MakePrefab(stranger);
		trigger.npcPackPrefab = Pack("Ridge Pack", stranger, "Ash|0|1|0.3|0.9|8", "Sage|1|0|0.6|0.5|5", "Flint|0|3|0.5|1|3");
		trigger.dispersalPackPrefab = Pack("Dispersal", stranger, "Willow|1|2|0.8|0.2|5", "Rowan|0|4|0.2|0.3|5");
		// The HUD heart that shows the mate's health.
		WolfMeters meters = (WolfMeters)GameObject.Find("Wolf Displays").GetComponent(typeof(WolfMeters));
		meters.heartTex = new Texture2D(1, 1);
		meters.heartTex.name = "heart";
	}

	// A pack prefab; each member "name|sex|pelt|gray|aggressiveness|strength".
	static NPCPackDefinition Pack(string name, GameObject wolf, params string[] members)
	{
		NPCPackDefinition pack = Add<NPCPackDefinition>(name);
		pack.packMembers = new NPCWolfDefinition[members.Length];
		for (int i = 0; i < members.Length; i++)
		{
			string[] m = members[i].Split('|');
			NPCWolfDefinition member = pack.packMembers[i] = (NPCWolfDefinition)Child(pack.gameObject, m[0]).AddComponent(typeof(NPCWolfDefinition));
			member.npcWolfPrefab = wolf;
			member.sex = (Sex)int.Parse(m[1]);
			member.peltIndex = int.Parse(m[2]);
			float gray = float.Parse(m[3], System.Globalization.CultureInfo.InvariantCulture);
			member.peltColor = new Color(gray, gray, gray, 1);
			member.aggressiveness = float.Parse(m[4], System.Globalization.CultureInfo.InvariantCulture);
			member.strength = float.Parse(m[5], System.Globalization.CultureInfo.InvariantCulture);
		}
		// The pack's random wolf, unnamed, for when no member lives.
		pack.randomWolfBase = (NPCRandomWolf)pack.gameObject.AddComponent(typeof(NPCRandomWolf));
		pack.randomWolfBase.npcWolfPrefab = wolf;
		pack.randomWolfBase.randomNames = new string[0];
		Engine.MakePrefab(pack.gameObject);
		return pack;
	}

	// A wolf's root with its physiology and the given parts, and its model with animation and pelts.
	static GameObject WolfBody(string name, params System.Type[] parts)
	{
		GameObject wolf = new GameObject(name);
		Physiology phys = (Physiology)wolf.AddComponent(typeof(Physiology));
		phys.CreatureType = CreatureType.Wolf;
		phys.strength = 5;
		foreach (System.Type t in parts) wolf.AddComponent(t);
		wolf.AddComponent(typeof(AudioSource));
		GameObject model = Child(wolf, "Wolf");
		model.AddComponent(typeof(SkinnedMeshRenderer));
		model.AddComponent(typeof(Animation));
		WolfPelts pelts = (WolfPelts)model.AddComponent(typeof(WolfPelts));
		pelts.peltTextures = new Texture2D[5];
		for (int i = 0; i < 5; i++) pelts.peltTextures[i] = new Texture2D(1, 1);
		return wolf;
	}

	// The mate: follows the player's wolf, shows its health on the HUD heart, carries a name tag.
	public static GameObject MatePrefab()
	{
		GameObject mate = WolfBody("WolfMate", typeof(MateFSM), typeof(Boid), typeof(GaitController), typeof(PlayerNameDisplay),
			typeof(MateHealthUpdate), typeof(NetworkView));
		((MateFSM)mate.GetComponent(typeof(MateFSM))).howlSound = Clip("mate howl");
		((PlayerNameDisplay)mate.GetComponent(typeof(PlayerNameDisplay))).guiSkin = Skin();
		Child(mate, "POV");
		Engine.MakePrefab(mate);
		return mate;
	}
}
