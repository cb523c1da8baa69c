/*
 * Shows a centered in-game window with the player wolf's attributes, mate and puppy details and a
 * scrolling list of lifetime statistics, and lets the player rename the mate and, when allowed,
 * the pups. ToggleGUI is the single entry point in both directions: opening takes a snapshot of
 * the stats, names, play time and window size, and closing hands control back to the menu and to
 * the wolf's movement. The component's enabled flag follows the window state, so Unity calls OnGUI
 * only while the window is open, and OnGUI draws WindowFunction as window 16. Edited names are
 * written back only when Done or Return passes the name filter.
 */
using System;
using System.Collections;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

public class StatsWindow : MonoBehaviour
{
    public GUISkin guiSkin;
    /// <summary>
    /// Full width used when a mate exists; without a mate the window is 200 narrower. Only
    /// dimensions.y (400) stays fixed.
    /// </summary>
    private int windowWidth = 700;
    private Vector2 dimensions = new Vector2(700f, 400f);
    private Rect windowRect;
    public int buttonVSpace = 7;
    public bool doGUIStuff = false;
    public OptionsMenu mainMenu;
    private WolfMeters wolfPointer;

    /// <summary>
    /// Labels for the stats list; entry i is shown beside statValues[i], so the order must match
    /// the ten Add calls in ToggleGUI and the array must not grow past ten entries.
    /// </summary>
    public string[] statStrings = new[]
    {
        "Elk Hunts",
        "Cow Elk Killed",
        "Bull Elk Killed",
        "Coyotes Killed",
        "Hares Killed",
        "Carcasses Fed On",
        "Times Died",
        "Griz Defeated",
        "Strangers Survived",
        "Dispersal Encounters"
    };

    private ArrayList statValues = new ArrayList();

    private RuntimeWolfStats stats = new RuntimeWolfStats();

    private string windowTitle;

    public static StatsWindow main;

    private string gameTime;

    /// <summary>
    /// Four slots indexed by puppy registry position; filled from PuppyManager when the window
    /// opens and written back when Done is accepted.
    /// </summary>
    private string[] pupNames = new string[] { string.Empty, string.Empty, string.Empty, string.Empty };

    private Vector2 scrollPosition = Vector2.zero;
    private string mateName = string.Empty;

    public void Start()
    {
        main = this;
        mainMenu = (OptionsMenu) GetComponent(typeof(OptionsMenu));
        // Requires an object named "Wolf Displays" carrying WolfMeters when Start runs; the window
        // reads name, health, speed and walker values through it.
        wolfPointer = (WolfMeters) GameObject.Find("Wolf Displays").GetComponent(typeof(WolfMeters));
        enabled = false;
    }

    public void ToggleGUI()
    {
        // Opening branch: values are copied once here, so the open window does not show stat
        // changes until it is closed and reopened.
        if (!doGUIStuff)
        {
            stats = GlobalStated.PlayerStats;
            statValues = new ArrayList();
            statValues.Add(stats.elkHunts);
            statValues.Add(stats.cowElkKilled);
            statValues.Add(stats.bullElkKilled);
            statValues.Add(stats.coyotesKilled);
            statValues.Add(stats.haresKilled);
            statValues.Add(stats.carcassesFed);
            statValues.Add(stats.deaths);
            statValues.Add(stats.grizzliesChasedAway);
            statValues.Add(stats.strangerWolfSurvivals);
            statValues.Add(stats.dispersalMateEncounters);
            // Play time is rounded up to whole seconds; e.g. 3724.2 becomes 3725, which TimeSpan
            // prints as 01:02:05.
            var time = TimeSpan.FromSeconds(Mathf.Ceil(stats.timeInGame));
            if (WolfWalker.singleton.mate)
            {
                mateName = ((Physiology) WolfWalker.singleton.mate.GetComponent(typeof(Physiology))).creatureName;
                windowTitle = "Your Pack Stats";
                // With a mate the window is 700 wide to fit the mate column; otherwise it is 500.
                dimensions.x = windowWidth;
            }
            else
            {
                windowTitle = "Your Wolf Stats";
                dimensions.x = windowWidth - 200;
            }

            if (LoadSaveGame.loadTarget == WQEpisode.WE_2 &&
                TrainPupsMission.Main.MissionIsUnlocked)
                pupNames = PuppyManager.GetNames();
            Debug.Log(dimensions.x);
            // Centers the window; e.g. on a 1920x1080 screen without a mate, x = 960 - 250 = 710
            // and y = 540 - 200 = 340.
            windowRect = new Rect(Screen.width / 2 - dimensions.x / 2, Screen.height / 2 - dimensions.y / 2, dimensions.x,
                dimensions.y);
            gameTime = time.ToString();
            doGUIStuff = true;
        }
        else
        {
            // Closing also returns control to the wolf's movement by re-enabling the first
            // WolfWalker found.
            doGUIStuff = false;
            mainMenu.childOpen = false;
            ((WolfWalker) FindObjectOfType(typeof(WolfWalker))).enabled = true;
        }

        enabled = doGUIStuff;
    }

