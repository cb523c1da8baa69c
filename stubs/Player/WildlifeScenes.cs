// The player's stand-in scenes: the maps' missions and wildlife (mission zones, woods, creature and carcass triggers, the
// animals' and the carcass's prefabs) and the wolf's prey detector.
using UnityEngine;
using UnityEngine.StandIn;

public static partial class Scenes
{
	static void Wildlife(GUISkin skin)
	{
		// The project's physics settings: creatures (their attack zones on their layer too) pass through one another.
		Physics.IgnoreLayerCollision(Layers.npcCreatures, Layers.npcCreatures, true);
		MissionFSM missions = (MissionFSM)GameObject.Find("MissionManager").GetComponent(typeof(MissionFSM));
		GameObject carcass = new GameObject("Elk Carcass");
		CarcassZone(carcass, "Elk Carcass", 200).transform.localPosition = Vector3.zero;
		Engine.MakePrefab(carcass);
		missions.carcassPrefab = carcass;
		missions.coyoteFlockPrefab = Flock(Coyote(), 2);
		missions.grizzlyFlockPrefab = Flock(Grizzly(), 2);
		GameObject elkFlock = Flock(Elk("Elk", 30, 5, 200), 4);
		GameObject mooseFlock = Flock(Elk("Moose", 60, 4, 300), 2);
		((CompassController)GameObject.Find("CompassUnit").GetComponent(typeof(CompassController))).landmarkPrefab = Landmark();

		// "You're Full!" with its sound on the HUD.
		Add<FullFoodAlert>("Full Food Alert").guiSkin = skin;
		GameObject displays = GameObject.Find("Wolf Displays");
		displays.AddComponent(typeof(AudioSource));
		((WolfMeters)displays.GetComponent(typeof(WolfMeters))).fullSound = Clip("full");

		// North of the spawn point, the elk hunt zone with its trigger and the scent trails that lead to it; woods on the way.
		GameObject zone = new GameObject("Elk Hunt");
		zone.tag = "FixedMission";
		zone.transform.position = new Vector3(500, 0, 540);
		zone.AddComponent(typeof(AudioSource));
		MissionZone mission = (MissionZone)zone.AddComponent(typeof(MissionZone));
		mission.myMissionType = FixedMissionType.ElkHunt;
		mission.missionStartSound = Clip("elk hunt");
		mission.missionTrigger = CreatureArea("Elk Hunt Trigger", new Vector3(500, 0, 540), new Vector3(10, 6, 10), CreatureType.Moose, elkFlock, 5);
		GameObject scent = new GameObject("Mission Scent");
		scent.AddComponent(typeof(ParticleEmitter));
		scent.AddComponent(typeof(ParticleRenderer));
		scent.AddComponent(typeof(NetworkView));
		((LayDownScentTrail)scent.AddComponent(typeof(LayDownScentTrail))).autoStart = false;
		((ParticleEmitter)scent.GetComponent(typeof(ParticleEmitter))).maxEnergy = 60;
		Engine.MakePrefab(scent);
		mission.scentPrefab = scent;
		SphereCollider sphere = (SphereCollider)Child(zone, "Collider").AddComponent(typeof(SphereCollider));
		sphere.isTrigger = true;
		sphere.radius = 12;
		sphere.gameObject.AddComponent(typeof(MissionZoneTrigger));
		Child(zone, "MapMarker");
		Area("Woods", new Vector3(500, 0, 520), new Vector3(30, 6, 4)).AddComponent(typeof(WoodedAreaTrigger));

		// East of it the elk herd's grounds, far off the moose, coyotes, hares and a grizzly; west a carcass.
		CreatureArea("Elk Herd", new Vector3(530, 0, 500), new Vector3(4, 6, 40), CreatureType.Moose, elkFlock, 5).GetComponent<CreatureTrigger>().spawnAheadOffset = 12;
		CreatureArea("Moose Grounds", new Vector3(800, 0, 200), new Vector3(20, 6, 20), CreatureType.Moose, mooseFlock, 1);
		CreatureArea("Coyote Den", new Vector3(200, 0, 200), new Vector3(20, 6, 20), CreatureType.Coyote, missions.coyoteFlockPrefab, 3);
		CreatureArea("Hare Meadow", new Vector3(200, 0, 800), new Vector3(20, 6, 20), CreatureType.Hare, Flock(Hare(), 3), 4);
		CreatureArea("Grizzly Woods", new Vector3(800, 0, 800), new Vector3(20, 6, 20), CreatureType.Grizzly, missions.grizzlyFlockPrefab, 1);
		CarcassTrigger carcassTrigger = (CarcassTrigger)Area("Carcass Site", new Vector3(470, 0, 500), new Vector3(4, 6, 40)).AddComponent(typeof(CarcassTrigger));
		carcassTrigger.carcassPrefab = carcass;
		carcassTrigger.spawnsCoyote = carcassTrigger.spawnsGrizzly = true;
		carcassTrigger.minCoyoteSpawnDelay = 20;
		carcassTrigger.maxCoyoteSpawnDelay = 25;
		carcassTrigger.terrainMask = 1;
		carcassTrigger.previewPlume = Child(carcassTrigger.gameObject, "Coyote Plume");
	}

