using System;
using System.Globalization;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

// J17, J18, J19, J20, J25, J29: the first map's mission zone, elk herd, hunting, carcasses and the scents animals leave.
public class WildlifeTests
{
	const string Play = PlayerRun.Flyby + "click Close\n";
	// Turned east towards the elk herd's grounds, or west towards the carcass site (5 degrees a frame).
	const string East = Play + "hold Mouse X 1 18\nhold Vertical 1 350\n";
	const string West = Play + "hold Mouse X -1 18\nhold Vertical 1 370\nframes 10\n";

	static string Repeat(string line, int n)
	{
		return string.Concat(System.Linq.Enumerable.Repeat(line, n));
	}

	// The chase: galloping with the lock on an elk, biting whenever in reach.
	static readonly string Chase = "key Always Run\n" + Repeat("hold Vertical 1 25 + Bite 1 1\n", 40);

	static float Field(string part, string name)
	{
		int at = part.IndexOf("    " + name + " = ") + name.Length + 7;
		return float.Parse(part.Substring(at, part.IndexOf('\n', at) - at), CultureInfo.InvariantCulture);
	}

	// J25, J29: walking north through the woods into the elk hunt zone shows its tutorial, moves its trigger to a random
	// spot inside and lays the scent spokes to it, puts the zone's icon in the compass's middle in place of its landmark,
	// and plays the start sound a few seconds later; the woods and the camera report to MissionFSM.
	[Fact]
	public void ElkHuntZoneShowsItsTutorialLaysScentAndLightsTheCompass()
	{
		string[] parts = PlayerRun.Run(Play + "objects Icon\nhold Vertical 1 360\nscreen\nobjects Icon\nobjects Elk Hunt Trigger\nframes 300\nobjects Elk Hunt\n")
			.Split("> hold Vertical");
		Assert.DoesNotContain("Exception", parts[0] + parts[1]);
		Assert.Contains("MissionFSM: event NetworkWolfCamInitComplete in Explore", parts[0]);
		Assert.Contains("Icon (0.0, 0.0, 0.0) tag Untagged layer 0 rotation (0.0, 315.0, 0.0)\n  Transform\n  Renderer\n    enabled = True", parts[0]);
		Assert.DoesNotContain("Active Mission Icon", parts[0]);
		Assert.Contains("MissionFSM: event WolfEnteredWoods in Explore", parts[1]);
		Assert.Contains("MissionFSM: event WolfLeftWoods in Explore", parts[1]);
		Assert.Contains("Player entered zone Elk Hunt of type ElkHunt", parts[1]);
		Assert.Contains("numSpokes 3", parts[1]);
		Assert.Contains("label: Elk Hunt\n", parts[1]);
		Assert.Contains("Elk are near. Chase the herd and look for a weak elk to bite.", parts[1]);
		Assert.Contains("guitexture Active Mission Icon", parts[1]);
		Assert.Contains("Renderer\n    enabled = False", parts[1]);
		Match trigger = Regex.Match(parts[1], @"Elk Hunt Trigger \(([\d.]+), ([\d.]+), ([\d.]+)\)");
		float x = float.Parse(trigger.Groups[1].Value, CultureInfo.InvariantCulture), z = float.Parse(trigger.Groups[3].Value, CultureInfo.InvariantCulture);
		Assert.True((x - 500) * (x - 500) + (z - 540) * (z - 540) <= 144);
		Assert.NotEqual("500.0, 0.0, 540.0", trigger.Groups[1].Value + ", " + trigger.Groups[2].Value + ", " + trigger.Groups[3].Value);
		Assert.Contains("lastOneShot = <elk hunt>\n    oneShotCount = 1", parts[1].Split("> frames 300")[1]);
	}

