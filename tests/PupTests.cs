using System.IO;
using Xunit;
using static PlayerRun;

// J21, J33: the pups in the second map. A litter is born at the den when Train Pups begins, after Mark Territory;
// these runs take the pups from an episode-2 save as the game writes it, in Train Pups at the Cottonwood Den: Dot,
// hungry, 6 units ahead of the wolf, and Max further north-east; the wolf has a full extra-food reserve and a mate.
public class PupTests
{
	// The loaded mission shows its dialogs again: the litter's names, then (Dot being hungry) Hungry Pups.
	const string Dialogs = "click Name Pups\nclick OK\n";
	const string Menu = "frames 3\nclick Single Player\nclick Slough Creek\nclick Pups\nclick Load\nframes 10\nclick OK\nkey space\nframes 5\n" + Dialogs;
	// Up to Dot, close enough to pick her up and feed her.
	const string ToDot = Menu + "hold Vertical 1 58\nframes 2\n";

	internal static string Save(string dotHealth, string dotFood) => "save=SaveGameFacade2\nsave.episode=WE_2\nsave.pcData=SaveGameFacade2+PCData\n"
		+ "save.pcData.wolf=SaveGameFacade2+Wolf\nsave.pcData.wolf.extraFood=1\nsave.pcData.wolf.location=UnityEngine.Vector3\n"
		+ "save.pcData.wolf.location.x=500\nsave.pcData.wolf.location.z=500\nsave.pcData.wolf.rotation=UnityEngine.Quaternion\n"
		+ "save.pcData.wolf.rotation.w=1\nsave.pcData.wolf.name=Luna\nsave.pcData.wolf.health=100\nsave.pcData.wolf.energy=100\n"
		+ "save.pcData.wolf.size=1\nsave.pcData.mate=SaveGameFacade2+MateData\nsave.pcData.mate.wolf=SaveGameFacade2+Wolf\n"
		+ "save.pcData.mate.wolf.name=Sky\nsave.pcData.stats=RuntimeWolfStats\nsave.pcData.npcsMetData=0\nsave.carcasses=0\n"
		+ "save.strangerWolves=0\nsave.den=Cottonwood%20Den\nsave.missionStatus=3%7C3%7C1%7C1%7C1%7C1%7C0%7C0%7C0\nsave.pups=2\n"
		+ Pup(0, "Dot", "Female", 500, 506, dotHealth, dotFood, "2") + Pup(1, "Max", "Male", 530, 530, "100", "30", "3");

	static string Pup(int i, string name, string sex, int x, int z, string health, string food, string weight)
	{
		string p = "save.pups." + i;
		return p + "=SaveGameFacade2+Wolf\n" + p + ".location=UnityEngine.Vector3\n" + p + ".location.x=" + x + "\n" + p + ".location.z=" + z + "\n"
			+ p + ".rotation=UnityEngine.Quaternion\n" + p + ".rotation.w=1\n" + p + ".name=" + name + "\n" + p + ".sex=" + sex + "\n"
			+ p + ".health=" + health + "\n" + p + ".energy=" + food + "\n" + p + ".size=" + weight + "\n";
	}

	static string Run(string script, string data = null, string save = null)
	{
		if (data == null)
			data = Saves(PlayerRun.NewDataFolder(), "Pups", save ?? Save("80", "5"));
		string output = PlayerRun.Run(script, null, data, true);
		Assert.DoesNotContain("Exception", output);
		return output;
	}

	// J21: Bite on the pup lifts it into the wolf's mouth and it goes where the wolf goes; Bite again puts it down on the
	// ground there. Beside it the hint to feed shows; F brings food up for it (a third of the reserve), it eats, gains
	// health and weight, and "+10" rises over the wolf for two seconds with the points counted. The mate leaves the
	// targeted pup alone.
	[Fact]
	public void PupIsCarriedPutDownAndFedForPoints()
	{
		string output = Run(ToDot + "screen\nkey Bite\nframes 80\nobjects Wolf Pup(Clone)\nobjects WolfPlayer(Clone)\nhold Mouse X 1 20\n"
			+ "hold Vertical 1 50\nkey Bite\nframes 85\nobjects Wolf Pup(Clone)\nobjects WolfPlayer(Clone)\nscreen\nkey f\nframes 110\nscreen\n"
			+ "objects Wolf Pup(Clone)\nobjects WolfPlayer(Clone)\nframes 100\nscreen\n");
		string[] screens = output.Split("> screen");
		Assert.DoesNotContain("Press F to feed pup", screens[1]);
		Assert.Contains("guitext Prey Name: Dot", screens[1]);
		Assert.Contains("Wolf Pup(Clone) (500.0, 0.1, 504.6)", Object(output, "Wolf Pup(Clone)"));
		Assert.Contains("Pup = <Wolf Pup(Clone)>", Object(output, "WolfPlayer(Clone)"));
		Assert.Contains("Wolf Pup(Clone) (503.9, 0.1, 503.9)", Object(output, "Wolf Pup(Clone)", 2));
		Assert.Contains("Pup = null", Object(output, "WolfPlayer(Clone)", 2));
		Assert.Contains("box: Press F to feed pup", screens[2]);
		Assert.Contains("box: +10\n", screens[3]);
		Assert.Contains("guitext Experience: 10\n", screens[3]);
		string fed = Object(output, "Wolf Pup(Clone)", 3);
		Assert.Contains("health = 86.6", fed);
		Assert.Contains("food = 10.8", fed);
		Assert.Contains("ExtraFood = 0.666", Object(output, "WolfPlayer(Clone)", 3));
		Assert.DoesNotContain("+10", screens[4]);
	}