	// The wolf's prey detector: a box ahead of it that notices creatures.
	static void PreyDetector(GameObject wolf)
	{
		GameObject detector = Child(wolf, "Prey Detection");
		Zone(detector, new Vector3(10, 4, 20)).center = new Vector3(0, 1, 10);
		detector.AddComponent(typeof(PreyDetection));
	}

	// A compass landmark: an icon that the compass turns towards its mission.
	static GameObject Landmark()
	{
		GameObject landmark = new GameObject("Landmark");
		Child(landmark, "Icon").AddComponent(typeof(Renderer));
		Engine.MakePrefab(landmark);
		return landmark;
	}

	// A creature area: the flock comes when a wolf walks in.
	static GameObject CreatureArea(string name, Vector3 position, Vector3 size, CreatureType type, GameObject flock, int count)
	{
		CreatureTrigger trigger = (CreatureTrigger)Area(name, position, size).AddComponent(typeof(CreatureTrigger));
		trigger.creatureType = type;
		trigger.creatureFlockPrefab = flock;
		trigger.creatureCount = count;
		return trigger.gameObject;
	}

	static GameObject Flock(GameObject member, float radius)
	{
		FlockBase flock = Add<FlockBase>(member.name + " Flock");
		flock.memberPrefab = member;
		flock.spawnRadius = radius;
		Engine.MakePrefab(member);
		Engine.MakePrefab(flock.gameObject);
		return flock.gameObject;
	}

	// A zone the player can act on, on the action zones layer.
	static ActionZone Zone(GameObject parent, string name, string zoneName, string action, Vector3 size)
	{
		GameObject go = Child(parent, name);
		go.layer = Layers.actionZones;
		Zone(go, size);
		ActionZone zone = (ActionZone)go.AddComponent(typeof(ActionZone));
		zone.zoneName = zoneName;
		zone.actions = new string[] { action };
		zone.icon = new Texture2D(1, 1);
		zone.icon.name = action.ToLower() + " icon";
		return zone;
	}

	static GameObject CarcassZone(GameObject parent, string zoneName, float food)
	{
		ActionZone zone = Zone(parent, "Carcass", zoneName, "Eat", new Vector3(2, 1, 3));
		zone.transform.localPosition = new Vector3(0, 0.5f, 0);
		Carcass carcass = (Carcass)zone.gameObject.AddComponent(typeof(Carcass));
		carcass.foodPoints = carcass.maxFoodPoints = food;
		return zone.gameObject;
	}

	// A creature as its flock spawns it: the body on the creatures layer, physiology, boid and state machine, a zone to
	// bite and the autopilot zone that locks the wolf on, the carcass it leaves (inactive while it lives), its scent trail.
	static GameObject Creature(string name, CreatureType type, float health, float size, float food, System.Type fsmType)
	{
		GameObject creature = new GameObject(name);
		creature.layer = Layers.npcCreatures;
		BoxCollider body = (BoxCollider)creature.AddComponent(typeof(BoxCollider));
		body.size = new Vector3(size * 0.5f, size, size);
		body.center = new Vector3(0, size * 0.5f, 0);
		Physiology phys = (Physiology)creature.AddComponent(typeof(Physiology));
		phys.CreatureType = type;
		phys.sex = Sex.Female;
		phys.health = phys.maxHealth = health;
		creature.AddComponent(typeof(Boid));
		CreatureFSM fsm = (CreatureFSM)creature.AddComponent(fsmType);
		creature.AddComponent(typeof(AudioSource));
		creature.AddComponent(typeof(NetworkView));
		Child(creature, "Model").AddComponent(typeof(Animation));
		SphereCollider autopilot = (SphereCollider)Child(creature, "Autopilot Zone").AddComponent(typeof(SphereCollider));
		autopilot.gameObject.layer = Layers.autopilotZones;
		autopilot.isTrigger = true;
		autopilot.radius = size * 3.5f;
		ActionZone bite = Zone(creature, "Bite Zone", name, "Bite", Vector3.one * size * 0.3f);
		bite.canTakeDamage = true;
		bite.transform.localPosition = new Vector3(0, size * 0.5f, -size * 0.4f);
		fsm.carcass = CarcassZone(creature, name + " Carcass", food);
		fsm.carcass.active = false;
		GameObject trail = Child(creature, "Scent Trail");
		trail.AddComponent(typeof(ParticleEmitter));
		trail.AddComponent(typeof(ParticleRenderer));
		((ParticleEmitter)trail.GetComponent(typeof(ParticleEmitter))).maxEnergy = 60;
		trail.AddComponent(typeof(LayDownScentTrail));
		return creature;
	}