	// J18, J19: the herd comes when the wolf walks into its grounds; its autopilot zone locks the wolf on an elk with the
	// bite icon, name and arrow; the chase bites it (it kicks back) until it dies and leaves its carcass; Bite then eats.
	[Fact]
	public void WolfLocksOnAnElkBitesItToDeathAndEatsTheCarcass()
	{
		string[] parts = PlayerRun.Run(East + "hold Vertical 1 100\nobjects\nscreen\n" + Chase + "frames 150\nobjects WolfPlayer(Clone)\nscreen\nkey Bite\nframes 60\nobjects WolfPlayer(Clone)\n")
			.Split("> key Always Run");
		string[] after = parts[1].Split("> key Bite\n");
		Assert.DoesNotContain("Exception", parts[0] + parts[1]);
		Assert.Contains("MissionFSM: Explore -> ElkHunt", parts[0]);
		Assert.Equal(5, Regex.Matches(parts[0], @"\nElk\(Clone\) \(").Count);
		Assert.Contains("MissionFSM: event AimElk in ElkHunt", parts[0]);
		Assert.Contains("guitexture Cursor: bite icon", parts[0]);
		Assert.Contains("guitext Prey Name: Elk\n", parts[0]);
		Assert.Contains("guitexture Current Target Arrow", parts[0]);
		Assert.Contains("MissionFSM: event AimCarcass in ElkHunt", parts[1]);
		Assert.Contains("guitexture Cursor: eat icon", after[0]);
		Assert.Contains("guitext Prey Name: Elk Carcass", after[0]);
		// Kicked while biting; four bites drain the energy; eating brings both back.
		float health = Field(after[0], "health"), energy = Field(after[0], "energy");
		Assert.InRange(health, 50f, 99f);
		Assert.InRange(energy, 50f, 90f);
		Assert.Equal("Eat", Regex.Match(after[1], @"currentAction = (\w+)").Groups[1].Value);
		Assert.True(Field(after[1], "health") > health && Field(after[1], "energy") > energy);
	}

	// J20: walking into the carcass site lays a carcass; Bite eats 20 a time, and a full wolf stores the food as extra
	// food until that is full too: then "You're Full!" with its sound. Later coyotes or a grizzly come for the carcass.
	[Fact]
	public void CarcassFeedsAFullWolfsExtraFoodUntilFullThenCompetitorsCome()
	{
		string[] parts = PlayerRun.Run(West + "objects Carcass\n" + Repeat("key Bite\nframes 230\n", 3) + "objects WolfPlayer(Clone)\nobjects Carcass\nkey Bite\nframes 5\nscreen\nobjects Wolf Displays\nframes 1000\nobjects\n")
			.Split("> objects WolfPlayer(Clone)");
		Assert.DoesNotContain("Exception", parts[0] + parts[1]);
		Assert.Contains("spawning pickup carcass", parts[0]);
		Assert.Contains("MissionFSM: event AimCarcass in Explore", parts[0]);
		Assert.Contains("Carcass (470.0, 0.0, 500.0) tag Untagged layer 13", parts[0]);
		Assert.Equal(1f, Field(parts[1], "ExtraFood"));
		Assert.Equal(100f, Field(parts[1], "health"));
		Assert.InRange(Field(parts[1].Substring(parts[1].IndexOf("> objects Carcass")), "foodPoints"), 140f, 145f);
		Assert.Contains("box: You're Full!", parts[1]);
		Assert.Contains("clip = <full>", parts[1]);
		Assert.Contains("MissionFSM: Explore -> DefendCarcass", parts[1]);
		Assert.True(parts[1].Contains("\nCoyote(Clone) (") || parts[1].Contains("\nGrizzly(Clone) ("));
	}

	// J20: the coyotes that come for the carcass (seed 4: turned 110 degrees left, later north to them) attack the wolf and
	// not each other, so the wolf, which never bites, has killed none. Each coyote's first hit takes its entrance damage
	// from the wolf though other colliders (zones of the coyotes and the wolf, the carcass site) came into its reach first:
	// three coyotes, three such hits in the first 2 s.
	[Fact]
	public void CarcassCoyotesFightTheWolfNotEachOther()
	{
		string output = PlayerRun.Run(Play + "hold Mouse X -1 22\nhold Vertical 1 370\nframes 1500\nclick Cancel\nhold Mouse X 1 22\n"
			+ "hold Vertical 1 100\nframes 100\nobjects WolfPlayer(Clone)\nframes 400\nkey Options\nclick Pack Stats\nscreen\n", null, null, false, null, null, "STANDIN_SEED=4");
		Assert.Contains("MissionFSM: Explore -> DefendCarcass", output);
		Assert.InRange(Field(output.Substring(output.IndexOf("> objects WolfPlayer(Clone)")), "health"), 70f, 80f);
		Assert.Contains("label: Coyotes Killed:\n    label: 0\n", output);
	}