	// J21: with a tenth of the reserve left, F feeds the pup that tenth and stops as the reserve runs out at 0.
	[Fact]
	public void FeedingStopsWhenTheReserveRunsOut()
	{
		string output = Run(ToDot + "key f\nframes 110\nobjects Wolf Pup(Clone)\nobjects WolfPlayer(Clone)\n", null,
			Save("80", "5").Replace("extraFood=1\n", "extraFood=0.1\n"));
		Assert.Contains("ExtraFood = 0\n", Object(output, "WolfPlayer(Clone)"));
		Assert.Contains("food = 6.6", Object(output, "Wolf Pup(Clone)"));
	}

	// J33, J21: the stats window lists the restored pups with their health and weight; a howl is answered by every pup in
	// earshot and raises the pack's affinity. A name the filter changes comes back filtered for a second Done; the pups
	// carry the names into the next save, which brings them back named, with what they had eaten and weighed.
	[Fact]
	public void StatsListThePupsAndTheirNamesGoIntoTheNextSave()
	{
		string data = Saves(PlayerRun.NewDataFolder(), "Pups", Save("80", "5"));
		string output = Run(Menu + "hold Vertical 1 5\nframes 5\nkey Howl\nframes 20\nobjects Wolf Pup(Clone)\nframes 150\nkey Options\nclick Pack Stats\nscreen\n"
			+ "type 2 Shitface\ntype 3 Rex\nclick Done\nscreen\nclick Done\nclick Save Game\ntype Named\nkey return\nframes 2\n", data);
		string[] screens = output.Split("> screen");
		
		Assert.Contains("label: Puppies\n  label: \\nName\n  label: \\nHealth\n  label: Weight\\n(max. 15 lbs.)\n  field #2: \"Dot\"\n  label: 80\n"
			+ "  label: 2\n  field #3: \"Max\"\n  label: 100\n  label: 3\n  label: Total Pack Affinity:\n  label: 0.2\n", screens[1]);
		Assert.Contains("field #2: \"****face\"\n", screens[2]);
		string saved = File.ReadAllText(Path.Combine(data, "Saves", "Named.wolfquest"));
		Assert.Contains("save.pups=2\n", saved);
		Assert.Contains("save.pups.0.name=%2A%2A%2A%2Aface\n", saved);
		Assert.Contains("save.pups.1.name=Rex\n", saved);
		Assert.Contains("save.pups.1.sex=Male\n", saved);

		string loaded = Run("frames 3\nclick Single Player\nclick Slough Creek\nclick Named\nclick Load\nframes 10\nclick OK\nkey space\nframes 5\n"
			+ Dialogs + "key Options\nclick Pack Stats\nscreen\nobjects Wolf Pup(Clone)\n", data);
		Assert.Contains("field #2: \"****face\"\n  label: 80\n  label: 2\n  field #3: \"Rex\"\n  label: 100\n  label: 3\n", loaded);
		Assert.Contains("creatureName = \"****face\"", Object(loaded, "Wolf Pup(Clone)"));
	}

	// J21: a pup that starves in the wolf's mouth is put down first and then dies; only the other pup is left in the
	// stats, and the wolf's mouth is free again.
	[Fact]
	public void StarvingPupDiesInTheMouthAndIsPutDown()
	{
		string output = Run(ToDot + "key Bite\nframes 80\nobjects WolfPlayer(Clone)\nframes 200\nobjects WolfPlayer(Clone)\nobjects Wolf Pup(Clone)\n"
			+ "key Options\nclick Pack Stats\nscreen\n", null, Save("3", "0"));
		Assert.Contains("Pup = <Wolf Pup(Clone)>", Object(output, "WolfPlayer(Clone)"));
		Assert.Contains("Pup = null", Object(output, "WolfPlayer(Clone)", 2));
		Assert.Contains("Wolf Pup(Clone) (530.0", Object(output, "Wolf Pup(Clone)"));
		Assert.Contains("label: Weight\\n(max. 15 lbs.)\n  field #2: \"Max\"\n  label: 100\n  label: 3\n  label: Total Pack Affinity:", output);
	}
}