	// Elk and moose graze in their herd, run from a wolf that comes close, and kick the one that bites them.
	static GameObject Elk(string name, float health, float runSpeed, float food)
	{
		GameObject elk = Creature(name, CreatureType.Elk, health, 2, food, typeof(CreatureFSM));
		CreatureFSM fsm = (CreatureFSM)elk.GetComponent(typeof(CreatureFSM));
		fsm.fleeDistance = 6;
		fsm.runSpeed = runSpeed;
		fsm.deathAnimation = "Stumble_Die";
		ElkAnimationController anim = (ElkAnimationController)elk.AddComponent(typeof(ElkAnimationController));
		anim.model = elk.transform.Find("Model");
		anim.kickSound = Clip("kick");
		anim.fallSound = Clip("elk fall");
		anim.frontKicker = Child(elk, "Front Kicker").transform;
		anim.frontKicker.localPosition = new Vector3(0, 0.5f, 1);
		anim.rearKicker = Child(elk, "Rear Kicker").transform;
		anim.rearKicker.localPosition = new Vector3(0, 0.5f, -1);
		return elk;
	}

	// Hares, coyotes and the grizzly run by rigidbody speed; coyotes and the grizzly chase and attack with an attack zone.
	static GameObject Animal(string name, CreatureType type, float health, float size, float food, System.Type fsmType)
	{
		GameObject animal = Creature(name, type, health, size, food, fsmType);
		animal.AddComponent(typeof(Rigidbody));
		GenericAnimationController anim = (GenericAnimationController)animal.AddComponent(typeof(GenericAnimationController));
		anim.yelpSound = Clip(name.ToLower() + " yelp");
		anim.fallSound = Clip(name.ToLower() + " fall");
		return animal;
	}

	static GameObject Hare()
	{
		GameObject hare = Animal("Hare", CreatureType.Hare, 5, 0.5f, 20, typeof(CreatureFSM));
		CreatureFSM fsm = (CreatureFSM)hare.GetComponent(typeof(CreatureFSM));
		fsm.fleeDistance = 10;
		fsm.runSpeed = 7;
		return hare;
	}

	static GameObject Hunter(GameObject animal, float chase, float attack, float damage)
	{
		CreatureFSM fsm = (CreatureFSM)animal.GetComponent(typeof(CreatureFSM));
		fsm.chaseDistance = chase;
		fsm.attackDistance = attack;
		GameObject jaws = Child(animal, "Attack Zone");
		jaws.layer = Layers.npcCreatures;
		jaws.transform.localPosition = new Vector3(0, 0.5f, attack * 0.5f);
		Zone(jaws, Vector3.one * attack);
		fsm.attackZone = (AttackZone)jaws.AddComponent(typeof(AttackZone));
		fsm.attackZone.damagePerSecond = damage;
		((GenericAnimationController)animal.GetComponent(typeof(GenericAnimationController))).attackSpot = fsm.attackZone;
		return animal;
	}

	static GameObject Coyote()
	{
		return Hunter(Animal("Coyote", CreatureType.Coyote, 30, 1, 40, typeof(CreatureFSM)), 30, 1.5f, 2);
	}

	static GameObject Grizzly()
	{
		GameObject grizzly = Hunter(Animal("Grizzly", CreatureType.Grizzly, 200, 2.5f, 300, typeof(GrizzlyFSM)), 25, 2.5f, 6);
		((CreatureFSM)grizzly.GetComponent(typeof(CreatureFSM))).biteEnergyDrainMultiplier = 2;
		return grizzly;
	}
}