	// J19, J25: one elk hunt at a time: while the herd's hunt runs, the hunt zone neither shows its tutorial nor moves its
	// trigger, and the trigger brings no second herd; once the herd is left behind the hunt is called off, and walking into
	// the trigger again starts the next.
	[Fact]
	public void ElkHuntRunsOneAtATimeAndTheNextStartsOnceTheFirstIsCalledOff()
	{
		string[] parts = PlayerRun.Run(East + "hold Mouse X -1 36\nhold Vertical 1 100\nhold Mouse X 1 13\nhold Vertical 1 530\nobjects\nframes 500\n"
			+ "hold Vertical 1 150\nhold Mouse X 1 36\nhold Vertical 1 100\nobjects\n").Split("> frames 500");
		Assert.DoesNotContain("Exception", parts[0] + parts[1]);
		Assert.Single(Regex.Matches(parts[0], "Explore -> ElkHunt"));
		Assert.Contains("Player entered zone Elk Hunt of type ElkHunt", parts[0]);
		Assert.DoesNotContain("Elk are near", parts[0]);
		Assert.Contains("\nElk Hunt Trigger (500.0, 1.0, 540.0)", parts[0]);
		Assert.Matches(@"\nWolfPlayer\(Clone\) \((49[5-9]|50[0-4])\.\d, [\d.]+, 5(3[5-9]|4[0-4])\.", parts[0]);
		Assert.Equal(5, Regex.Matches(parts[0], @"\nElk\(Clone\) \(").Count);
		Assert.Matches("ElkHunt -> Explore(.|\n)*Explore -> ElkHunt", parts[1]);
		Assert.Equal(5, Regex.Matches(parts[1], @"\nElk\(Clone\) \(").Count);
	}

	// J19: Bite with the lock on an elk out of reach does nothing, and later bites in reach still land; a bite holds on only
	// while forward is held, and then the energy comes back.
	[Fact]
	public void BiteOutOfReachDoesNothingAndABiteEndsWhenForwardIsLetGo()
	{
		string[] parts = PlayerRun.Run(East + "hold Vertical 1 100\nkey Bite\nframes 10\nobjects WolfPlayer(Clone)\nkey Always Run\n"
			+ Repeat("hold Vertical 1 25 + Bite 1 1\n", 5) + "objects WolfPlayer(Clone)\nframes 25\nobjects WolfPlayer(Clone)\n").Split("> objects WolfPlayer(Clone)");
		Assert.DoesNotContain("Exception", string.Concat(parts));
		Assert.Contains("MissionFSM: event AimElk in ElkHunt", parts[0]);
		Assert.Equal(100f, Field(parts[1], "energy"));
		Assert.Equal(100f, Field(parts[1], "health"));
		float energy = Field(parts[2], "energy");
		Assert.InRange(energy, 50f, 99f);
		Assert.InRange(Field(parts[3], "energy") - energy, 0.4f, 0.6f);
	}

	// J18: the prey panel's life bar spans its inset, 100 pixels past the placeholder's screen width, for a sound elk and
	// narrows with the elk's health as the chase bites it down to about 7 of its 30.
	[Fact]
	public void PreyLifeBarNarrowsWithTheBittenElksHealth()
	{
		string[] screens = PlayerRun.Run(East + "hold Vertical 1 100\nscreen\nkey Always Run\n" + Repeat("hold Vertical 1 25 + Bite 1 1\n", 16) + "screen\n")
			.Split("> screen");
		Assert.Matches(@"Prey Life Meter: .*width:1124\.00,", screens[1]);
		float bar = float.Parse(Regex.Match(screens[2], @"Prey Life Meter: .*width:([\d.]+),").Groups[1].Value, CultureInfo.InvariantCulture) - 1024;
		Assert.InRange(bar, 15f, 35f);
	}

	// J20: a saved carcass with 5 food left beside a hungry wolf: Bite eats those 5, and the emptied carcass gives no more.
	[Fact]
	public void EmptiedCarcassFeedsNoMore()
	{
		string data = PlayerRun.Saves(PlayerRun.NewDataFolder(), "Hungry", PlayerRun.Ep1Save.Replace("health=100", "health=50")
			.Replace("save.carcasses=0\n", "save.carcasses=1\nsave.carcasses.0=SaveGameFacade+Carcass\nsave.carcasses.0.location=UnityEngine.Vector3\n"
			+ "save.carcasses.0.location.x=500\nsave.carcasses.0.location.z=502\nsave.carcasses.0.foodValue=5\n"));
		string output = PlayerRun.Run(PlayerRun.LoadSave + "frames 200\n"
			+ "click Close\nframes 100\nkey Bite\nframes 150\nobjects WolfPlayer(Clone)\n", null, data);
		Assert.DoesNotContain("Exception", output);
		Assert.InRange(Field(output.Substring(output.IndexOf("> objects WolfPlayer(Clone)")), "health"), 55f, 55.5f);
	}