    public void OnGUI()
    {
        GUI.skin = guiSkin;
        // The same id 16 is focused and raised every frame so the stats window stays above other
        // windows; WindowFunction ignores any other id.
        windowRect = GUI.Window(16, windowRect, WindowFunction, windowTitle);
        GUI.FocusWindow(16);
        GUI.BringWindowToFront(16);
    }

    public void WindowFunction(int windowID)
    {
        if (windowID != 16) return;
        // The left block pairs a right-aligned column of captions with a column of values; the
        // rows line up because both columns add their rows in the same order.
        GUILayout.Space(40);
        GUILayout.BeginHorizontal();
        GUILayout.BeginVertical();
        GUILayout.Space(10);
        GUILayout.BeginHorizontal(GUILayout.Width(dimensions.x * 0));
        GUILayout.BeginVertical();
        GUILayout.BeginHorizontal();
        GUILayout.FlexibleSpace();
        GUILayout.Label("Wolf Name:", "small_text");
        GUILayout.EndHorizontal();
        GUILayout.BeginHorizontal();
        GUILayout.FlexibleSpace();
        GUILayout.Label("Health:", "small_text");
        GUILayout.EndHorizontal();
        GUILayout.BeginHorizontal();
        GUILayout.FlexibleSpace();
        GUILayout.Label("Experience:", "small_text");
        GUILayout.EndHorizontal();
        GUILayout.BeginHorizontal();
        GUILayout.FlexibleSpace();
        GUILayout.Label("Strength:", "small_text");
        GUILayout.EndHorizontal();
        GUILayout.BeginHorizontal();
        GUILayout.FlexibleSpace();
        GUILayout.Label("Stamina:", "small_text");
        GUILayout.EndHorizontal();
        GUILayout.BeginHorizontal();
        GUILayout.FlexibleSpace();
        GUILayout.Label("Speed:", "small_text");
        GUILayout.EndHorizontal();
        GUILayout.BeginHorizontal();
        GUILayout.FlexibleSpace();
        GUILayout.Label("Time in Game:", "small_text");
        GUILayout.EndHorizontal();
        GUILayout.EndVertical();
        GUILayout.Space(3);
        GUILayout.BeginVertical();
        GUILayout.BeginHorizontal();
        GUILayout.Label(wolfPointer.GetName(), "small_text");
        GUILayout.EndHorizontal();
        GUILayout.BeginHorizontal();
        GUILayout.Label(string.Empty + wolfPointer.phys.health, "small_text");
        GUILayout.EndHorizontal();
        GUILayout.BeginHorizontal();
        // The ",0" is a zero alignment width, so Experience prints with default number formatting.
        GUILayout.Label(string.Format("{0,0}", PhysiologyBase.Experience), "small_text");
        GUILayout.EndHorizontal();
        GUILayout.BeginHorizontal();
        // Strength is the sum of bite damage and sustained damage per second, e.g. 10 + 2.5 prints
        // 12.5.
        GUILayout.Label(string.Format("{0:0.0}", wolfPointer.walker.initialBiteDamage + wolfPointer.walker.sustainedDamagePerSecond),
            "small_text");
        GUILayout.EndHorizontal();
        GUILayout.BeginHorizontal();
        // Stamina is shown as the percentage by which the energy modifier is below 1, e.g. 0.8
        // gives (0.8 - 1) * -100 = 20.0.
        GUILayout.Label(string.Format("{0:0.0}", (wolfPointer.phys.staminaEnergyModifier - 1) * -100), "small_text");
        GUILayout.EndHorizontal();
        GUILayout.BeginHorizontal();
        GUILayout.Label(string.Format("{0:0.0}", wolfPointer.GetSpeed()), "small_text");
        GUILayout.EndHorizontal();
        GUILayout.BeginHorizontal();
        GUILayout.Label(gameTime, "small_text");
        GUILayout.EndHorizontal();
        GUILayout.EndVertical();
        GUILayout.EndHorizontal();
        GUILayout.EndVertical();
        GUILayout.Space(20);
        GUILayout.BeginVertical();
        if (WolfWalker.singleton.mate)
        {
            GUILayout.BeginHorizontal();
            GUILayout.Label("Mate");
            GUILayout.FlexibleSpace();
            GUILayout.EndHorizontal();
            GUILayout.BeginHorizontal();
            GUILayout.Label("Name", GUILayout.Width(80));
            GUILayout.Space(20);
            GUILayout.Label("Health");
            GUILayout.EndHorizontal();
            GUILayout.BeginHorizontal();
            // Edits go into mateName only, capped at 8 characters; the mate's Physiology and name
            // display change only when Done is accepted.
            mateName = GUILayout.TextField(mateName, 8, "textfield_small", GUILayout.Width(80));
            GUILayout.Space(24);
            GUILayout.Label(string.Format("{0:0}", ((Physiology)WolfWalker.singleton.mate.GetComponent(typeof(Physiology))).health), "small_text");
            GUILayout.EndHorizontal();
            GUILayout.Space(3);
        }

        if (LoadSaveGame.loadTarget == WQEpisode.WE_2 &&
            TrainPupsMission.Main.MissionIsUnlocked)
        {
            GUILayout.Space(5);
            GUILayout.BeginHorizontal();
            GUILayout.FlexibleSpace();
            GUILayout.Label("Puppies");
            GUILayout.FlexibleSpace();
            GUILayout.EndHorizontal();
            GUILayout.BeginHorizontal();
            GUILayout.Label("\nName", GUILayout.Width(80));
            GUILayout.Space(20);
            GUILayout.Label("\nHealth", GUILayout.Width(50));
            GUILayout.Space(20);
            GUILayout.Label("Weight\n(max. 15 lbs.)");
            GUILayout.EndHorizontal();
            GUILayout.Space(5);
            GUILayout.BeginHorizontal();
            GUILayout.BeginVertical();
            // Rows follow PuppyRegistry order and reuse pupNames at the same index.
            for (int i = 0; i < PuppyBrains.PuppyRegistry.Count; i++)
            {
                var pup = PuppyBrains.PuppyRegistry[i];
                GUILayout.BeginHorizontal();
                // Names are editable text fields only while pups can be named; otherwise they are
                // read-only labels.
                if (Ep2MissionManager.CanNamePups)
                    pupNames[i] = GUILayout.TextField(pupNames[i], 8, "textfield_small", GUILayout.Width(80));
                else
                    GUILayout.Label(pupNames[i], "small_text", GUILayout.Width(80));
                GUILayout.Space(24);
                // Health rounds to a whole number (87.6 shows 88) and weight to one optional
                // decimal (7.0 shows 7, 12.34 shows 12.3).
                GUILayout.Label(pup.Health.ToString("0"), "small_text", GUILayout.Width(50));
                GUILayout.Space(20);
                GUILayout.Label(pup.Weight.ToString("0.#"), "small_text");
                GUILayout.EndHorizontal();
                GUILayout.Space(3);
            }

            GUILayout.EndVertical();
            GUILayout.EndHorizontal();
            GUILayout.Space(10);
            GUILayout.BeginHorizontal();
            GUILayout.FlexibleSpace();
            GUILayout.Label("Total Pack Affinity:", "small_text");
            GUILayout.Space(3);
            GUILayout.Label(string.Empty + PuppyManager.PackAffinity, "small_text");
            GUILayout.FlexibleSpace();
            GUILayout.EndHorizontal();
        }

        GUILayout.EndVertical();
        GUILayout.Space(20);
        GUILayout.BeginVertical();
        scrollPosition = GUILayout.BeginScrollView(scrollPosition);
        GUILayout.BeginVertical();
        for (int i = 0; i < statStrings.Length; i++)
        {
            GUILayout.BeginHorizontal();
            GUILayout.FlexibleSpace();
            GUILayout.Label(statStrings[i] + ":", "small_text");
            GUILayout.Space(3);
            GUILayout.Label(statValues[i] + string.Empty, "small_text");
            GUILayout.Space(10);
            GUILayout.EndHorizontal();
        }

        GUILayout.EndVertical();
        GUILayout.EndScrollView();
        GUILayout.EndVertical();
        GUILayout.EndHorizontal();
        GUILayout.Space(20);
        GUILayout.BeginHorizontal();
        GUILayout.FlexibleSpace();
        // Clicking Done and releasing the Return key both submit.
        if (GUILayout.Button("Done", GUILayout.Width(60)) ||
            (Event.current.keyCode == KeyCode.Return && Event.current.type == EventType.KeyUp))
        {
            var namesAccepted = true;
            // Marks the event as used so later GUI code does not also react to it.
            Event.current.Use();

            // When filtering is on, any name that Lexicon.FilteredName changes is replaced in its
            // field and namesAccepted drops to false, so the window stays open showing the
            // replacement instead of saving it, and the player must submit again.
            if (Lexicon.FilterNamesInSP)
            {
                if (WolfWalker.singleton.mate && mateName != Lexicon.FilteredName(mateName))
                {
                    mateName = Lexicon.FilteredName(mateName);
                    namesAccepted = false;
                }

                if (LoadSaveGame.loadTarget == WQEpisode.WE_2 &&
                    TrainPupsMission.Main.MissionIsUnlocked && Ep2MissionManager.CanNamePups)
                {
                    // All four pup slots are checked, including any that have no registered pup.
                    for (int i = 0; i < pupNames.Length; i++)
                    {
                        if (pupNames[i] != Lexicon.FilteredName(pupNames[i]))
                        {
                            pupNames[i] = Lexicon.FilteredName(pupNames[i]);
                            namesAccepted = false;
                        }
                    }
                }
            }

            if (namesAccepted)
            {
                if (WolfWalker.singleton.mate)
                {
                    ((Physiology) WolfWalker.singleton.mate.GetComponent(typeof(Physiology))).creatureName = mateName;
                    ((PlayerNameDisplay) WolfWalker.singleton.mate.GetComponent(typeof(PlayerNameDisplay))).wolfName = mateName;
                }

                if (LoadSaveGame.loadTarget == WQEpisode.WE_2 &&
                    TrainPupsMission.Main.MissionIsUnlocked && Ep2MissionManager.CanNamePups)
                    PuppyManager.SetNames(pupNames);
                // Checked before ToggleGUI because closing clears mainMenu.childOpen, which would
                // otherwise hide that the menu has to come back.
                if (mainMenu.childOpen) mainMenu.enabled = true;
                ToggleGUI();
            }
        }

        GUILayout.FlexibleSpace();
        GUILayout.EndHorizontal();
        GUILayout.Space(15);
    }

    public void Main()
    {
    }
}
