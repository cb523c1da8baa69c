using System;
using System.Globalization;
using UnityEngine;
using Xunit;
using static PlayerRun;

// J14, J15, J35, J36: the player's wolf in the first map, driven from the menu's new game: moving, signals, resting, death.
public class WolfTests
{
	// Past the flyby, with the keyboard legend closed so the cursor locks and steers.
	const string Play = PlayerRun.Flyby + "click Close\n";
	const string Wolf = "objects WolfPlayer(Clone)\nobjects Wolf_lobone\n";

	static float Number(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

	// What the player printed after the flyby.
	static string Mine(string output) { return output.Substring(output.IndexOf("> click Close")); }

	// x, y, z and heading of the first object of that name that "objects NAME" printed in a part of the output.
	static float[] Place(string part, string name = "WolfPlayer(Clone)")
	{
		int at = part.IndexOf("\n" + name + " (") + name.Length + 3;
		string[] p = part.Substring(at, part.IndexOf(')', at) - at).Split(',');
		at = part.IndexOf("rotation (", at) + 10;
		string[] r = part.Substring(at, part.IndexOf(')', at) - at).Split(',');
		return new float[] { Number(p[0]), Number(p[1]), Number(p[2]), Number(r[1]) };
	}

	// J14: Vertical trots forward and backs up, Shift stalks, Always Run gallops, the turn keys (left as far as right) and the
	// mouse turn in place until "," frees the cursor, Leap jumps ahead; the actions and the gait clips follow, and energy pays
	// for the leap.
	[Fact]
	public void VerticalShiftAlwaysRunTurnKeysMouseAndLeapMoveTheWolf()
	{
		string[] parts = PlayerRun.Run(Play + "hold Vertical 1 50\n" + Wolf + "hold left shift 1 50 + Vertical 1 50\n" + Wolf
			+ "key Always Run\nhold Vertical 1 50\n" + Wolf + "hold Vertical -1 50\n" + Wolf + "frames 5\nhold Horizontal 1 49\n" + Wolf
			+ "hold Mouse X 1 20\n" + Wolf + "key ,\nhold Mouse X 1 20\n" + Wolf + "key ,\nkey Leap\nframes 10\n" + Wolf + "frames 60\n" + Wolf
			+ "hold Horizontal -1 49\n" + Wolf)
			.Split("> hold ");
		Assert.DoesNotContain("Exception", string.Join("", parts));
		float[] trot = Place(parts[1]), stalk = Place(parts[2]), gallop = Place(parts[3]), back = Place(parts[4]);
		Assert.Equal("Trot", Field(parts[1], "currentAction"));
		Assert.Contains("playing Trot speed 0.4 layer 0", parts[1]);
		Assert.Equal("Stalk", Field(parts[2], "currentAction"));
		Assert.Contains("playing Trot speed 0.2 layer 0", parts[2]);
		Assert.Equal("Gallop", Field(parts[3], "currentAction"));
		Assert.Contains("playing Gallop speed 0.8 layer 0", parts[3]);
		Assert.Equal("Backwards", Field(parts[4], "currentAction"));
		Assert.Contains("playing Trot speed -0.1 layer 0", parts[4]);
		// 4, 2, 8 and -1 units a second, straight ahead (north) at the start.
		Assert.InRange(trot[2] - 500, 3.7f, 4.1f);
		Assert.InRange(stalk[2] - trot[2], 1.8f, 2.3f);
		Assert.InRange(gallop[2] - stalk[2], 7.7f, 8.4f);
		Assert.InRange(back[2] - gallop[2], -1.2f, -0.8f);
		Assert.Equal(500f, gallop[0]);
		// Keys turn in place; so does the mouse, until "," unlocks the cursor.
		float[] keys = Place(parts[5]), mouse = Place(parts[6]), unlocked = Place(parts[7]);
		Assert.Contains("playing Turn_right", parts[5]);
		Assert.InRange(keys[3], 30f, 120f);
		Assert.Equal(back[2], keys[2]);
		Assert.Equal("TurnInPlace", Field(parts[6], "currentAction"));
		Assert.InRange(mouse[3] - keys[3], 50f, 120f);
		Assert.Equal(mouse[3], unlocked[3]);
		// The standing leap arcs up and lands 4 units ahead along the heading.
		string[] leap = parts[7].Split("> key Leap")[1].Split("> frames 60");
		Assert.Contains("playing Lunge_forward_leap_on_place speed 1 layer 1", leap[0]);
		float[] landed = Place(leap[1]);
		double heading = mouse[3] * Math.PI / 180;
		Assert.InRange(landed[0] - mouse[0], 4 * Math.Sin(heading) - 0.1, 4 * Math.Sin(heading) + 0.1);
		Assert.InRange(landed[2] - mouse[2], 4 * Math.Cos(heading) - 0.1, 4 * Math.Cos(heading) + 0.1);
		Assert.InRange(Number(Field(leap[1], "energy")), 84f, 86f);
		// The left key turns back as far as the right one turned.
		Assert.Equal(keys[3], (mouse[3] - Place(parts[8])[3] + 360) % 360, 1);
	}

	// J15: Howl plays its clip and sound and ends in Idle; Wag Tail wags; Bow is for multiplayer only.
	[Fact]
	public void HowlAndWagTailPlayTheirClipsAndBowWaitsForMultiplayer()
	{
		string output = PlayerRun.Run(Play + "hold Vertical 1 5\nframes 5\nkey Howl\n" + Wolf + "objects WolfBite\nframes 150\n" + Wolf
			+ "key Wag Tail\nframes 5\n" + Wolf + "frames 200\n" + Wolf + "key Bow\n" + Wolf);
		Assert.DoesNotContain("Exception", output);
		string[] parts = Mine(output).Split("> frames ");
		Assert.Equal("Howl", Field(parts[1], "currentAction"));
		Assert.Equal("True", Field(parts[1], "isHowling"));
		Assert.Contains("playing Howl speed 0.6 layer 1", parts[1]);
		Assert.Contains("clip = <howl>", parts[1].Substring(parts[1].IndexOf("objects WolfBite")));
		Assert.Equal("Idle", Field(parts[2], "currentAction"));
		Assert.Equal("False", Field(parts[2], "isHowling"));
		Assert.Equal("True", Field(parts[3], "isWagging"));
		Assert.Contains("playing Tail_motion", parts[3]);
		string[] bow = parts[4].Split("> key Bow");
		Assert.Equal("False", Field(bow[0], "isWagging"));
		Assert.Equal("Idle", Field(bow[1], "currentAction"));
		Assert.DoesNotContain("playing Crouch_only", bow[1]);
	}

	// J35: standing idle offers a rest with the current time greyed out; Cancel waits for the next stop; a chosen time
	// counts down, then comes, with the energy back, and the next offer greys it out.
	[Fact]
	public void IdleWolfIsOfferedRestThatAdvancesTheTimeOfDay()
	{
		string[] parts = PlayerRun.Run(Play + "key Leap\nframes 1100\nscreen\nclick Cancel\nframes 100\nscreen\nhold Vertical 1 2\nframes 1100\nscreen\n"
			+ "click Dusk\nframes 100\nscreen\nframes 200\nscreen\nobjects Sun\n" + Wolf + "hold Vertical 1 2\nframes 1100\nscreen\n").Split("> screen");
		Assert.DoesNotContain("Exception", string.Join("", parts));
		Assert.Contains("label: Do you want to rest?", parts[1]);
		Assert.Contains("label: Sleep Until:", parts[1]);
		Assert.Contains("button: Day [disabled]", parts[1]);
		Assert.Contains("button: Dusk\n", parts[1]);
		Assert.DoesNotContain("rest?", parts[2]);
		Assert.Contains("label: Do you want to rest?", parts[3]);
		string[] countdown = parts[4].Split("> frames 200");
		Assert.Contains("label: Resting...", countdown[0]);
		Assert.DoesNotContain("theDayTime = dusk", countdown[0]);
		Assert.Contains("theDayTime = dusk", countdown[1]);
		// The sun is on its way to dusk, no longer at the afternoon's place.
		Assert.Contains("\nSun (", parts[5]);
		Assert.DoesNotContain("rotation (50.0, 155.0, 0.0)", parts[5].Substring(parts[5].IndexOf("\nSun (")));
		Assert.DoesNotContain("Resting...", parts[5]);
		Assert.Equal("100", Field(parts[5], "energy"));
		Assert.Contains("button: Day\n", parts[6]);
		Assert.Contains("button: Dusk [disabled]", parts[6]);
	}

	// J36: the "Death" message (keypad 4 in the editor) fells the wolf, tired by two leaps, the camera watches from the observer point, and a new
	// wolf starts 10 units west with full meters; the dead one goes.
	[Fact]
	public void DeathFellsTheWolfAndANewOneRespawnsInsideTheFence()
	{
		string output = PlayerRun.Run(Play + "key Leap\nhold Vertical 1 60\nkey Leap\nhold Vertical 1 50\nkey [4]\nframes 20\n" + Wolf + "frames 500\nobjects Main Camera\n"
			+ "frames 500\nobjects\n" + Wolf + "screen\n", null, null, true);
		Assert.DoesNotContain("Exception", output);
		string[] parts = Mine(output).Split("> frames ");
		float[] dead = Place(parts[1]), observer = Place(parts[2], "Main Camera");
		Assert.Contains("playing Fall_down_die", parts[1]);
		Assert.Contains("lastOneShot = <fall>", parts[1]);
		Assert.InRange(observer[0] - dead[0], -0.2f, 0.2f);
		Assert.InRange(observer[1] - dead[1], 5.8f, 6.2f);
		Assert.InRange(observer[2] - dead[2], -10.2f, -9.8f);
		string[] after = parts[3].Split("> objects WolfPlayer(Clone)");
		Assert.Single(after[0].Split("\nWolfPlayer(Clone) (")[1..]);
		float[] reborn = Place(after[1]);
		Assert.Equal(dead[0] - 10, reborn[0]);
		Assert.Equal(dead[2], reborn[2]);
		Assert.Equal("100", Field(after[1], "health"));
		Assert.Equal("Idle", Field(after[1], "currentAction"));
		Assert.Contains("guitexture Health Meter: newhealth0010", after[1]);
		Assert.Contains("guitexture Energy Meter: newstrength0010", after[1]);
	}

	// J36 with a mate, who brings no dialog whose close flies the camera back: after a death the new wolf's camera flies back
	// by itself from the flyby's start (space skips the long leg) to 3 behind the new wolf.
	[Fact]
	public void MatedWolfsCameraFliesBackToItAfterARespawn()
	{
		string data = Saves(NewDataFolder(), "Pack", Ep1Save + "save.pcData.mate=SaveGameFacade+MateData\nsave.pcData.mate.wolf=SaveGameFacade+Wolf\nsave.pcData.mate.wolf.name=Sky\n");
		string output = PlayerRun.Run(PlayerRun.LoadSave + "frames 200\n"
			+ "click Close\nkey [4]\nframes 1020\nkey space\nframes 300\nobjects Cameras\n" + Wolf, null, data, true);
		Assert.DoesNotContain("Exception", output);
		Assert.Contains("Cameras (490.0, 1.1, 497.0)", output);
		Assert.Equal("True", Field(output, "cameraTargetIsOn"));
	}

	// Moving costs one health point a minute; standing costs nothing, nor does walking cost energy.
	[Fact]
	public void HealthDrainsAPointAMinuteOnlyWhileMoving()
	{
		string[] parts = PlayerRun.Run(Play + "hold Vertical 1 2990\n" + Wolf + "hold Vertical 1 20\n" + Wolf + "frames 3100\n" + Wolf)
			.Split("> objects WolfPlayer(Clone)");
		Assert.Equal("100", Field(parts[1], "health"));
		Assert.Equal("99", Field(parts[2], "health"));
		Assert.Equal("100", Field(parts[2], "energy"));
		Assert.Equal("99", Field(parts[3], "health"));
	}

	// The customizer's speed bonus sets the gallop: speed 0.75 gallops at 8 + 0.5 * 4 = 10, speed 0.25 at 8 - 0.1 * 4 = 7.6.
	[Theory]
	[InlineData("0.75", 10f)]
	[InlineData("0.25", 7.6f)]
	public void GallopSpeedFollowsTheSpeedBonus(string speed, float gallop)
	{
		string script = PlayerRun.Flyby.Replace("click New Game\n", "click New Game\nslide 5 " + speed + "\n") + "click Close\nkey Always Run\n"
			+ "hold Vertical 1 50\nframes 5\nobjects WolfPlayer(Clone)\n";
		string output = PlayerRun.Run(script);
		Assert.Equal(gallop, Number(Field(output, "maxRunSpeed")), 3);
		Assert.Equal(gallop, Place(output)[2] - 500, 1);
	}

	// The wolf keeps to the terrain as it climbs, and once leaps have tired it out it leaps no more; its energy comes back
	// a point a second.
	[Fact]
	public void WolfKeepsToTheTerrainAndTiresFromLeaping()
	{
		string leaps = "";
		for (int i = 0; i < 8; i++) leaps += "key Leap\nframes 60\n";
		string[] parts = PlayerRun.Run(Play + "key Always Run\nhold Vertical 1 2000\nframes 5\n" + Wolf + "key Always Run\n" + leaps + Wolf
			+ "key Leap\nframes 60\n" + Wolf).Split("> objects WolfPlayer(Clone)");
		// 320 units up a slope of 12 in 500 from z = 500.
		float[] climbed = Place(parts[1]);
		Assert.Equal(820f, climbed[2], 0);
		Assert.Equal((climbed[2] - 500) * 12 / 500, climbed[1], 1);
		float energy = Number(Field(parts[2], "energy"));
		Assert.InRange(energy, 0f, 20f);
		Assert.Equal(Place(parts[2])[2], Place(parts[3])[2]);
		Assert.InRange(Number(Field(parts[3], "energy")) - energy, 1.2f, 1.3f);
	}

	// J14: four standing leaps tire the wolf below half its energy; it trots on at once all the same, 4 units a second, while
	// its energy comes back.
	[Fact]
	public void TiredWolfGetsItsEnergyBackAndTrotsOn()
	{
		string[] parts = PlayerRun.Run(Play + "key Leap\nframes 60\nkey Leap\nframes 60\nkey Leap\nframes 60\nkey Leap\nframes 60\n" + Wolf
			+ "hold Vertical 1 50\n" + Wolf).Split("> objects WolfPlayer(Clone)");
		float energy = Number(Field(parts[1], "energy"));
		Assert.InRange(energy, 30f, 50f);
		Assert.Equal("Trot", Field(parts[2], "currentAction"));
		Assert.InRange(Place(parts[2])[2] - Place(parts[1])[2], 3.7f, 4.1f);
		Assert.True(Number(Field(parts[2], "energy")) > energy);
	}

	public class DeathWatch : MonoBehaviour
	{
		public int deaths;
		public float health = -1;
		public void Death() { deaths++; }
		public void SetHealthPercentage(object fraction) { health = (float)fraction; }
	}

	// Damage stops health at exactly 0 and kills once, on that hit; the meters hear the fraction; the dead do not recover.
	[Fact]
	public void DamageStopsAtExactlyZeroAndKillsOnce()
	{
		GameObject wolf = new GameObject("wolf");
		Physiology phys = (Physiology)wolf.AddComponent(typeof(Physiology));
		DeathWatch watch = (DeathWatch)wolf.AddComponent(typeof(DeathWatch));
		GameObject model = new GameObject("model");
		model.transform.parent = wolf.transform;
		DeathWatch modelWatch = (DeathWatch)model.AddComponent(typeof(DeathWatch));
		phys.Damage(99.5f);
		phys.Update();
		Assert.Equal(0.5f, phys.health);
		Assert.Equal(0.005f, watch.health, 5);
		Assert.Equal(0, watch.deaths);
		phys.Damage(30);
		Assert.Equal(0f, phys.health);
		Assert.Equal(1, watch.deaths);
		Assert.Equal(1, modelWatch.deaths);
		phys.Damage(5);
		phys.Recover(20);
		phys.Update();
		Assert.Equal(0f, phys.health);
		Assert.Equal(0f, watch.health);
		Assert.Equal(1, watch.deaths);
		phys.UseEnergy(150);
		Assert.Equal(0f, phys.energy);
		Assert.True(phys.isLowEnergy());
	}
}