	// J20 in multiplayer (hosting): Bite while walking on does not start eating, and walking on stops it; a full wolf's
	// food is stored as extra food only in single player, so here it eats on with no "You're Full!".
	[Fact]
	public void EatingWantsTheWolfStillAndStoresNoExtraFoodInMultiplayer()
	{
		string[] parts = PlayerRun.Run(MultiplayerTests.Host + "click OK\nclick Close\nhold Mouse X -1 18\nhold Vertical 1 370\nframes 10\n"
			+ "hold Vertical 1 5\nhold Vertical 1 3 + Bite 1 1\nframes 5\nobjects Carcass\nkey Bite\nframes 50\nhold Vertical 1 3\nframes 130\nobjects Carcass\n"
			+ Repeat("key Bite\nframes 230\n", 4) + "screen\nobjects WolfPlayer (Server)\nobjects Carcass\n").Split("> objects Carcass");
		Assert.DoesNotContain("Exception", string.Concat(parts));
		Assert.Contains("spawning pickup carcass", parts[0]);
		Assert.Equal(200f, Field(parts[1], "foodPoints"));
		Assert.InRange(Field(parts[2], "foodPoints"), 188f, 192f);
		Assert.Equal(0f, Field(parts[2], "ExtraFood"));
		Assert.Equal(100f, Field(parts[2], "health"));
		Assert.DoesNotContain("You're Full!", parts[2]);
		Assert.InRange(Field(parts[3], "foodPoints"), 105f, 115f);
	}

	// The population caps: a coyote area brings its flock while fewer than maxCoyotes coyotes live and none once they
	// do; no grizzly comes to a carcass while the one grizzly allowed lives.
	[Fact]
	public void PopulationCapsStopCoyoteAndGrizzlySpawns()
	{
		MissionFSM missions = (MissionFSM)new GameObject("Caps Mission Manager").AddComponent(typeof(MissionFSM));
		missions.maxCoyotes = 2;
		GameObject wolf = new GameObject("Caps Wolf"), flock = new GameObject("Caps Flock");
		missions.SetPlayerTransform(wolf.transform);
		flock.AddComponent(typeof(FlockBase));
		UnityEngine.StandIn.Engine.MakePrefab(flock);
		Animal(CreatureType.Coyote);
		Animal(CreatureType.Grizzly);
		for (int i = 0; i < 2; i++)
		{
			CreatureTrigger area = (CreatureTrigger)new GameObject("Caps Coyote Area").AddComponent(typeof(CreatureTrigger));
			area.creatureType = CreatureType.Coyote;
			area.creatureFlockPrefab = flock;
			area.creatureCount = 0;
			area.SetTriggerCreature(wolf);
			area.InstantiateCreature(true);
			Animal(CreatureType.Coyote);
		}
		Assert.Single(UnityEngine.Object.FindObjectsOfType(typeof(FlockBase)));
		missions.RegisterStandaloneCarcass(new GameObject("Caps Carcass").transform, 50, new GameObject("Caps Carcass Site"), CreatureType.Grizzly);
		Assert.Equal("Explore", missions.CurrentState().StateName());
	}

	static void Animal(CreatureType type)
	{
		((Physiology)new GameObject("Caps " + type).AddComponent(typeof(Physiology))).CreatureType = type;
	}

	// J17: the elk lay scent trails as they run; in the scent view, turning the wolf over them names the scent.
	[Fact]
	public void ScentViewNamesTheElksScent()
	{
		string output = PlayerRun.Run(East + "key Always Run\n" + Repeat("hold Vertical 1 25 + Bite 1 1\n", 8) + "key Scent Toggle\n"
			+ Repeat("hold Mouse X 1 3\nscreen\n", 30));
		Assert.DoesNotContain("Exception", output);
		Assert.Contains("box: Female Elk", output.Substring(output.IndexOf("> key Scent Toggle")));
	}
}
