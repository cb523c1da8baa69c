// The player's stand-in scenes: the pups (the pup prefab NetworkController.wolfPup holds, the wolf's mouth and
// regurgitated food), and in the maps the HUD pup icons, extra-food bar, pack affinity and "+points" popups.
using UnityEngine;
using UnityEngine.StandIn;

public static partial class Scenes
{
	// A pup: the body the wolf's prey detection locks on, its state machine and the zone it is picked up and fed by.
	static PuppyFSM PupPrefab(GameObject wolf)
	{
		GameObject pup = new GameObject("Wolf Pup");
		pup.layer = Layers.npcCreatures;
		BoxCollider body = (BoxCollider)pup.AddComponent(typeof(BoxCollider));
		body.size = new Vector3(0.3f, 0.4f, 0.6f);
		body.center = new Vector3(0, 0.2f, 0);
		Physiology phys = (Physiology)pup.AddComponent(typeof(Physiology));
		phys.CreatureType = CreatureType.Pup;
		phys.health = phys.maxHealth = 100;
		SphereCollider autopilot = (SphereCollider)Child(pup, "Autopilot Zone").AddComponent(typeof(SphereCollider));
		autopilot.gameObject.layer = Layers.autopilotZones;
		autopilot.isTrigger = true;
		autopilot.radius = 1.5f;
		PuppyFSM fsm = (PuppyFSM)pup.AddComponent(typeof(PuppyFSM));
		fsm.zone = Zone(pup, "Pick up Zone", "Wolf Pup", "Pick up", new Vector3(0.4f, 0.4f, 0.6f));
		fsm.zone.transform.localPosition = new Vector3(0, 0.2f, 0);
		fsm.maxFood = 30;
		fsm.hungryLevel = 10;
		fsm.hungerPerSecond = 0.1f;
		fsm.starvingDamagePerSecond = 0.5f;
		fsm.poundsPerFood = 0.05f;
		fsm.hearingDistance = 60;
		fsm.howlTime = 3;
		fsm.affinityPerHowl = 0.1f;
		Engine.MakePrefab(pup);

		// The wolf carries a pup in its mouth and brings food up for it there.
		WolfWalker walker = (WolfWalker)wolf.GetComponent(typeof(WolfWalker));
		walker.pickupAttachPoint = Child(walker.nose.gameObject, "Pup Attach").transform;
		GameObject food = new GameObject("Regurgitated Food");
		Engine.MakePrefab(food);
		walker.regurgFood = food.transform;
		walker.feedParticles = new GameObject("Regurgitate");
		Child(walker.feedParticles, "Regurgitate-flow").AddComponent(typeof(ParticleEmitter));
		Child(walker.feedParticles, "Regurgitate-chunks").AddComponent(typeof(ParticleEmitter));
		Engine.MakePrefab(walker.feedParticles);
		return fsm;
	}

	static void Pups(GUISkin skin)
	{
		WolfMeters meters = (WolfMeters)GameObject.Find("Wolf Displays").GetComponent(typeof(WolfMeters));
		meters.pupStatusTex = new GUITexture[4];
		for (int i = 0; i < 4; i++) meters.pupStatusTex[i] = Hud("Pup Status " + (i + 1));
		Add<Affinity>("Affinity");
		ExtraFood extra = Add<ExtraFood>("Extra Food");
		extra.children = Child(extra.gameObject, "Extra Food Bar");
		extra.lifeMeter = (GUITexture)extra.children.AddComponent(typeof(GUITexture));
		extra.lifeMeter.pixelInset = new Rect(0, 0, 100, 8);
		Ep2Experience xp = Add<Ep2Experience>("Experience Points");
		xp.guiSkin = skin;
		xp.displayTime = 2;
		Ep2XPBase.FeedPupPoints = 10;
		MusicFSM music = (MusicFSM)Object.FindObjectOfType(typeof(MusicFSM));
		music.tracks = new AudioClip[] { Clip("Major Danger") };
	}
}
