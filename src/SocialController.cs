/*
 * Runs a turn-based encounter between the player wolf and one NPC wolf. The encounter is either a
 * territorial standoff that can end in damage, death or flight, or an affiliative courtship that
 * can end in a mate. Init caches both wolves' components and sets up their animation layers;
 * StartSocialEncounter then freezes the player and picks the mission type and the NPC's starting
 * level. Update moves a state machine each frame: OnGUI buttons set playerAction, the action
 * method poses the wolf and shifts npcBehaviorLevel, UpdateAnimation waits out the poses, and
 * CheckStatus either ends the encounter or hands over the turn. ReturnToWorld restores control and
 * reports the outcome upward.
 */
using System.Collections;
using System;
using UnityEngine;

using Boo.Lang.Runtime;
using UnityScript.Lang;

/// <summary>
/// Expects a child named PlayerPos where the player is placed and a child named CamTarget for the
/// camera. Both wolves need a child named Wolf whose Animation holds every clip Init configures; a
/// clip name the Animation lacks makes Init fail on the first write to it.
/// </summary>
[System.Serializable]
public class SocialController : MonoBehaviour
{
    /// <summary>
    /// Filled by Init from the object it is given and cleared by Shutdown; StartSocialEncounter
    /// skips choosing a mission type while npcWolf is null.
    /// </summary>
    public  GameObject           npcGo;
    public  Transform            npcModel;
    public  Physiology           npcWolf;
    public  bool                 isPlayerRandom = false;
    /// <summary>
    /// Copied onto the player's isHome at encounter start, with the opposite value given to the
    /// NPC. The NPC's value sets its 0.75 or 1.0 home factor in CalculateNpcAggressiveness, and the
    /// player's value picks RunAction's text and the territorial win text.
    /// </summary>
    public  bool                 isPlayerHome   = true;
    public  float                damageModifierLv3 = 1f;
    /// <summary>
    /// Multiplies attack force both when the player hits an NPC above level 2 and when a level 4
    /// NPC hits the player.
    /// </summary>
    public  float                damageModifierLv4 = 2f;

    public  GUISkin              guiSkin;
    /// <summary>
    /// Horizontal margin of both button panels and part of the window's bottom gap. With a 768
    /// pixel screen, guiYPosition 64 and windowHeight 140, Init places the window top at 768 - 204
    /// = 564.
    /// </summary>
    public  int                  guiXPosition = 64;
    public  int                  guiYPosition = 64;
    public  int                  guiWidth     = 256;
    public  int                  guiHeight    = 26;
    /// <summary>
    /// Size of each of the two GUILayout areas. The left one holds buttons or the player label, and
    /// the right one mirrors it from the right edge of the screen.
    /// </summary>
    public  int                  windowWidth  = 225;
    public  int                  windowHeight = 140;
    public  int                  buttonHeight = 26;
    public  int                  buttonVSpace = 7;

    public  AudioClip            fallSound;
    public  float                fallVolume = 1f;
    public  AudioClip            growlSound;
    public  float                growlVolume = 1f;
    public  AudioClip            biteSound;
    public  float                biteVolume = 1f;
    public  AudioClip            whineSound;
    public  float                whineVolume = 1f;
    public  AudioClip            grinSound;
    public  float                grinVolume = 1f;
    public  AudioClip            sniffNosesSound;
    public  float                sniffNosesVolume = 1f;
    public  AudioClip            foodBegSound;
    public  float                foodBegVolume = 1f;
    public  AudioClip            startSound;
    public  float                startVolume = 1f;
    /// <summary>
    /// heartVolume is applied to the NPC's audio source for both the heart clip and the lose-heart
    /// clip.
    /// </summary>
    public  AudioClip            heartSound;
    public  AudioClip            loseHeartSound;
    public  float                heartVolume = 1f;
    public  AudioClip            mateSound;
    public  float                mateVolume = 1f;
    public  bool                 isDebug    = false;

    /// <summary>
    /// When false, UpdateAnimation skips all pose handling and goes straight to Check, and
    /// FinishingAnimation never holds a turn back.
    /// </summary>
    public  bool                 doFullAnim   = true;
    /// <summary>
    /// Minimum seconds the Animate state lasts after each action; UpdateAnimation counts
    /// animationLength down from this value.
    /// </summary>
    public  float                actionTime   = 2.0f;
    /// <summary>
    /// Crossfade length used when a wolf goes back to Idle on leaving, whether by running or at the
    /// end of the encounter.
    /// </summary>
    public  float                fadeTime     = 1.0f;
    /// <summary>
    /// Ceiling in the affiliative attempt formula. With 4.5, the number of wrong picks allowed
    /// before the NPC's level drops shrinks as the level rises.
    /// </summary>
    public  float                attemptCap   = 4.5f;
    /// <summary>
    /// Set once the NPC's heart level passes 5. It switches the left panel to the mate name field
    /// and makes ReturnToWorld hand the NPC over as the player's mate.
    /// </summary>
    public  bool                 hasMate      = false;
    /// <summary>
    /// Typed by the player, capped at 8 characters by the text field, and given to the NPC as its
    /// creatureName on leaving.
    /// </summary>
    public  string               mateName;

    private GameObject           playerGo;
    private Transform            playerModel;
    private Physiology           playerWolf;
    private AudioSource          playerAudio;
    private AudioSource          npcAudio;

    private GameObject           compass;

    /// <summary>
    /// Territorial or Affiliative, fixed at encounter start. It decides which buttons are drawn,
    /// which NPC reply logic runs and which status check applies.
    /// </summary>
    private SocialMissionType    missionType;
    /// <summary>
    /// Written by the GUI buttons and read by Update. Update resets it to None once the action has
    /// run, so each click is acted on only once.
    /// </summary>
    private SocialAction         playerAction;
    /// <summary>
    /// Both histories hold boxed SocialAction values in the order taken, oldest first, and are
    /// recreated at each encounter start. The reply logic counts entries or scans them from the
    /// newest end.
    /// </summary>
    private ArrayList            playerActionHistory;
    private ArrayList            npcActionHistory;
    /// <summary>
    /// Number of wrong affiliative picks allowed at the current level before the level drops;
    /// recomputed by AffiliativeLevelChange.
    /// </summary>
    private int                  maxAffiliativeAttempts;
    /// <summary>
    /// Affiliative picks made since the last level change. AffiliativeAction increments it before
    /// SetNpcBehavior compares it with the limit.
    /// </summary>
    private int                  affiliativeAttempts;
    /// <summary>
    /// Sets which affiliative button is drawn first: 1 puts the level button on top, and any other
    /// value puts the wildcard on top.
    /// </summary>
    private int                  affiliativeOrder;

    /// <summary>
    /// Current step of the Update state machine; while it is None the window draws nothing.
    /// </summary>
    private SocialState          state;
    /// <summary>
    /// Whose move it is. It also chooses which wolf's Animation UpdateAnimation, ContinueAnimation
    /// and FinishingAnimation act on.
    /// </summary>
    private SocialTurn           turn;
    /// <summary>
    /// Seconds left before Animate may end, reduced by each frame's deltaTime in UpdateAnimation.
    /// </summary>
    private float                animationLength;
    /// <summary>
    /// True while UpdateAnimation holds the two-second bow pause. Copies of the coroutine started
    /// on later frames return at once instead of running the pose logic again.
    /// </summary>
    private bool                 isAnimationWaiting;
    /// <summary>
    /// isBowPlaying exempts Crouch_only from the half-length freeze during the bow, and
    /// isBowFirstTime allows the single two-second Grin pause.
    /// </summary>
    private bool                 isBowPlaying;
    private bool                 isBowFirstTime = true;
    private float                bowLastTime;
    /// <summary>
    /// Each approach sequence (food beg, sniff, bite) keeps a playing flag, a reverse flag for the
    /// walk back, and the position it last moved the wolf to.
    /// </summary>
    private bool                 isFoodBegPlaying;
    private bool                 isFoodBegReverse;
    private Vector3              foodBegPosition;
    private bool                 isSniffPlaying;
    private bool                 isSniffReverse;
    private Vector3              sniffPosition;
    /// <summary>
    /// Distance to the other wolf at which the sniff approach stops and the sniff clip starts.
    /// </summary>
    private float                sniffDistance = 1.5f;
    private bool                 isBitePlaying;
    private bool                 isBiteReverse;
    private Vector3              bitePosition;
    /// <summary>
    /// Labels shown in the player's and the NPC's panels. playerResults also holds the text of the
    /// button just clicked, which SetNpcBehavior compares for affiliative picks.
    /// </summary>
    private string               playerResults;
    private string               npcResults;
    /// <summary>
    /// Indexed by npcBehaviorLevel, so levels 0 to 4 map straight to entries. Code that can meet a
    /// higher affiliative level clamps the index to 4.
    /// </summary>
    public  SocialWolfBehavior[] behaviorStates = new SocialWolfBehavior[5];
    private SocialWolfBehavior   npcBehavior;
    /// <summary>
    /// Territorial levels stay within 0 to 4. Affiliative levels can fall to 0, which means
    /// rejection, or rise above 5, which means a mate.
    /// </summary>
    private int                  npcBehaviorLevel;
    /// <summary>
    /// Source of the heart count, set from npcBehaviorLevel after each NPC action; the right panel
    /// draws one heart fewer than this value.
    /// </summary>
    private int                  npcHeartLevel;
    /// <summary>
    /// Level before the most recent change. It moves only when the level moves, and the affiliative
    /// texts choose Incline or Decline wording from it.
    /// </summary>
    private int                  npcPreviousBehaviorLevel;
    /// <summary>
    /// A level other than the current one, normally 2 to 4, whose affiliative text is offered as
    /// the second choice.
    /// </summary>
    private int                  npcBehaviorWildCardLevel;
    /// <summary>
    /// Debug string of the aggressiveness factors, shown only when isDebug is set.
    /// </summary>
    private string               npcChance;

    private MissionFSM           mission;
    /// <summary>
    /// Both boids are rooted with GrowRoots during the encounter and released with UpRoot when a
    /// wolf leaves.
    /// </summary>
    private BoidBase             npcBoid;
    private BoidBase             playerBoid;

    private Rect                 windowRect;

    /// <summary>
    /// Trigger object registered by RegisterCollider. It is hidden while an encounter runs and
    /// shown again by Init.
    /// </summary>
    private GameObject           startColl;

    /// <summary>
    /// Positions at encounter start. The lunge moves a wolf forward from its own start, and the
    /// player's bite approach measures its distance to npcStart.
    /// </summary>
    public  Vector3              playerStart;
    public  Vector3              npcStart;

    /// <summary>
    /// True from the end of StartSocialEncounter until ReturnToWorld begins; Update and OnGUI do
    /// nothing while it is false.
    /// </summary>
    public  bool                 isActive;
    /// <summary>
    /// Set when the NPC becomes a mate, so the next GUI pass gives the name field keyboard focus
    /// once.
    /// </summary>
    private bool                 focus                = false;
    /// <summary>
    /// True while a status coroutine waits for a departing wolf to go; during that time the Check
    /// state moves straight to Finish.
    /// </summary>
    private bool                 statusWaiting        = false;
    /// <summary>
    /// Guard so CheckStatus starts only one status coroutine per Check; UpdateAnimation clears it
    /// just before entering Check.
    /// </summary>
    private bool                 statusChecking       = false;
    /// <summary>
    /// Set when the NPC's health reaches zero, so ReturnToWorld does not wait on the dead wolf's
    /// animations.
    /// </summary>
    private bool                 strangerIsDead       = false;
    /// <summary>
    /// Re-entry guard for RunAction.
    /// </summary>
    public  bool                 isRunning;

    /// <summary>
    /// Drops the NPC references so the controller keeps nothing from the finished encounter; Init
    /// must run again before the next encounter.
    /// </summary>
    public virtual void Shutdown ()
    {
        npcGo    = null;
        npcModel = null;
        npcWolf  = null;
    }

    /// <summary>
    /// Must run before StartSocialEncounter. It caches the mission manager, the compass, both
    /// wolves' components and their child Wolf models, then sets up every clip the encounter plays.
    /// npc must be a GameObject, because the as cast gives null for anything else.
    /// </summary>
    public virtual void Init ( object npc )
    {
        // Shows the start trigger again, since StartSocialEncounter hides it.
        if (startColl) startColl.SetActive (true);
        statusWaiting = false;
        strangerIsDead = false;
        // Init cannot proceed unless an object named MissionManager exists and carries a
        // MissionFSM.
        mission = (MissionFSM) GameObject.Find ("MissionManager").GetComponent ( typeof ( MissionFSM ) );
        hasMate = false;
        compass = GameObject.Find ("CompassUnit");
        windowRect = new Rect ( 0, Screen.height - ( guiYPosition + windowHeight ), Screen.width - guiXPosition, windowHeight );
        playerGo    = WolfWalker.singleton.gameObject;
        playerModel = playerGo.transform.Find ( "Wolf" );
        playerWolf  = ( Physiology ) playerGo.GetComponent ( typeof ( Physiology ) );
        playerAudio = ( AudioSource ) playerGo.GetComponent ( typeof ( AudioSource ) );
        playerBoid  = ( BoidBase ) playerGo.GetComponent ( typeof ( BoidBase ) );
        npcGo       = npc as GameObject;
        npcWolf     = ( Physiology ) npcGo.GetComponent ( typeof ( Physiology ) );
        npcAudio    = ( AudioSource ) npcGo.GetComponent ( typeof ( AudioSource ) );
        npcModel    = npcGo.transform.Find ( "Wolf" );
        npcBoid     = ( BoidBase ) npcGo.GetComponent ( typeof ( BoidBase ) );
        // Every GUILayout button drawn with this skin gets the configured button height.
        guiSkin.button.fixedHeight = buttonHeight;
        // Base layer 0 holds the looping Idle. Additive clips on layers 1 to 4 are blended on top
        // of it, and higher layers take priority where clips overlap.
        playerModel.animation[ "Idle" ].wrapMode  = WrapMode.Loop;
        playerModel.animation[ "Gallop" ].time = 0;
        playerModel.animation[ "Gallop" ].wrapMode = WrapMode.Loop;
        // Ears, tail, sniff, food beg and trot sit on layer 1. Once clips stop at their end, so
        // FinishingAnimation can see them finish, while the looping tail and trot keep going until
        // replaced.
        playerModel.animation[ "Ears_pricked" ].time = 0;
        playerModel.animation[ "Ears_pricked" ].layer = 1;
        playerModel.animation[ "Ears_pricked" ].blendMode = AnimationBlendMode.Additive;
        playerModel.animation[ "Ears_pricked" ].wrapMode = WrapMode.Once;
        playerModel.animation[ "Ears_back" ].time = 0;
        playerModel.animation[ "Ears_back" ].layer = 1;
        playerModel.animation[ "Ears_back" ].blendMode = AnimationBlendMode.Additive;
        playerModel.animation[ "Ears_back" ].wrapMode = WrapMode.Once;
        playerModel.animation[ "Tail_motion" ].time = 0;
        playerModel.animation[ "Tail_motion" ].layer = 1;
        playerModel.animation[ "Tail_motion" ].blendMode = AnimationBlendMode.Additive;
        playerModel.animation[ "Tail_motion" ].wrapMode = WrapMode.Loop;
        playerModel.animation[ "Sniff_noses" ].time = 0;
        playerModel.animation[ "Sniff_noses" ].layer = 1;
        playerModel.animation[ "Sniff_noses" ].blendMode = AnimationBlendMode.Additive;
        playerModel.animation[ "Sniff_noses" ].wrapMode = WrapMode.Once;
        playerModel.animation[ "Food_beg" ].time = 0;
        playerModel.animation[ "Food_beg" ].layer = 1;
        playerModel.animation[ "Food_beg" ].blendMode = AnimationBlendMode.Additive;
        playerModel.animation[ "Food_beg" ].wrapMode = WrapMode.Once;
        playerModel.animation[ "Trot" ].time = 0;
        playerModel.animation[ "Trot" ].layer = 1;
        playerModel.animation[ "Trot" ].wrapMode = WrapMode.Loop;
        // Snarl, head-down and grin make up layer 2.
        playerModel.animation[ "Snarl_only" ].time = 0;
        playerModel.animation[ "Snarl_only" ].layer = 2;
        playerModel.animation[ "Snarl_only" ].blendMode = AnimationBlendMode.Additive;
        playerModel.animation[ "Snarl_only" ].wrapMode = WrapMode.Once;
        playerModel.animation[ "Idle_head_down" ].time = 0;
        playerModel.animation[ "Idle_head_down" ].layer = 2;
        playerModel.animation[ "Idle_head_down" ].blendMode = AnimationBlendMode.Additive;
        playerModel.animation[ "Idle_head_down" ].wrapMode = WrapMode.Once;
        playerModel.animation[ "Grin" ].time = 0;
        playerModel.animation[ "Grin" ].layer = 2;
        playerModel.animation[ "Grin" ].blendMode = AnimationBlendMode.Additive;
        playerModel.animation[ "Grin" ].wrapMode = WrapMode.Once;
        // Gaze, bite, crouch, lunge and roll make up layer 3. Crouch_only runs at 0.75 speed, the
        // same value UpdateAnimation restores after the bow pause.
        playerModel.animation[ "Avert_Gaze" ].time = 0;
        playerModel.animation[ "Avert_Gaze" ].layer = 3;
        playerModel.animation[ "Avert_Gaze" ].blendMode = AnimationBlendMode.Additive;
        playerModel.animation[ "Avert_Gaze" ].wrapMode = WrapMode.Once;
        playerModel.animation[ "Bite_only" ].time = 0;
        playerModel.animation[ "Bite_only" ].layer = 3;
        playerModel.animation[ "Bite_only" ].blendMode = AnimationBlendMode.Additive;
        playerModel.animation[ "Bite_only" ].wrapMode = WrapMode.Once;
        playerModel.animation[ "Crouch_only" ].time = 0;
        playerModel.animation[ "Crouch_only" ].layer = 3;
        playerModel.animation[ "Crouch_only" ].blendMode = AnimationBlendMode.Additive;
        playerModel.animation[ "Crouch_only" ].wrapMode = WrapMode.Once;
        playerModel.animation[ "Crouch_only" ].speed = 0.75f;
        playerModel.animation[ "Lunge_forward_bite" ].time = 0;
        playerModel.animation[ "Lunge_forward_bite" ].layer = 3;
        playerModel.animation[ "Lunge_forward_bite" ].blendMode = AnimationBlendMode.Additive;
        playerModel.animation[ "Lunge_forward_bite" ].wrapMode = WrapMode.Once;
        playerModel.animation[ "Roll" ].time = 0;
        playerModel.animation[ "Roll" ].layer = 3;
        playerModel.animation[ "Roll" ].blendMode = AnimationBlendMode.Additive;
        playerModel.animation[ "Roll" ].wrapMode = WrapMode.Once;
        // The T clips on layer 4 are held poses that UpdateAnimation freezes at two fifths of
        // their length.
        playerModel.animation[ "T1" ].time = 0;
        playerModel.animation[ "T1" ].layer = 4;
        playerModel.animation[ "T1" ].blendMode = AnimationBlendMode.Additive;
        playerModel.animation[ "T1" ].wrapMode = WrapMode.Once;
        playerModel.animation[ "T2" ].time = 0;
        playerModel.animation[ "T2" ].layer = 4;
        playerModel.animation[ "T2" ].blendMode = AnimationBlendMode.Additive;
        playerModel.animation[ "T2" ].wrapMode = WrapMode.Once;
        playerModel.animation[ "T3" ].time = 0;
        playerModel.animation[ "T3" ].layer = 4;
        playerModel.animation[ "T3" ].blendMode = AnimationBlendMode.Additive;
        playerModel.animation[ "T3" ].wrapMode = WrapMode.Once;
        playerModel.animation[ "T3.5" ].time = 0;
        playerModel.animation[ "T3.5" ].layer = 4;
        playerModel.animation[ "T3.5" ].blendMode = AnimationBlendMode.Additive;
        playerModel.animation[ "T3.5" ].wrapMode = WrapMode.Once;
        playerModel.animation[ "T4" ].time = 0;
        playerModel.animation[ "T4" ].layer = 4;
        playerModel.animation[ "T4" ].blendMode = AnimationBlendMode.Additive;
        playerModel.animation[ "T4" ].wrapMode = WrapMode.Once;
        // The NPC model gets the same setup, except that its Gallop is placed on layer 1.
        npcModel.animation[ "Idle" ].wrapMode = WrapMode.Loop;
        npcModel.animation[ "Gallop" ].time = 0;
        npcModel.animation[ "Gallop" ].wrapMode = WrapMode.Loop;
        npcModel.animation[ "Gallop" ].layer = 1;
        npcModel.animation[ "Ears_pricked" ].time = 0;
        npcModel.animation[ "Ears_pricked" ].layer = 1;
        npcModel.animation[ "Ears_pricked" ].blendMode = AnimationBlendMode.Additive;
        npcModel.animation[ "Ears_pricked" ].wrapMode = WrapMode.Once;
        npcModel.animation[ "Ears_back" ].time = 0;
        npcModel.animation[ "Ears_back" ].layer = 1;
        npcModel.animation[ "Ears_back" ].blendMode = AnimationBlendMode.Additive;
        npcModel.animation[ "Ears_back" ].wrapMode = WrapMode.Once;
        npcModel.animation[ "Tail_motion" ].time = 0;
        npcModel.animation[ "Tail_motion" ].layer = 1;
        npcModel.animation[ "Tail_motion" ].blendMode = AnimationBlendMode.Additive;
        npcModel.animation[ "Tail_motion" ].wrapMode = WrapMode.Loop;
        npcModel.animation[ "Sniff_noses" ].time = 0;
        npcModel.animation[ "Sniff_noses" ].layer = 1;
        npcModel.animation[ "Sniff_noses" ].blendMode = AnimationBlendMode.Additive;
        npcModel.animation[ "Sniff_noses" ].wrapMode = WrapMode.Once;
        // Crouch_only is configured here on layer 1 and again further down on layer 3; the later
        // block leaves it on layer 3 with speed 0.75.
        npcModel.animation[ "Crouch_only" ].time = 0;
        npcModel.animation[ "Crouch_only" ].layer = 1;
        npcModel.animation[ "Crouch_only" ].blendMode = AnimationBlendMode.Additive;
        npcModel.animation[ "Crouch_only" ].wrapMode = WrapMode.Once;
        npcModel.animation[ "Crouch_only" ].speed = 0.75f;
        npcModel.animation[ "Food_beg" ].time = 0;
        npcModel.animation[ "Food_beg" ].layer = 1;
        npcModel.animation[ "Food_beg" ].blendMode = AnimationBlendMode.Additive;
        npcModel.animation[ "Food_beg" ].wrapMode = WrapMode.Once;
        npcModel.animation[ "Trot" ].time = 0;
        npcModel.animation[ "Trot" ].layer = 1;
        npcModel.animation[ "Trot" ].wrapMode = WrapMode.Loop;
        npcModel.animation[ "Snarl_only" ].time = 0;
        npcModel.animation[ "Snarl_only" ].layer = 2;
        npcModel.animation[ "Snarl_only" ].blendMode = AnimationBlendMode.Additive;
        npcModel.animation[ "Snarl_only" ].wrapMode = WrapMode.Once;
        npcModel.animation[ "Idle_head_down" ].time = 0;
        npcModel.animation[ "Idle_head_down" ].layer = 2;
        npcModel.animation[ "Idle_head_down" ].blendMode = AnimationBlendMode.Additive;
        npcModel.animation[ "Idle_head_down" ].wrapMode = WrapMode.Once;
        npcModel.animation[ "Grin" ].time = 0;
        npcModel.animation[ "Grin" ].layer = 2;
        npcModel.animation[ "Grin" ].blendMode = AnimationBlendMode.Additive;
        npcModel.animation[ "Grin" ].wrapMode = WrapMode.Once;
        npcModel.animation[ "Avert_Gaze" ].time = 0;
        npcModel.animation[ "Avert_Gaze" ].layer = 3;
        npcModel.animation[ "Avert_Gaze" ].blendMode = AnimationBlendMode.Additive;
        npcModel.animation[ "Avert_Gaze" ].wrapMode = WrapMode.Once;
        npcModel.animation[ "Bite_only" ].time = 0;
        npcModel.animation[ "Bite_only" ].layer = 3;
        npcModel.animation[ "Bite_only" ].blendMode = AnimationBlendMode.Additive;
        npcModel.animation[ "Bite_only" ].wrapMode = WrapMode.Once;
        npcModel.animation[ "Crouch_only" ].time = 0;
        npcModel.animation[ "Crouch_only" ].layer = 3;
        npcModel.animation[ "Crouch_only" ].blendMode = AnimationBlendMode.Additive;
        npcModel.animation[ "Crouch_only" ].wrapMode = WrapMode.Once;
        npcModel.animation[ "Lunge_forward_bite" ].time = 0;
        npcModel.animation[ "Lunge_forward_bite" ].layer = 3;
        npcModel.animation[ "Lunge_forward_bite" ].blendMode = AnimationBlendMode.Additive;
        npcModel.animation[ "Lunge_forward_bite" ].wrapMode = WrapMode.Once;
        npcModel.animation[ "Roll" ].time = 0;
        npcModel.animation[ "Roll" ].layer = 3;
        npcModel.animation[ "Roll" ].blendMode = AnimationBlendMode.Additive;
        npcModel.animation[ "Roll" ].wrapMode = WrapMode.Once;
        npcModel.animation[ "T1" ].time = 0;
        npcModel.animation[ "T1" ].layer = 4;
        npcModel.animation[ "T1" ].blendMode = AnimationBlendMode.Additive;
        npcModel.animation[ "T1" ].wrapMode = WrapMode.Once;
        npcModel.animation[ "T2" ].time = 0;
        npcModel.animation[ "T2" ].layer = 4;
        npcModel.animation[ "T2" ].blendMode = AnimationBlendMode.Additive;
        npcModel.animation[ "T2" ].wrapMode = WrapMode.Once;
        npcModel.animation[ "T3" ].time = 0;
        npcModel.animation[ "T3" ].layer = 4;
        npcModel.animation[ "T3" ].blendMode = AnimationBlendMode.Additive;
        npcModel.animation[ "T3" ].wrapMode = WrapMode.Once;
        npcModel.animation[ "T3.5" ].time = 0;
        npcModel.animation[ "T3.5" ].layer = 4;
        npcModel.animation[ "T3.5" ].blendMode = AnimationBlendMode.Additive;
        npcModel.animation[ "T3.5" ].wrapMode = WrapMode.Once;
        npcModel.animation[ "T4" ].time = 0;
        npcModel.animation[ "T4" ].layer = 4;
        npcModel.animation[ "T4" ].blendMode = AnimationBlendMode.Additive;
        npcModel.animation[ "T4" ].wrapMode = WrapMode.Once;
    }

    /// <summary>
    /// Rewinds every encounter clip on the player model to its start, so the next CrossFade plays
    /// it from the beginning. Speeds and weights are left as they are, and Idle is not touched.
    /// </summary>
    public virtual void ResetPlayerAnimations ()
    {
        playerModel.animation[ "Gallop" ].time = 0;
        playerModel.animation[ "Ears_pricked" ].time = 0;
        playerModel.animation[ "Ears_back" ].time = 0;
        playerModel.animation[ "Tail_motion" ].time = 0;
        playerModel.animation[ "Sniff_noses" ].time = 0;
        playerModel.animation[ "Crouch_only" ].time = 0;
        playerModel.animation[ "Food_beg" ].time = 0;
        playerModel.animation[ "Trot" ].time = 0;
        playerModel.animation[ "Snarl_only" ].time = 0;
        playerModel.animation[ "Idle_head_down" ].time = 0;
        playerModel.animation[ "Grin" ].time = 0;
        playerModel.animation[ "Avert_Gaze" ].time = 0;
        playerModel.animation[ "Bite_only" ].time = 0;
        playerModel.animation[ "Crouch_only" ].time = 0;
        playerModel.animation[ "Lunge_forward_bite" ].time = 0;
        playerModel.animation[ "Roll" ].time = 0;
        playerModel.animation[ "T1" ].time = 0;
        playerModel.animation[ "T2" ].time = 0;
        playerModel.animation[ "T3" ].time = 0;
        playerModel.animation[ "T3.5" ].time = 0;
        playerModel.animation[ "T4" ].time = 0;
    }

    /// <summary>
    /// Same rewind for the NPC model, run before each NPC reply poses it.
    /// </summary>
    public virtual void ResetNpcAnimations ()
    {
        npcModel.animation[ "Gallop" ].time = 0;
        npcModel.animation[ "Ears_pricked" ].time = 0;
        npcModel.animation[ "Ears_back" ].time = 0;
        npcModel.animation[ "Tail_motion" ].time = 0;
        npcModel.animation[ "Sniff_noses" ].time = 0;
        npcModel.animation[ "Crouch_only" ].time = 0;
        npcModel.animation[ "Food_beg" ].time = 0;
        npcModel.animation[ "Trot" ].time = 0;
        npcModel.animation[ "Snarl_only" ].time = 0;
        npcModel.animation[ "Idle_head_down" ].time = 0;
        npcModel.animation[ "Grin" ].time = 0;
        npcModel.animation[ "Avert_Gaze" ].time = 0;
        npcModel.animation[ "Bite_only" ].time = 0;
        npcModel.animation[ "Crouch_only" ].time = 0;
        npcModel.animation[ "Lunge_forward_bite" ].time = 0;
        npcModel.animation[ "Roll" ].time = 0;
        npcModel.animation[ "T1" ].time = 0;
        npcModel.animation[ "T2" ].time = 0;
        npcModel.animation[ "T3" ].time = 0;
        npcModel.animation[ "T3.5" ].time = 0;
        npcModel.animation[ "T4" ].time = 0;
    }

    /// <summary>
    /// Returns the newest NPC entry, or None when the NPC has not acted yet.
    /// </summary>
    public virtual SocialAction GetLastNpcAction ()
    {
        SocialAction result = SocialAction.None;
        if ( npcActionHistory.Count > 0 )
            result = ( SocialAction ) npcActionHistory[npcActionHistory.Count - 1];
        return result;
    }

    /// <summary>
    /// Walks the NPC history from newest to oldest and returns the first Submissive or Aggressive
    /// entry, skipping Neutral, Run and Affiliative. It returns None if there is none; for Neutral,
    /// Submissive, Neutral it returns Submissive.
    /// </summary>
    public virtual SocialAction GetLastNpcBehaviorAction ()
    {
        SocialAction result = SocialAction.None;
        for ( int i = npcActionHistory.Count - 1; i >= 0; --i )
        {
            result = ( SocialAction ) npcActionHistory[i];
            if ( result == SocialAction.Submissive || result == SocialAction.Aggressive )
                return result;
        }
        return SocialAction.None;
    }

    /// <summary>
    /// Newest player entry, or None before the first action.
    /// </summary>
    public virtual SocialAction GetLastPlayerAction ()
    {
        SocialAction result = SocialAction.None;
        if ( playerActionHistory.Count > 0 )
            result = ( SocialAction ) playerActionHistory[playerActionHistory.Count - 1];
        return result;
    }

    /// <summary>
    /// Player counterpart of GetLastNpcBehaviorAction, used when it is the NPC's turn to be
    /// described.
    /// </summary>
    public virtual SocialAction GetLastPlayerBehaviorAction ()
    {
        SocialAction result = SocialAction.None;
        for ( int i = playerActionHistory.Count - 1; i >= 0; --i )
        {
            result = ( SocialAction ) playerActionHistory[i];
            if ( result == SocialAction.Submissive || result == SocialAction.Aggressive )
                return result;
        }
        return SocialAction.None;
    }

    /// <summary>
    /// On the player's turn the wording follows the NPC's last stance, otherwise the player's.
    /// Decline text is used when that stance was Submissive, and Incline text when it was
    /// Aggressive or absent. The neutral, submissive and run getters below use the same rule with
    /// their own fields.
    /// </summary>
    public virtual string GetAggressiveText ()
    {
        SocialAction last;
        string result;
        if ( state == SocialState.Player )
        {
            last = GetLastNpcBehaviorAction ();
            result = last != SocialAction.Submissive ? npcBehavior.aggressiveOnIncline : npcBehavior.aggressiveOnDecline;
        }
        else
        {
            last = GetLastPlayerBehaviorAction ();
            result = last != SocialAction.Submissive ? npcBehavior.aggressiveOnIncline : npcBehavior.aggressiveOnDecline;
        }
        return result;
    }

    public virtual string GetNeutralText ()
    {
        SocialAction last;
        string result;
        if ( state == SocialState.Player )
        {
            last = GetLastNpcBehaviorAction ();
            result = last != SocialAction.Submissive ? npcBehavior.neutralOnIncline : npcBehavior.neutralOnDecline;
        }
        else
        {
            last = GetLastPlayerBehaviorAction ();
            result = last != SocialAction.Submissive ? npcBehavior.neutralOnIncline : npcBehavior.neutralOnDecline;
        }
        return result;
    }

    public virtual string GetSubmissiveText ()
    {
        SocialAction last;
        string result;
        if ( state == SocialState.Player )
        {
            last = GetLastNpcBehaviorAction ();
            result = last != SocialAction.Submissive ? npcBehavior.submissiveOnIncline : npcBehavior.submissiveOnDecline;
        }
        else
        {
            last = GetLastPlayerBehaviorAction ();
            result = last != SocialAction.Submissive ? npcBehavior.submissiveOnIncline : npcBehavior.submissiveOnDecline;
        }
        return result;
    }

    /// <summary>
    /// The run wording follows the same rule; RunAction replaces it with its own leaving text when
    /// the NPC is above level 1.
    /// </summary>
    public virtual string GetRunText ()
    {
        SocialAction last;
        string result;
        if ( state == SocialState.Player )
        {
            last = GetLastNpcBehaviorAction ();
            result = last != SocialAction.Submissive ? npcBehavior.runOnIncline : npcBehavior.runOnDecline;
        }
        else
        {
            last = GetLastPlayerBehaviorAction ();
            result = last != SocialAction.Submissive ? npcBehavior.runOnIncline : npcBehavior.runOnDecline;
        }
        return result;
    }

    /// <summary>
    /// Uses Decline wording when the last change lowered the level and Incline otherwise. Above
    /// level 4 the text comes from entry 4. SetNpcBehavior compares the clicked text with this
    /// value to recognise the level button.
    /// </summary>
    public virtual string GetAffiliativeLevelText ()
    {
        return  npcBehaviorLevel < npcPreviousBehaviorLevel
            ?   ( npcBehaviorLevel <= 4 ? npcBehavior.affiliativeOnDecline : behaviorStates[4].affiliativeOnDecline )
            :   ( npcBehaviorLevel <= 4 ? npcBehavior.affiliativeOnIncline : behaviorStates[4].affiliativeOnIncline );
    }

    /// <summary>
    /// Same choice, but taken from the entry one below the current level, which after a rise is the
    /// level the NPC has just left. At level 3 after a rise it reads entry 2's Incline text;
    /// NpcAffiliativeAction shows it after a change.
    /// </summary>
    public virtual string GetAffiliativePreviousLevelText ()
    {
        return  npcBehaviorLevel < npcPreviousBehaviorLevel
            ?   ( npcBehaviorLevel <= 4 ? behaviorStates[npcBehaviorLevel - 1].affiliativeOnDecline : behaviorStates[4].affiliativeOnDecline )
            :   ( npcBehaviorLevel <= 4 ? behaviorStates[npcBehaviorLevel - 1].affiliativeOnIncline : behaviorStates[4].affiliativeOnIncline );
    }

    /// <summary>
    /// Text of the randomly chosen other level, with the same Incline or Decline choice. Picking it
    /// counts as a wrong attempt unless its text equals the level text.
    /// </summary>
    public virtual string GetAffiliativeWildCardText ()
    {
        return  npcBehaviorLevel < npcPreviousBehaviorLevel
            ?  behaviorStates[npcBehaviorWildCardLevel].affiliativeOnDecline
            :  behaviorStates[npcBehaviorWildCardLevel].affiliativeOnIncline;
    }

    /// <summary>
    /// Computes npcWolf.aggressiveness from four factors: a death factor rising from 0.5 at zero
    /// health to 1.0 at full health, natural aggressiveness, 0.75 away from home or 1.0 at home,
    /// and 1.2 for same-sex pairs or 1.0 otherwise. Full health, natural 0.8, away and same sex
    /// give 1.0 * 0.8 * 0.75 * 1.2 = 0.72.
    /// </summary>
    public virtual void CalculateNpcAggressiveness ()
    {
        // winChance is the NPC's share of the two wolves' combined health and only feeds the debug
        // string; an NPC at 70 against a player at 30 gives 0.7.
        float  winChance  = npcWolf.health / ( playerWolf.health + npcWolf.health );
        float  deathChance = Mathf.Lerp ( 0.5f,
                                          1.0f,
                                          npcWolf.health / npcWolf.maxHealth );
        float  homeChance = ( ( npcWolf.isHome == false ) ? 0.75f : 1.0f );
        float  sexChance  = ( npcWolf.sex != playerWolf.sex ) ? 1.0f : 1.2f;
        float  aggressiveChance = deathChance * npcWolf.naturalAggressiveness * homeChance * sexChance;
        // In episode 2, outside the final journey mission, aggressiveness is scaled by
        // the player's distance ratio from the den center. During that mission it is a flat ×0.6
        // instead.
        if ( GlobalStated.CurrentEpisode == WQEpisode.WE_2 )
        {
            if ( !( ( Ep2Mission ) FinalJourneyMission.Main ).MissionIsActive )
                aggressiveChance *= PuppyManager.Den.Territory.DistanceRatioFromCenter ( playerWolf.transform.position );
            else
                aggressiveChance *= 0.6f;
        }
        // The debug string lists the win, death, home and natural factors and the final product,
        // each with one or two decimals.
        npcChance =   "Win: " + winChance.ToString ( "0.0#" ) + " Death: " + deathChance.ToString ( "0.0#" )
                    + " Home: " + homeChance.ToString ( "0.0#" ) + " NatAgg: " + npcWolf.naturalAggressiveness.ToString ( "0.0#" )
                    + " = " + aggressiveChance.ToString ( "0.0#" ) + " chance";
        // Stored on the NPC, where SetInitialNpcBehavior maps it to a starting level.
        npcWolf.aggressiveness = aggressiveChance;
    }

    /// <summary>
    /// Starts a fresh affiliative round for the current level. Allowed wrong picks are
    /// ceil((attemptCap - level) * (1 - naturalAggressiveness)). With cap 4.5 and natural 0.4,
    /// level 1 gives ceil(3.5 * 0.6) = ceil(2.1) = 3, and level 2 gives ceil(1.5) = 2.
    /// </summary>
    public virtual void AffiliativeLevelChange ()
    {
        maxAffiliativeAttempts = Mathf.CeilToInt ( ( attemptCap - npcBehaviorLevel ) * ( 1 - npcWolf.naturalAggressiveness ) );
        affiliativeAttempts    = 0;
        // Random.value lies in 0 to 1, so this yields 1 or 2, with 0 only when the value is
        // exactly 0; that rare 0 falls to the wildcard-first layout.
        affiliativeOrder       = Mathf.CeilToInt ( UnityEngine.Random.value * 1.99f );
        npcBehaviorWildCardLevel = npcBehaviorLevel;
        // Each roll gives 2 to 4, or 1 only when Random.value is exactly 0. At level 1 or below,
        // or above 4, the first roll passes almost always; at levels 2 to 4 it repeats until a
        // different one of 2 to 4 comes up.
        while ( npcBehaviorWildCardLevel == npcBehaviorLevel )
            npcBehaviorWildCardLevel = Mathf.CeilToInt ( UnityEngine.Random.value * 3f ) + 1;
        Debug.Log ( "BehaviorLevel = " + npcBehaviorLevel );
        Debug.Log ( "WildCardLevel = " + npcBehaviorWildCardLevel );
    }

    /// <summary>
    /// Every encounter starts from level 1, so an affiliative one always begins at 1 with a fresh
    /// attempt round. A territorial one maps aggressiveness to a level: above 0.90 gives 4, above
    /// 0.65 gives 3, 0.30 and up gives 2, and lower gives 1. The 0.72 example from
    /// CalculateNpcAggressiveness starts at level 3.
    /// </summary>
    public virtual void SetInitialNpcBehavior ()
    {
        CalculateNpcAggressiveness ();
        npcBehaviorLevel         = 1;
        npcBehaviorWildCardLevel = 1;
        if ( missionType == SocialMissionType.Territorial )
        {
            if  ( npcWolf.aggressiveness > 0.90f ) 
                npcBehaviorLevel = 4;
            else if ( npcWolf.aggressiveness > 0.65f )
                npcBehaviorLevel = 3;
            else if ( npcWolf.aggressiveness >= 0.30f )
                npcBehaviorLevel = 2;
            else
                npcBehaviorLevel = 1;
        }
        else
            AffiliativeLevelChange ();
        // The heart count and previous level start equal to the level. As a result, the first
        // affiliative texts use Incline wording and the NPC answers Neutral until the level first
        // moves.
        npcHeartLevel = npcBehaviorLevel;
        npcPreviousBehaviorLevel = npcBehaviorLevel;
        npcBehavior              = behaviorStates[npcBehaviorLevel];
    }

    /// <summary>
    /// With show true, the screen is handed to the encounter window: cursor unlocked, walking
    /// disabled, compass hidden, camera detached and moved toward CamTarget, and the 2D cursor
    /// turned off. With show false these are reversed, except that after the player's death the
    /// camera is left where it is.
    /// </summary>
    public virtual void ToggleGUI ( bool  show )
    {
        Screen.lockCursor = !show;
        ( ( WolfWalker ) playerGo.GetComponent ( typeof ( WolfWalker ) ) ).enabled = !show;
        compass.SetActiveRecursively ( !show );
        if ( show )
        {
            ( ( WolfCamera ) playerGo.GetComponent ( typeof ( WolfCamera ) ) ).ToggleCameraParent ( false );
            ( ( WolfCamera ) playerGo.GetComponent ( typeof ( WolfCamera ) ) ).StartCoroutine
              (  "MoveCameraToObserver", transform.Find ( "CamTarget" ).transform );
            Cursor2D.singleton.enabled                   = false;
            Cursor2D.singleton.cursor.enabled            = false;
        }
        else
        {
            if ( state != SocialState.Dead )
            {
                ( ( WolfCamera ) playerGo.GetComponent ( typeof ( WolfCamera ) ) ).StopCoroutine ( "MoveCameraToObserver" );
                ( ( WolfCamera ) playerGo.GetComponent ( typeof ( WolfCamera ) ) ).ToggleCameraParent ( true ); 
                ( ( WolfCamera ) playerGo.GetComponent ( typeof ( WolfCamera ) ) ).ResetCamera ();
            }
            Cursor2D.singleton.enabled = true;
        }
    }

    /// <summary>
    /// Stores the trigger object that StartSocialEncounter hides and Init shows again.
    /// </summary>
    public virtual void RegisterCollider ( GameObject go )
    {
        startColl = go;
    }

    /// <summary>
    /// Ignored while an encounter is already active. It resets the turn counters, chooses the
    /// mission type, snaps the player to PlayerPos, roots the player's boid and opens the GUI, then
    /// sets the NPC's starting level and marks the encounter active.
    /// </summary>
    public virtual void StartSocialEncounter ()
    {
        if ( isActive )
            return;
        if ( startColl ) startColl.SetActive ( false );
        state                    = SocialState.None;
        turn                     = SocialTurn.Player;
        maxAffiliativeAttempts   = 0;
        affiliativeAttempts      = 0;
        affiliativeOrder         = 0;
        // The encounter is Affiliative only when all of these hold: the NPC's pack is Dispersal,
        // GetMaritalStatus returns false, and the sexes differ. A same-sex Dispersal wolf, or any
        // wolf from a named pack, gives Territorial.
        if ( npcWolf != null ) 
        {
            if ( npcWolf.packName != "Dispersal" || mission.GetMaritalStatus () || npcWolf.packName == "Dispersal" && npcWolf.sex == playerWolf.sex )  
                missionType = SocialMissionType.Territorial;
            else
                missionType = SocialMissionType.Affiliative;
        }
		
		if(playerAudio)
			playerAudio.Stop();
		
        // Unity's equality treats destroyed objects as null, so this stops setup if the controller
        // or the player object has been destroyed.
        if ( this     == null ||
             playerGo == null )
            return;
        ( ( WolfCamera ) playerGo.GetComponent ( typeof ( WolfCamera ) ) ).ToggleScentView ( false );
        // A zero-length crossfade with StopAll snaps the player to Idle before it is moved into
        // place.
        playerModel.animation.CrossFade ( "Idle", 0, UnityEngine.PlayMode.StopAll );
        playerGo.transform.position = transform.Find ( "PlayerPos" ).position;
        playerGo.transform.rotation = transform.Find ( "PlayerPos" ).rotation;
        playerBoid.GrowRoots ();
        ToggleGUI ( true );
        mission.RegisterEvent ( MissionEvent.ITEM_GOT_SOCIAL_HELP );
        ( ( WolfWalker ) playerGo.GetComponent ( typeof ( WolfWalker ) ) ).UseHighQualityModel ();
        playerBoid.SuspendMovementAnimation ( true ); 
        playerAction             = SocialAction.None;
        // The histories are created here, so the history getters and the reply logic must not run
        // before the first encounter starts.
        playerActionHistory      = new ArrayList ();
        npcActionHistory         = new ArrayList ();
        playerResults            = String.Empty;
        npcChance                = String.Empty;
        // isHome must be set before SetInitialNpcBehavior, because the aggressiveness it computes
        // reads the NPC's isHome.
        playerWolf.isHome        = isPlayerHome;
        npcWolf.isHome           = !isPlayerHome;
        npcBehaviorLevel         = 1;
        npcBehavior              = behaviorStates[npcBehaviorLevel];
        SetInitialNpcBehavior ();
        npcResults               = npcBehavior.neutralLabel;
        // State stayed None until this point, so WindowFunction drew nothing while the encounter
        // was being set up.
        state                    = SocialState.Player;
        turn                     = SocialTurn.Player;
        animationLength          = 0;
        playerModel.animation.Play ( "Idle", UnityEngine.PlayMode.StopAll );
        npcModel.animation.Play ( "Idle", UnityEngine.PlayMode.StopAll );
        playerStart              = playerBoid.transform.position;
        npcStart                 = npcBoid.transform.position;
        WindowManager.otherIsOpen = true;
        isActive                 = true;
        ( ( WolfFSM ) WolfWalker.singleton.GetComponent ( typeof ( WolfFSM ) ) ).FrozenSocialEncounter = true;
    }

    /// <summary>
    /// Advances the encounter state machine one step per frame. The player's cycle is Player (wait
    /// for a click), FinishAnimate (let earlier poses end), PlayerAction, Animate, Check; the NPC's
    /// cycle is Npc, FinishAnimate, NpcAction, Animate, Check. Animate starts a new UpdateAnimation
    /// coroutine every frame until one of them moves to Check. Finish or Dead start ReturnToWorld,
    /// which clears isActive at once, so it starts only once.
    /// </summary>
    public virtual void Update ()
    {
        if ( !isActive )
            return;
        if ( state == SocialState.Player )
        {
            if ( playerAction == SocialAction.None )
                return;
            // Releases the player's poses that were frozen at speed 0 during its previous action,
            // so FinishAnimate waits for them to play out before the new action starts.
            ContinueAnimation ();
            state  = SocialState.FinishAnimate;
        }
        else if ( state == SocialState.PlayerAction )
        {
            switch ( playerAction )
            {
                case SocialAction.Run         : RunAction         (); break;
                case SocialAction.Aggressive  : AggressiveAction  (); break;
                case SocialAction.Neutral     : NeutralAction     (); break;
                case SocialAction.Submissive  : SubmissiveAction  (); break;
                case SocialAction.Affiliative : AffiliativeAction (); break;
            }
            // The NPC label is cleared while the player's action plays.
            npcResults      = String.Empty;
            animationLength = actionTime;
            // RunAction has already moved state to Finish, so only the other actions go on to
            // Animate.
            if ( playerAction != SocialAction.Run )
                state = SocialState.Animate;
            playerAction    = SocialAction.None;
        }
        else if ( state == SocialState.Npc )
        {
            // Same release for the NPC's poses held from its previous reply.
            ContinueAnimation ();
            state = SocialState.FinishAnimate;
        }
        else if ( state == SocialState.NpcAction )
        {
            NpcAction ();
            // Hearts follow the level only after the NPC has replied, so a rise earned by the
            // player's pick shows together with the NPC's answer.
            npcHeartLevel   = npcBehaviorLevel;
            animationLength = actionTime;
            state           = SocialState.Animate;
        }
        else if ( state == SocialState.Animate )
            StartCoroutine ( UpdateAnimation () );
        else if ( state == SocialState.FinishAnimate )
        {
            Debug.DrawRay ( npcBoid.transform.position, Vector3.up, Color.red );
            // Stays in this state while any non-looping clip on the current turn's model is still
            // playing.
            if ( FinishingAnimation () )
                return;
            npcBoid.GrowRoots       ();
            playerBoid.GrowRoots    ();
            if ( turn == SocialTurn.Player )
                state = SocialState.PlayerAction; 
            else
                state = SocialState.NpcAction;
        }
        else if ( state == SocialState.Check )
        {
            Debug.Log ( "statusWaiting = " + statusWaiting );
            // Check runs every frame until a status coroutine changes state. Once a coroutine
            // marks statusWaiting while a wolf leaves, the next frame moves on to Finish.
            if ( !statusWaiting )
                CheckStatus ();
            else
                state = SocialState.Finish;
        }
        else if ( state == SocialState.Finish ||
                  state == SocialState.Dead )
            StartCoroutine ( ReturnToWorld () );
    }

    /// <summary>
    /// Draws the encounter window with ID 20 only while an encounter is active and no window lock
    /// is set. The returned rectangle is stored so GUI.Window can keep the window's position.
    /// </summary>
    public virtual void OnGUI ()
    {
        if ( isActive && !WindowManager.isLocked )
        {
            GUI.skin   = guiSkin;
            windowRect = GUI.Window ( 20, windowRect, WindowFunction, String.Empty, "blank_bg" );
        }
    }

    /// <summary>
    /// The left area shows, on the player's turn, the Run and Aggressive buttons, then either
    /// Neutral and Submissive (territorial) or the two affiliative choices in the order set by
    /// affiliativeOrder. Otherwise it shows the player's label or, once a mate is won, the name
    /// entry. The right area shows the NPC's hearts and label and is skipped in the Npc state.
    /// </summary>
    public virtual void WindowFunction ( int  windowID )
    {
        if ( windowID == 20 )
        {
            if ( state == SocialState.None )
                return;
            // The debug boxes sit on either side of the screen centre.
            int  center = Screen.width / 2;
            if ( isDebug )
            {
                GUI.TextArea ( new Rect ( center - 200, 20, 200, 60 ),  playerResults            );
                GUI.TextArea ( new Rect ( center      , 20, 200, 60 ),  npcChance                );
                GUI.Box      ( new Rect ( center - 200, 80, 200, 180 ), playerWolf.GetSocialStats () );
                GUI.Box      ( new Rect ( center      , 80, 200, 180 ), npcWolf.GetSocialStats () + "\n" +
                "Level : " + npcBehaviorLevel );
            }
            GUILayout.BeginArea ( new Rect ( guiXPosition, 0, windowWidth, windowHeight ) );

            GUILayout.BeginVertical ( "box" );
                                              
            if ( state == SocialState.Player )
            {
                if ( GUILayout.Button ( GetRunText () ) )
                {
                    playerResults = GetRunText ();
                    playerAction  = SocialAction.Run;
                }
                if ( GUILayout.Button ( GetAggressiveText () ) )
                {
                    playerResults = GetAggressiveText ();
                    playerAction  = SocialAction.Aggressive;
                }
                // At level 0 only Run and Aggressive are offered.
                if ( npcBehaviorLevel > 0 )
                {
                    if ( missionType == SocialMissionType.Territorial )
                    {
                        if ( GUILayout.Button ( GetNeutralText () ) )
                        {
                            playerResults = GetNeutralText ();
                            playerAction  = SocialAction.Neutral;
                        }
                        if ( GUILayout.Button ( GetSubmissiveText () ) )
                        {
                            playerResults = GetSubmissiveText ();
                            playerAction  = SocialAction.Submissive;
                        }
                    }
                    else if ( affiliativeOrder == 1 )
                    {
                        // Both affiliative buttons submit Affiliative. SetNpcBehavior tells them
                        // apart by comparing playerResults with the level text, so a button's
                        // position alone does not show which choice is right.
                        if ( GUILayout.Button ( GetAffiliativeLevelText () ) )
                        {
                            playerResults = GetAffiliativeLevelText ();
                            playerAction  = SocialAction.Affiliative;
                        }
                        if ( GUILayout.Button ( GetAffiliativeWildCardText () ) )
                        {
                            playerResults = GetAffiliativeWildCardText ();
                            playerAction  = SocialAction.Affiliative;
                        }
                    }
                    else
                    {
                        if ( GUILayout.Button ( GetAffiliativeWildCardText () ) )
                        {
                            playerResults = GetAffiliativeWildCardText ();
                            playerAction  = SocialAction.Affiliative;
                        }
                        if ( GUILayout.Button ( GetAffiliativeLevelText () ) )
                        {
                            playerResults = GetAffiliativeLevelText ();
                            playerAction  = SocialAction.Affiliative;
                        }
                    }
                }
            }
            else
            {
                if ( !hasMate )
                {
                    GUILayout.BeginHorizontal ();
                        GUILayout.FlexibleSpace ();
                        GUILayout.Label ( playerResults );
                        GUILayout.FlexibleSpace ();
                    GUILayout.EndHorizontal ();
                    GUILayout.Space ( 5 );
                }
                else
                {
                    GUILayout.FlexibleSpace ();
                    GUILayout.BeginHorizontal ();
                        GUILayout.Label ( "Mate Name:" );
                        GUILayout.Space ( 10 );
                        GUI.SetNextControlName ( "NameText" );
                        // The text field caps the name at 8 characters and is 90 pixels wide.
                        mateName = GUILayout.TextField ( mateName, 8, GUILayout.Width ( 90 ) );
                        // focus is set once by CheckAffiliativeStatus, so the field takes keyboard
                        // focus on the first pass after the mate is won.
                        if ( focus )
                        {
                            GUI.FocusControl ("NameText");
                            focus = false;
                        }
                        GUILayout.FlexibleSpace ();
                    GUILayout.EndHorizontal ();
                    GUILayout.Space ( 10 );
                    GUILayout.BeginHorizontal ();
                        GUILayout.FlexibleSpace ();
                        if ( GUILayout.Button ( "Leave Arena" ) )
                        {
                            // An empty name becomes MyMate.
                            if ( mateName == string.Empty )
                                mateName = "MyMate";
                            bool  allowExit = true;
                            // With filtering on, the name is replaced by its filtered form. Exit
                            // is refused only if filtering that form changes it again; the
                            // twice-filtered text then stays in the field for the player to see.
                            if ( Lexicon.FilterNamesInSP )
                            {
                                mateName = Lexicon.FilteredName ( mateName );
                                if ( mateName != Lexicon.FilteredName ( mateName ) )
                                {
                                    mateName = Lexicon.FilteredName ( mateName );
                                    allowExit = false;
                                }
                            }
                            if ( allowExit )
                            {
                                npcWolf.creatureName = mateName;
                                // Finish leads Update to ReturnToWorld, which makes this wolf the
                                // player's mate.
                                state = SocialState.Finish;
                            }
                        }
                        GUILayout.FlexibleSpace ();
                    GUILayout.EndHorizontal ();
                    GUILayout.FlexibleSpace ();
                }
            }

            GUILayout.EndVertical ();

            GUILayout.EndArea ();

            if ( state != SocialState.Npc )
            {
                GUILayout.BeginArea ( new Rect (   Screen.width - ( guiXPosition + windowWidth ), 0 
                                                 , windowWidth
                                                 , windowHeight ) ); 
                GUILayout.BeginVertical ( "box" );

                if ( missionType == SocialMissionType.Affiliative )
                {
                    GUILayout.BeginHorizontal ();
                        GUILayout.FlexibleSpace ();
                        // Draws one heart fewer than npcHeartLevel: level 1 shows none, level 3
                        // shows two, and level 6 shows five.
                        for ( int i = 0; i < npcHeartLevel - 1; ++i )
                            GUILayout.Box ( "", "heart" );
                        GUILayout.FlexibleSpace ();
                    GUILayout.EndHorizontal ();
                    GUILayout.Space ( 5 );
                }
                GUILayout.BeginHorizontal ();
                    GUILayout.FlexibleSpace ();
                    GUILayout.Label ( npcResults );
                    GUILayout.FlexibleSpace ();
                GUILayout.EndHorizontal ();
                GUILayout.Space ( 5 );

                GUILayout.EndVertical ();

                GUILayout.EndArea ();
            }
        }
    }

    /// <summary>
    /// Started by Update on every Animate frame, so each run handles a single frame. With
    /// doFullAnim it counts down animationLength, freezes held poses at fixed fractions of their
    /// length, moves wolves through the lunge and approach sequences, and counts what is still
    /// active. Only when nothing is active and the time has run out does it move to Check.
    /// </summary>
    public virtual IEnumerator UpdateAnimation ()
    {
        // A run started during the bow pause stops here and leaves the paused run in charge.
        if  ( isAnimationWaiting )
            yield break;
        // Only the wolf whose turn it is gets driven.
        var anim = turn == SocialTurn.Player ? playerModel.animation : npcModel.animation;
        if  ( doFullAnim )
        {
            int playing     = 0;
            // With actionTime 2 at 60 frames per second, the countdown takes about 120 frames.
            animationLength -= Time.deltaTime;
            foreach ( AnimationState animState in anim )
            {
                float normalizedTime = animState.normalizedTime;
                // Avert_Gaze freezes at two thirds of its length. Speed 0 holds the pose until
                // ContinueAnimation restores speed 1 at that wolf's next turn.
                if ( animState.name == "Avert_Gaze" )
                {
                    if ( animState.time >= ( animState.length * 2.0f / 3.0f ) )
                        animState.speed = 0f;
                }
                else if ( animState.name == "Ears_pricked" ||
                          animState.name == "Ears_back"    ||
                          ( animState.name == "Crouch_only" &&
                            isBowPlaying == false )     ||
                          animState.name == "Roll" )
                {
                    // Ears, roll, and a crouch outside the bow freeze at half their length.
                    if ( animState.time >= ( animState.length / 2f ) )
                        animState.speed = 0f;
                }
                else if ( animState.name == "T1" ||
                          animState.name == "T2" ||
                          animState.name == "T3" ||
                          animState.name == "T3.5" ||
                          animState.name == "T4" )
                {
                    // The T clips freeze at two fifths of their length.
                    if ( animState.time >= ( animState.length * 2.0f / 5.0f ) )
                        animState.speed = 0f;
                }
                else if ( animState.name == "Lunge_forward_bite" )
                {
                    // The lunge pushes the biting wolf forward from its encounter start by up to
                    // 1.1 units as normalizedTime goes from 0 to 1.
                    if ( turn == SocialTurn.Player )
                        playerBoid.transform.position = playerStart + playerBoid.transform.TransformDirection ( Vector3.forward ) * normalizedTime * 1.1f;
                    else
                        npcBoid.transform.position    = npcStart    + npcBoid.transform.TransformDirection    ( Vector3.forward ) * normalizedTime * 1.1f;
                }
                else if ( animState.name == "Grin" &&
                          isBowFirstTime )
                {
                    // On the first bow, once Grin reaches a third of its length, both crouch and
                    // grin stop for two seconds and then resume at 0.75 and 1. isAnimationWaiting
                    // turns away the runs started in the meantime.
                    if ( animState.time >= ( animState.length / 3f ) )
                    {
                        animState.speed             = 0f;
                        anim[ "Crouch_only" ].speed  = 0f;
                        anim[ "Grin" ].speed         = 0f;
                        isAnimationWaiting      = true;
                        yield return new WaitForSeconds ( 2f );
                        isAnimationWaiting      = false;
                        anim[ "Crouch_only" ].speed  = 0.75f;
                        anim[ "Grin" ].speed         = 1f;
                        isBowFirstTime          = false; 
                    }
                }
                // Looping clips are left out of the count. A frozen clip at speed 0 no longer
                // counts as playing, so held poses do not keep Animate going.
                if ( animState.name != "Idle"      &&
                     animState.name != "Gallop"    && 
                     animState.name != "Tail_motion" &&
                     animState.name != "Trot" )
                {
                    if ( anim.IsPlaying ( animState.name ) && animState.speed > 0 )
                        ++playing;
                }
            }
            // The bite sequence gallops forward at 2.5 units per second until within 1.8 of the
            // target, lunges, then gallops backwards at speed -1 until more than 2.51 away. At 60
            // frames per second each step is about 0.042 units, so closing from 2.5 to 1.8 takes
            // about 17 frames.
            if ( isBitePlaying )
            {
                if ( anim.IsPlaying ( "Gallop" ) )
                {
                    if ( turn == SocialTurn.Player )
                    {
                        if ( isBiteReverse == false )
                        {
                            // The player measures its approach against npcStart, the NPC's
                            // position at encounter start.
                            Vector3   playerPosition = bitePosition + playerBoid.transform.TransformDirection ( Vector3.forward ) * ( Time.deltaTime * 2.5f );
                            float     distance       = Vector3.Distance ( npcStart, playerPosition );
                            playerBoid.transform.position = playerPosition;
                            bitePosition = playerBoid.transform.position;
                            // Idle with StopAll stops the gallop, so on the next frame the lunge
                            // branch takes over.
                            if ( distance < 1.8f )
                            {
                                playerBoid.transform.position = playerPosition;
                                playerModel.animation.CrossFade ( "Idle", 0, UnityEngine.PlayMode.StopAll );
                                playerModel.animation.CrossFade ( "Lunge_forward_bite" );
                            }
                        }
                        else
                        {
                            Vector3   playerPosition = bitePosition + playerBoid.transform.TransformDirection ( -Vector3.forward ) * ( Time.deltaTime * 2.5f );
                            float     distance       = Vector3.Distance ( npcStart, playerPosition );
                            playerBoid.transform.position = playerPosition;
                            bitePosition = playerBoid.transform.position;
                            if ( distance > 2.51f )
                            {
                                playerModel.animation.CrossFade ( "Idle", 0, UnityEngine.PlayMode.StopAll );
                                playerModel.animation[ "Gallop" ].speed = 1f;
                                isBitePlaying = false;
                            }
                        }
                    }
                    else
                    {
                        if ( isBiteReverse == false )
                        {
                            Vector3   npcPosition = 
                                bitePosition + npcBoid.transform.TransformDirection ( Vector3.forward ) * ( Time.deltaTime * 2.5f );
                            float     distance    =
                                Vector3.Distance ( playerGo.transform.position, npcPosition );
                            npcBoid.transform.position = npcPosition;
                            bitePosition               = npcBoid.transform.position;
                            if ( distance < 1.8f )
                            {
                                npcBoid.transform.position = npcPosition;
                                npcModel.animation.CrossFade ( "Idle", 0, UnityEngine.PlayMode.StopAll );
                                npcModel.animation.CrossFade ( "Lunge_forward_bite" );
                            }
                        }
                        else
                        {
                            Vector3   npcPosition = bitePosition + npcBoid.transform.TransformDirection ( -Vector3.forward ) * ( Time.deltaTime * 2.5f );
                            float     distance    =
                                Vector3.Distance ( playerGo.transform.position, npcPosition );
                            npcBoid.transform.position = npcPosition;
                            bitePosition = npcBoid.transform.position;
                            if ( distance > 2.51f )
                            {
                                npcModel.animation.CrossFade ( "Idle", 0, UnityEngine.PlayMode.StopAll );
                                npcModel.animation[ "Gallop" ].speed = 1f;
                                isBitePlaying = false;
                            }
                        }
                    }
                }
                else if ( anim.IsPlaying ( "Lunge_forward_bite" ) )
                {
                    // While the lunge plays, the wolf is held at the approach point; this position
                    // is written after the lunge offset above and so wins in the same frame.
                    if ( turn == SocialTurn.Player )
                        playerBoid.transform.position = bitePosition;
                    else
                        npcBoid.transform.position = bitePosition;
                }
                else
                {
                    // Once neither gallop nor lunge is playing, the gallop is reversed at speed -1
                    // and the wolf starts backing away.
                    if ( turn == SocialTurn.Player )
                    {
                        playerBoid.transform.position = bitePosition;
                        playerModel.animation[ "Gallop" ].speed = -1f;
                        playerModel.animation.CrossFade ( "Gallop" );
                        isBiteReverse = true;
                    }
                    else
                    {
                        npcBoid.transform.position = bitePosition;
                        npcModel.animation[ "Gallop" ].speed = -1f;
                        npcModel.animation.CrossFade ( "Gallop" );
                        isBiteReverse = true;
                    }
                }
                // The sequence counts as active until the walk back ends.
                if ( isBitePlaying )
                    ++playing;
            }
            // The sniff sequence trots forward at 1 unit per second to within sniffDistance,
            // sniffs noses, then trots backwards until more than 2.51 away. From 2.5 units apart
            // the approach covers 1.0 unit, which takes about one second.
            if ( isSniffPlaying )
            {
                if ( anim.IsPlaying ( "Trot" ) )
                {
                    if ( turn == SocialTurn.Player )
                    {
                        if ( isSniffReverse == false )
                        {
                            Vector3 playerPosition = 
                                sniffPosition + playerBoid.transform.TransformDirection ( Vector3.forward ) * Time.deltaTime;
                            float   distance    =
                                Vector3.Distance ( npcBoid.transform.position, playerPosition );
                            playerBoid.transform.position = playerPosition;
                            sniffPosition = playerBoid.transform.position;
                            if ( distance < sniffDistance )
                            {
                                playerBoid.transform.position = playerPosition;
                                playerModel.animation.CrossFade ( "Idle", 0, UnityEngine.PlayMode.StopAll );
                                playerModel.animation.CrossFade ( "Sniff_noses" );
                            }
                        }
                        else
                        {
                            Vector3   playerPosition 
                                = sniffPosition + playerBoid.transform.TransformDirection ( -Vector3.forward ) * Time.deltaTime;
                            float     distance       = 
                                Vector3.Distance ( npcBoid.transform.position, playerPosition );
                            playerBoid.transform.position = playerPosition;
                            sniffPosition    = playerBoid.transform.position;
                            if ( distance > 2.51f )
                            {
                                playerModel.animation.CrossFade ( "Idle", 0, UnityEngine.PlayMode.StopAll );
                                playerModel.animation[ "Trot" ].speed = 1f;
                                isSniffPlaying   = false;
                            }
                        }
                    }
                    else
                    {
                        if ( isSniffReverse == false )
                        {
                            Vector3   npcPosition =
                                sniffPosition + npcBoid.transform.TransformDirection ( Vector3.forward ) * Time.deltaTime;
                            float     distance =
                                Vector3.Distance ( playerBoid.transform.position, npcPosition );
                            npcBoid.transform.position = npcPosition;
                            sniffPosition = npcBoid.transform.position;
                            if ( distance < sniffDistance )
                            {
                                npcBoid.transform.position = npcPosition;
                                npcModel.animation.CrossFade ( "Idle", 0, UnityEngine.PlayMode.StopAll );
                                npcModel.animation.CrossFade ( "Sniff_noses" );
                            }
                        }
                        else
                        {
                            Vector3   npcPosition 
                                = sniffPosition + npcBoid.transform.TransformDirection ( -Vector3.forward ) * Time.deltaTime;
                            float  distance =
                                Vector3.Distance ( playerBoid.transform.position, npcPosition );
                            npcBoid.transform.position = npcPosition;
                            sniffPosition    = npcBoid.transform.position;
                            if ( distance > 2.51f )
                            {
                                npcModel.animation.CrossFade ( "Idle", 0, UnityEngine.PlayMode.StopAll );
                                npcModel.animation[ "Trot" ].speed = 1f;
                                isSniffPlaying   = false;
                            }
                        }
                    }
                }
                else if ( anim.IsPlaying ( "Sniff_noses" ) )
                {
                    if ( turn == SocialTurn.Player )
                        playerBoid.transform.position = sniffPosition;
                    else
                        npcBoid.transform.position    = sniffPosition;
                }
                else
                {
                    if ( turn == SocialTurn.Player )
                    {
                        playerBoid.transform.position    = sniffPosition;
                        playerModel.animation[ "Trot" ].speed = -1f;
                        playerModel.animation.CrossFade ( "Trot" );
                        isSniffReverse  = true;
                    }
                    else
                    {
                        npcBoid.transform.position    = sniffPosition;
                        npcModel.animation[ "Trot" ].speed = -1f;
                        npcModel.animation.CrossFade ( "Trot" );
                        isSniffReverse  = true;
                    }
                }
                if ( isSniffPlaying )
                    ++playing;
            }
            // The food-beg sequence follows the same pattern as the sniff and stops at 1.5 units.
            if ( isFoodBegPlaying )
            {
                if ( anim.IsPlaying ( "Trot" ) )
                {
                    if ( turn == SocialTurn.Player )
                    {
                        if ( isFoodBegReverse == false )
                        {
                            Vector3   playerPosition = foodBegPosition + playerBoid.transform.TransformDirection ( Vector3.forward ) * Time.deltaTime;
                            float     distance       = Vector3.Distance ( npcBoid.transform.position, playerPosition );
                            playerBoid.transform.position = playerPosition;
                            foodBegPosition = playerBoid.transform.position;
                            if ( distance < 1.5f )
                            {
                                playerBoid.transform.position = playerPosition;
                                playerModel.animation.CrossFade ( "Idle", 0, UnityEngine.PlayMode.StopAll );
                                playerModel.animation.CrossFade ( "Food_beg" );
                            }
                        }
                        else
                        {
                            Vector3   playerPosition = foodBegPosition + playerBoid.transform.TransformDirection ( -Vector3.forward ) * Time.deltaTime;
                            float     distance       = Vector3.Distance ( npcBoid.transform.position, playerPosition );
                            playerBoid.transform.position = playerPosition;
                            foodBegPosition = playerBoid.transform.position;
                            if ( distance > 2.51f )
                            {
                                playerModel.animation.CrossFade ( "Idle", 0, UnityEngine.PlayMode.StopAll );
                                playerModel.animation[ "Trot" ].speed = 1f;
                                isFoodBegPlaying = false;
                            }
                        }
                    }
                    else
                    {
                        if ( isFoodBegReverse == false )
                        {
                            Vector3   npcPosition = foodBegPosition + npcBoid.transform.TransformDirection ( Vector3.forward ) * Time.deltaTime;
                            float     distance    = Vector3.Distance ( playerBoid.transform.position, npcPosition );
                            npcBoid.transform.position = npcPosition;
                            foodBegPosition = npcBoid.transform.position;
                            if ( distance < 1.5f )
                            {
                                npcBoid.transform.position = npcPosition;
                                npcModel.animation.CrossFade ( "Idle", 0, UnityEngine.PlayMode.StopAll );
                                npcModel.animation.CrossFade ( "Food_beg" );
                            }
                        }
                        else
                        {
                            Vector3   npcPosition = foodBegPosition + npcBoid.transform.TransformDirection ( -Vector3.forward ) * Time.deltaTime;
                            float     distance    = Vector3.Distance ( playerBoid.transform.position, npcPosition );
                            npcBoid.transform.position = npcPosition;
                            foodBegPosition = npcBoid.transform.position;
                            if ( distance > 2.51f )
                            {
                                npcModel.animation.CrossFade ( "Idle", 0, UnityEngine.PlayMode.StopAll );
                                npcModel.animation[ "Trot" ].speed = 1f;
                                isFoodBegPlaying = false;
                            }
                        }
                    }
                }
                else if ( anim.IsPlaying ( "Food_beg" ) )
                {
                    if ( turn == SocialTurn.Player )
                        playerBoid.transform.position = foodBegPosition;
                    else
                        npcBoid.transform.position = foodBegPosition;
                }
                else
                {
                    if ( turn == SocialTurn.Player )
                    {
                        playerBoid.transform.position = foodBegPosition;
                        playerModel.animation[ "Trot" ].speed = -1f;
                        playerModel.animation.CrossFade ( "Trot" );
                        isFoodBegReverse = true;
                    }
                    else
                    {
                        npcBoid.transform.position = foodBegPosition;
                        npcModel.animation[ "Trot" ].speed = -1f;
                        npcModel.animation.CrossFade ( "Trot" );
                        isFoodBegReverse = true;
                    }
                }
                if ( isFoodBegPlaying )
                    ++playing;
            }
            // Either an active clip or remaining actionTime keeps Animate going for another frame.
            if ( playing > 0 || animationLength >= 0 )
                yield break;
        }
        // Clearing the guard here lets CheckStatus start one status coroutine for this Check.
        statusChecking = false;
        state = SocialState.Check;
    }

    /// <summary>
    /// Sets every clip on the current turn's model back to speed 1. This releases the poses
    /// UpdateAnimation froze at 0 so they play to their end, and also returns Crouch_only from 0.75
    /// to 1.
    /// </summary>
    public virtual void ContinueAnimation ()
    {
        Animation anim = null;
        if ( turn == SocialTurn.Player )
            anim = playerModel.animation;
        else
            anim = npcModel.animation;
        foreach ( AnimationState animState in anim )
        {
            animState.speed = 1;
        }
    }

    /// <summary>
    /// Reports true while any clip other than Idle, Gallop and Tail_motion is playing on the
    /// current turn's model, so Trot still counts. Inside the loop, state names the AnimationState
    /// and hides the encounter's state field. It returns false when doFullAnim is off or the NPC
    /// model is gone.
    /// </summary>
    public virtual bool FinishingAnimation ()
    {
        Animation anim = null;
        if ( turn == SocialTurn.Player )
            anim = playerModel.animation;
        else if ( npcModel )
            anim = npcModel.animation;
        if  ( doFullAnim &&
              anim )
        {
            foreach ( AnimationState state in anim )
                if ( state.name != "Idle"      &&
                     state.name != "Gallop"    && 
                     state.name != "Tail_motion" &&
                     anim.IsPlaying ( state.name ) )
                    return true;
        }
        return false;
    }

    /// <summary>
    /// Tests in order: player dead, player ran, NPC dead, NPC ran. The first test that holds ends
    /// the encounter; otherwise the turn passes. Because of this order, the player's death wins
    /// when both health values are zero.
    /// </summary>
    public virtual IEnumerator CheckTerritorialStatus ()
    {
        if ( playerWolf.health == 0 )
        {
            playerResults = "You died";
            // The four-second wait keeps the death message on screen; Check's frames meanwhile do
            // nothing, because statusChecking stays set.
            yield return new WaitForSeconds ( 4f );
            state         = SocialState.Dead;
            yield break;
        }
        else if ( GetLastPlayerAction () == SocialAction.Run )
        {
            state = SocialState.Finish;
            yield break;
        }
        else if ( npcWolf.health == 0 )
        {
            npcResults = "You killed the stranger";
            strangerIsDead = true;
            // Same four-second hold for the NPC's death; strangerIsDead then keeps ReturnToWorld
            // from waiting on the dead wolf's poses.
            yield return new WaitForSeconds ( 4f );
            state = SocialState.Finish;
            yield break;
        }
        else if ( GetLastNpcAction () == SocialAction.Run )
        {
            // The win event is sent only when the NPC's last stance before running was Submissive.
            // A wolf that ran while its last stance was Aggressive, or with no stance at all,
            // counts as a loss.
            if ( GetLastNpcBehaviorAction () == SocialAction.Submissive )
                mission.RegisterEvent ( MissionEvent.SELF_TE_WIN );
            else
                mission.RegisterEvent ( MissionEvent.SELF_TE_LOSE );
            yield return new WaitForSeconds ( 1f );
            npcResults = "The wolf ran away";
            npcBoid.UpRoot ();
            if ( npcWolf ) npcWolf.SendMessage("ExitScene");
            // While the NPC leaves, Check's next frame sees statusWaiting and moves to Finish; the
            // text set after the wait appears while ReturnToWorld is running.
            statusWaiting = true;
            // Unity reports a destroyed component as false, so this waits until the NPC's
            // Physiology is gone.
            while ( npcWolf )
                yield return null;
            if ( playerWolf.isHome )
                playerResults = "You defended your home";
            else
                playerResults = "You dominated this wolf";
            statusWaiting = false;
            state = SocialState.Finish;
            yield break;
        }
        // With no ending, the turn goes to the other wolf. The Npc or Player state then releases
        // that wolf's frozen poses.
        if ( turn == SocialTurn.Player )
        {
            state = SocialState.Npc;
            turn  = SocialTurn.Npc;
        }
        else
        {
            state = SocialState.Player;
            turn  = SocialTurn.Player;
        }
    }

    /// <summary>
    /// The mate check comes first and applies only after an NPC turn. The heart level reaches 6
    /// when the NPC answers the player's fifth rise from level 1. State stays Check, so the
    /// encounter waits for the name entry to move it to Finish.
    /// </summary>
    public virtual IEnumerator CheckAffiliativeStatus ()
    {
        if ( npcHeartLevel > 5 &&
             turn != SocialTurn.Player )
        {
            npcResults = "This wolf becomes your mate";
            focus      = true;
            hasMate    = true;
            yield break;
        }
        // Rejection follows an aggressive pick, which records Run for the NPC, or a fall to level
        // 0 after the attempts at level 1 run out.
        if ( GetLastNpcAction () == SocialAction.Run ||
             npcBehaviorLevel == 0 )
        {
            npcGo.audio.volume = heartVolume;
            npcGo.audio.PlayOneShot ( loseHeartSound );
            // Hearts drop to zero at once, so the right panel shows none.
            npcHeartLevel       = 0;
            yield return new WaitForSeconds ( 2f );
            npcResults          = "The wolf rejected you as a mate";
            npcBoid.UpRoot ();
            npcWolf.SendMessage ( "ExitScene" );
            statusWaiting       = true;
            while ( npcWolf )
                yield return null;
            statusWaiting       = false;
            hasMate             = false;
            state               = SocialState.Finish;
            yield break;
        }
        if ( turn == SocialTurn.Player )
        {
            state = SocialState.Npc;
            turn  = SocialTurn.Npc;
        }
        else
        {
            state = SocialState.Player;
            turn  = SocialTurn.Player;
        }
    }    

    public virtual void CheckStatus ()
    {
        // One status coroutine a turn: Check is re-entered every frame while it waits.
        if ( statusChecking )
            return;
        statusChecking = true;
        if ( missionType == SocialMissionType.Territorial )
        {
			UnityEngine.Debug.Log("Check Territorial Status");
			StartCoroutine ( CheckTerritorialStatus () );
        }
		else
		{
			UnityEngine.Debug.Log("Check Affiliative Status");
			StartCoroutine ( CheckAffiliativeStatus () );
		}
    }

    /// <summary>
    /// Clearing isActive first keeps Update from starting this coroutine again on later frames.
    /// Unless the player died, its remaining poses play to their end; then the NPC's poses play out
    /// if it is still present and was not killed. Only after that does the GUI close and the
    /// outcome get reported.
    /// </summary>
    public virtual IEnumerator ReturnToWorld ()
    {
		UnityEngine.Debug.Log("Return to world");
        isActive = false;
        if ( hasMate )
        {
            playerGo.audio.volume = mateVolume;
            playerGo.audio.PlayOneShot ( mateSound );
        }
        if ( state != SocialState.Dead )
        {
            turn             = SocialTurn.Player;
            ContinueAnimation ();
            // turn is switched so ContinueAnimation and FinishingAnimation act on the player's
            // model here and on the NPC's model below.
            while ( FinishingAnimation () )
                yield return null;
        }
        if ( npcWolf &&
             !strangerIsDead )
        {
            turn            = SocialTurn.Npc;
            ContinueAnimation ();
            while ( FinishingAnimation () )
                yield return null;
        }
        ToggleGUI ( false );
        // After the player's death the NPC is released and sent off, and the end is reported only
        // once it is gone.
        if ( state == SocialState.Dead )
        {
            if ( GlobalStated.CurrentEpisode == WQEpisode.WE_2 )
                Ep2MissionManager.StrangerWolfFailure ();
            npcBoid.UpRoot ();
            npcWolf.SendMessage ( "ExitScene" );
            statusWaiting = true;
            while ( npcWolf )
                yield return null;
            statusWaiting = false;
        }
        else
        {
            if ( GlobalStated.CurrentEpisode == WQEpisode.WE_2 )
            {
                // In episode 2, fleeing counts as failure and every other ending counts
                // as success.
                if ( GetLastPlayerAction () == SocialAction.Run )
                    Ep2MissionManager.StrangerWolfFailure ();
                else
                    Ep2MissionManager.StrangerWolfSuccess ();
            }
            // Both upward messages are optional, so a parent without IncrementNPCsMet or
            // EndEncounter does not cause an error.
            SendMessageUpwards ( "IncrementNPCsMet", SendMessageOptions.DontRequireReceiver );
            ( ( WolfWalker ) playerGo.GetComponent ( typeof ( WolfWalker ) ) ).StartCoroutine_Auto ( ( ( WolfWalker ) playerGo.GetComponent ( typeof ( WolfWalker ) ) ).UseLowQualityModel () );
            playerModel.animation.CrossFade ( "Idle", fadeTime, UnityEngine.PlayMode.StopAll );
            ResetPlayerAnimations ();
            playerBoid.UpRoot ();
            if ( hasMate )
            {
                // A mate the player already has is kept. Either way this NPC's object is destroyed
                // and the mate event is registered.
                if ( !WolfWalker.singleton.mate )
                    WolfWalker.singleton.SetMate ( npcWolf );
                Destroy ( npcGo.gameObject );
                mission.RegisterEvent ( MissionEvent.RECRUITED_MATE );
            }
            mission.RegisterEvent ( MissionEvent.ITEM_FINISHED_SOCIAL_HELP );
        }
		UnityEngine.Debug.Log("Sending EndEncounter message");
        SendMessageUpwards ( "EndEncounter", true, SendMessageOptions.DontRequireReceiver );
        state = SocialState.None;
		WindowManager.otherIsOpen = false;
    }

    /// <summary>
    /// Records Run and sets the leaving text only when the NPC is above level 1; at level 1 or
    /// below playerResults keeps the button text set by the GUI. It then releases the player, sends
    /// ExitScene to the player's object and moves straight to Finish, so no animation or status
    /// check runs.
    /// </summary>
    public virtual void RunAction ()
    {
        if ( isRunning )
            return;
        isRunning                      = true;
        playerActionHistory.Add ( SocialAction.Run );
        if ( npcBehaviorLevel > 1 )
        {
            if ( missionType == SocialMissionType.Territorial )
            {
                if ( playerWolf.isHome )
                    playerResults = "You submitted to the stranger";
                else
                    playerResults = "You left\n" + npcWolf.creatureName + "'s\nterritory";
            }
            else
                playerResults = "You avoided this dispersal wolf";
        }
        ( ( WolfWalker ) playerGo.GetComponent ( typeof ( WolfWalker ) ) ).StartCoroutine_Auto ( ( ( WolfWalker ) playerGo.GetComponent ( typeof ( WolfWalker ) ) ).UseLowQualityModel () );
        playerModel.animation.CrossFade ( "Idle", fadeTime, UnityEngine.PlayMode.StopAll );
        ResetPlayerAnimations ();
        playerBoid.UpRoot ();
        playerWolf.SendMessage ( "ExitScene" );
        state     = SocialState.Finish;
        isRunning = false;
    }

    /// <summary>
    /// At level 0 this only sets a text and records nothing. Otherwise an NPC already above level 2
    /// takes damage before its level rises: attack 10, modifier 2 and defense 5 give 10 * 2 - 5 =
    /// 15, and a negative result becomes 0. The pose then follows the raised level, up to a
    /// galloping bite at level 4.
    /// </summary>
    public virtual void AggressiveTerritorialAction ()
    {
        if ( npcBehaviorLevel == 0 )
        {
            playerResults      = "You approach the unknown wolf";
        }
        else
        {
            if ( npcBehaviorLevel > 2 )
            {
                float damage = playerWolf.AttackForce () * damageModifierLv4 - npcWolf.DefenseForce ();
                if  ( damage < 0 )
                    damage = 0;
                npcWolf.Damage ( damage );
            }
            SocialAction action            = SocialAction.Aggressive;
            playerActionHistory.Add ( action );
            SetNpcBehavior ( action );
            playerModel.animation.CrossFade ( "Idle", 0, UnityEngine.PlayMode.StopAll );
            ResetPlayerAnimations ();
            if ( Application.isEditor )
                print ( "stranger is a level " + npcBehaviorLevel );
            switch ( npcBehaviorLevel )
            {
                case  1 : playerModel.animation.CrossFade    ( "T3" );
                          break;
                case  2 : playerModel.animation.CrossFade    ( "Ears_pricked" );
                          playerModel.animation.CrossFade    ( "T2" );
                          break;
                case  3 : playerModel.animation.CrossFade    ( "Ears_pricked" );
                          playerModel.animation.CrossFade    ( "Snarl_only" );
                          playerModel.animation.CrossFade    ( "Bite_only" );
                          playerModel.animation.CrossFade    ( "T1" );
                          if  ( growlSound != null )
                              playerAudio.PlayOneShot ( growlSound );
                          break;
                case  4 : playerModel.animation.CrossFade    ( "Gallop" );
                          isBitePlaying                     = true;
                          isBiteReverse                     = false;
                          bitePosition                      = playerBoid.transform.position;
                          if ( biteSound != null )
                              playerAudio.PlayOneShot ( biteSound );
                          break;
            }
        }
    }

    /// <summary>
    /// In an affiliative encounter aggression ends the courtship: the NPC goes back to Idle and
    /// records Run, which CheckAffiliativeStatus treats as rejection.
    /// </summary>
    public virtual void AggressiveAffiliativeAction ()
    {
        npcModel.animation.CrossFade ( "Idle", fadeTime, UnityEngine.PlayMode.StopAll );
        ResetNpcAnimations ();
        npcActionHistory.Add ( SocialAction.Run );
        npcResults         = GetRunText ();
    }

    public virtual void AggressiveAction ()
    {
        if ( missionType == SocialMissionType.Territorial )
            AggressiveTerritorialAction ();
        else
            AggressiveAffiliativeAction ();
    }

    /// <summary>
    /// A neutral move leaves the NPC's level alone; it only adds to the history and returns the
    /// player to Idle.
    /// </summary>
    public virtual void NeutralAction ()
    {
        playerActionHistory.Add ( SocialAction.Neutral );
        playerModel.animation.CrossFade ( "Idle", 0, UnityEngine.PlayMode.StopAll );
        ResetPlayerAnimations ();
    }
  
    /// <summary>
    /// level is read before SetNpcBehavior lowers it, so the pose matches the NPC's level at the
    /// moment the player submitted. Submitting to a level 3 NPC plays the crouch pose and leaves
    /// the NPC at level 2.
    /// </summary>
    public virtual void SubmissiveAction ()
    {
        int          level             = npcBehaviorLevel;
        SocialAction action            = SocialAction.Submissive;
        playerActionHistory.Add ( action );
        SetNpcBehavior ( action );
        playerModel.animation.CrossFade ( "Idle", 0, UnityEngine.PlayMode.StopAll );
        ResetPlayerAnimations ();
        switch ( level )
        {
            case  1 : playerModel.animation.CrossFade    ( "Avert_Gaze" );
                      playerModel.animation.CrossFade    ( "T3.5" );
                      if ( whineSound != null )
                          playerAudio.PlayOneShot ( whineSound );
                      break;
            case  2 : playerModel.animation.CrossFade    ( "Avert_Gaze" );
                      playerModel.animation.CrossFade    ( "Idle_head_down" );
                      playerModel.animation.CrossFade    ( "Ears_back" );
                      playerModel.animation.CrossFade    ( "T3.5" );
                      if ( whineSound != null )
                          playerAudio.PlayOneShot ( whineSound );
                      break;
            case  3 : playerModel.animation.CrossFade    ( "Avert_Gaze" );
                      playerModel.animation.CrossFade    ( "Idle_head_down" );
                      playerModel.animation.CrossFade    ( "Ears_back" );
                      playerModel.animation.CrossFade    ( "Crouch_only" );
                      playerModel.animation.CrossFade    ( "T4" );
                      if ( whineSound != null )
                          playerAudio.PlayOneShot ( whineSound );
                      break;
            case  4 : playerModel.animation.CrossFade    ( "Roll" );
                      playerModel.animation.CrossFade    ( "T4" );
                      if ( whineSound != null )
                          playerAudio.PlayOneShot ( whineSound );
                      break;
        }
    }
    
    /// <summary>
    /// The attempt is counted before SetNpcBehavior, so the comparison with maxAffiliativeAttempts
    /// includes this pick. The pose uses the level after the change minus one, capped at 4: a rise
    /// to 2 wags the tail, to 3 sniffs, to 4 bows, and to 5 or more begs for food. At level 1 or
    /// below no extra clip plays.
    /// </summary>
    public virtual void AffiliativeAction ()
    {
        SocialAction action            = SocialAction.Affiliative;
        playerActionHistory.Add ( action );
        ++affiliativeAttempts;
        SetNpcBehavior ( action );
        playerModel.animation.CrossFade ( "Idle", 0, UnityEngine.PlayMode.StopAll );
        ResetPlayerAnimations ();
        int level = npcBehaviorLevel - 1;
        if  ( level > 4 )
            level = 4;
        switch ( level )
        {
            case  1 : playerModel.animation.CrossFade    ( "Tail_motion" );
                      break;
            case  2 : playerModel.animation.CrossFade    ( "Trot" );
                      isSniffPlaying = true;
                      isSniffReverse = false;
                      sniffPosition = playerBoid.transform.position;
                      if ( sniffNosesSound != null )
                          playerAudio.PlayOneShot ( sniffNosesSound );
                      break;
            case  3 : playerModel.animation.CrossFade    ( "Crouch_only" );
                      playerModel.animation.CrossFade    ( "Grin" );
                      isBowFirstTime = true;
                      isBowPlaying   = true;
                      bowLastTime    = 0;
                      if ( grinSound != null )
                          playerAudio.PlayOneShot ( grinSound );
                      break;
            case  4 : playerModel.animation.CrossFade    ( "Trot" );
                      isFoodBegPlaying = true;
                      isFoodBegReverse = false;
                      foodBegPosition = playerBoid.transform.position;
                      if ( foodBegSound != null )
                          playerAudio.PlayOneShot ( foodBegSound );
                      break;
        }
    }

    /// <summary>
    /// Moves npcBehaviorLevel and refreshes npcBehavior. Aggressive raises the level up to 4 and
    /// Submissive lowers it down to 1, each recording the old level first. Affiliative raises it
    /// when the clicked text equals the level text, or lowers it once the attempts reach the limit;
    /// either change starts a new attempt round.
    /// </summary>
    public virtual void SetNpcBehavior ( SocialAction action )
    {
        if ( Application.isEditor )
            print ( "NPC behavior level: " + npcBehaviorLevel );
        if ( action == SocialAction.Aggressive )
        {
            if ( npcBehaviorLevel < 4 )
            {
                npcPreviousBehaviorLevel = npcBehaviorLevel;
                ++npcBehaviorLevel;
            }
            npcBehavior = behaviorStates[npcBehaviorLevel]; 
        }
        else if ( action == SocialAction.Submissive )
        {
            if ( npcBehaviorLevel >= 2 )
            {
                    npcPreviousBehaviorLevel = npcBehaviorLevel;
                    --npcBehaviorLevel;
            }
            npcBehavior = behaviorStates[npcBehaviorLevel];
        }
        else if ( action == SocialAction.Affiliative )
        {
            // Because the match is by text, a wildcard whose text equals the level text also
            // counts as the right pick.
            if ( playerResults == GetAffiliativeLevelText () )
            {
                npcPreviousBehaviorLevel = npcBehaviorLevel;
                ++npcBehaviorLevel;
                AffiliativeLevelChange ();
            }
            else if ( affiliativeAttempts >= maxAffiliativeAttempts )
            {
                // With a limit of 3, the first two wrong picks change nothing and the third drops
                // the level. From level 1 that reaches 0, which ends the courtship.
                npcPreviousBehaviorLevel = npcBehaviorLevel;
                --npcBehaviorLevel;
                AffiliativeLevelChange ();
            }
            // Levels above 4 reuse entry 4 so the index stays inside the five-entry array.
            if ( npcBehaviorLevel > 4 )
                npcBehavior = behaviorStates[4];
            else
                npcBehavior = behaviorStates[npcBehaviorLevel];
        }
    }

    /// <summary>
    /// Only a level 4 NPC has a non-zero multiplier. Below that the attack term is 0 and the result
    /// is 0 minus defense, clamped to 0, so the damage is 0 whenever defense is not negative.
    /// </summary>
    public virtual float NpcAttack ()
    {
        float  multiplier = 0;
        if  ( npcBehaviorLevel == 4 )
            multiplier = damageModifierLv4;
        float  damage = npcWolf.AttackForce () * multiplier - playerWolf.DefenseForce ();
        if  ( damage < 0 )
            damage = 0;
        return damage;
    }

    /// <summary>
    /// Runs the NPC's territorial reply to the player's last action, recomputing aggressiveness
    /// first so changes in health shift the odds. It picks a reply and its text, may change the
    /// level or damage the player, plays the matching pose and appends the reply to the NPC
    /// history.
    /// </summary>
    public virtual void NpcTerritorialAction ()
    {
        CalculateNpcAggressiveness ();
        // Level 0 is handled by setting the starting level, and no reply is recorded.
        if  ( npcBehaviorLevel == 0 )
        {
            SetInitialNpcBehavior ();
            npcResults = "The unknown wolf sees you";
        }
        else
        {
            SocialAction  npcReply   = SocialAction.None;
            string        result     = "No action";
            switch ( GetLastPlayerAction () )
            {
                // When isAggressive holds, the NPC fights back, hurting the player only at level
                // 4. Otherwise it runs if it has submitted at any point before, and submits if it
                // has not.
                case  SocialAction.Aggressive : 
                                                if  ( npcWolf.isAggressive () )
                                                {
                                                    if ( npcBehaviorLevel > 3 )
                                                        playerWolf.Damage ( NpcAttack () );
                                                    npcReply   = SocialAction.Aggressive;
                                                    result     = GetAggressiveText (); 
                                                }
                                                else 
                                                {
                                                    int  npcSubmissions = 0;
                                                    foreach ( SocialAction action in npcActionHistory )
                                                        if ( action == SocialAction.Submissive )
                                                            ++npcSubmissions;
                                                    if ( npcSubmissions > 0 )
                                                    {
                                                        npcReply   = SocialAction.Run;
                                                        result     = GetRunText ();
                                                    }
                                                    else
                                                    {
                                                        // The level drops here and again inside
                                                        // SetNpcBehavior if it is still 2 or more. An NPC at
                                                        // level 3 therefore ends at 1, one at 4 ends at 2,
                                                        // and one at 2 ends at 1.
                                                        if ( npcBehaviorLevel > 1 )
                                                            --npcBehaviorLevel;
                                                        npcReply   = SocialAction.Submissive;
                                                        result     = GetSubmissiveText ();
                                                        SetNpcBehavior ( npcReply );
                                                    }
                                                }
                                                break;
                // The player's first submission gets a neutral reply. From the second one on, the
                // NPC jumps to level 4 and deals its full attack force with no defense subtracted.
                case  SocialAction.Submissive:  int  playerSubmissions = 0;
                                                foreach ( SocialAction action in playerActionHistory )
                                                    if ( action == SocialAction.Submissive )
                                                        ++playerSubmissions;
                                                if ( playerSubmissions < 2 )
                                                {
                                                    npcReply   = SocialAction.Neutral;
                                                    result     = GetNeutralText (); 
                                                }
                                                else
                                                {
                                                    npcPreviousBehaviorLevel = npcBehaviorLevel;
                                                    npcBehaviorLevel         = 4;
                                                    playerWolf.Damage ( npcWolf.AttackForce () );
                                                    npcReply   = SocialAction.Aggressive;
                                                    result     = GetAggressiveText (); 
                                                }
                                                break;
                // An aggressive NPC answers a neutral move with aggression, jumping to level 4
                // once the player has made more than three neutral moves; NpcAttack does damage
                // only at level 4. A calm NPC at level 1 or below runs. Above that it may stay
                // neutral twice when natural aggressiveness is above 0.90, or once when above
                // 0.80, and then submits.
                case  SocialAction.Neutral    : 
                                                if ( npcWolf.isAggressive () )
                                                {
                                                    int playerNeutrals = 0;
                                                    foreach ( SocialAction action in playerActionHistory )
                                                        if ( action == SocialAction.Neutral )
                                                            ++playerNeutrals;
                                                    if ( playerNeutrals > 3 )
                                                    {
                                                        npcPreviousBehaviorLevel = npcBehaviorLevel;
                                                        npcBehaviorLevel         = 4;
                                                    }  
                                                    if ( npcBehaviorLevel > 2 )
                                                        playerWolf.Damage ( NpcAttack () );
                                                    npcReply   = SocialAction.Aggressive;
                                                    result     = GetAggressiveText (); 
                                                }
                                                else
                                                { 
                                                    if  ( npcBehaviorLevel <= 1 )
                                                    {
                                                        npcReply   = SocialAction.Run;
                                                        result     = GetRunText (); 
                                                    }
                                                    else
                                                    {
                                                        int npcNeutrals = 0;
                                                        foreach ( SocialAction action in npcActionHistory )
                                                            if ( action == SocialAction.Neutral )
                                                                ++npcNeutrals;
                                                        if ( npcNeutrals < 2 &&
                                                             npcWolf.naturalAggressiveness > 0.90f )
                                                        {
                                                            npcReply   = SocialAction.Neutral;
                                                            result     = GetNeutralText (); 
                                                        }
                                                        else if ( npcNeutrals < 1 &&
                                                                  npcWolf.naturalAggressiveness > 0.80f )
                                                        {
                                                            npcReply   = SocialAction.Neutral;
                                                            result     = GetNeutralText (); 
                                                        }
                                                        else
                                                        {
                                                            npcReply   = SocialAction.Submissive;
                                                            result     = GetSubmissiveText (); 
                                                            SetNpcBehavior ( npcReply );
                                                        }
                                                    }
                                                }
                                                break;
            }
            // Neutral and no reply snap to Idle, and Run fades to Idle over fadeTime. Aggressive
            // and Submissive rebuild a pose from the level.
            if ( npcReply == SocialAction.None || npcReply == SocialAction.Neutral )
            {
                npcModel.animation.CrossFade ( "Idle", 0, UnityEngine.PlayMode.StopAll );
                ResetNpcAnimations ();
            }
            else if ( npcReply == SocialAction.Run )
            {
                npcModel.animation.CrossFade ( "Idle", fadeTime, UnityEngine.PlayMode.StopAll );
                ResetNpcAnimations ();
            }
            else if ( npcReply == SocialAction.Aggressive )
            {
                npcModel.animation.CrossFade ( "Idle", 0, UnityEngine.PlayMode.StopAll );
                ResetNpcAnimations ();
                // Aggressive poses mirror the player's, from a T3 stance at level 1 up to the
                // galloping bite toward the player at level 4.
                switch ( npcBehaviorLevel )
                {
                    case  1 : npcModel.animation.CrossFade    ( "T3" );
                              break;
                    case  2 : npcModel.animation.CrossFade    ( "Ears_pricked" );
                              npcModel.animation.CrossFade    ( "T2" );
                              break;
                    case  3 : npcModel.animation.CrossFade    ( "Ears_pricked" );
                              npcModel.animation.CrossFade    ( "Snarl_only" );
                              npcModel.animation.CrossFade    ( "Bite_only" );
                              npcModel.animation.CrossFade    ( "T1" );
                              if  ( growlSound != null )
                                  npcAudio.PlayOneShot ( growlSound );
                              break;
                    case  4 : npcModel.animation.CrossFade    ( "Gallop" );
                              isBitePlaying                    = true;
                              isBiteReverse                    = false;
                              bitePosition                     = npcBoid.transform.position;
                              if ( biteSound != null )
                                  npcAudio.PlayOneShot ( biteSound );
                              break;
                }
            }
            else if ( npcReply == SocialAction.Submissive )
            {
                npcModel.animation.CrossFade ( "Idle", 0, UnityEngine.PlayMode.StopAll );
                ResetNpcAnimations ();
                // The level has just been lowered, so adding 1 picks the pose of the level the NPC
                // submitted from. An NPC that fell from 3 to 1 through the double drop above shows
                // the level 2 pose.
                switch ( npcBehaviorLevel + 1 )
                {
                    case  1 : npcModel.animation.CrossFade    ( "Avert_Gaze" );
                              npcModel.animation.CrossFade    ( "T3.5" );
                              if ( whineSound != null )
                                  npcAudio.PlayOneShot ( whineSound );
                              break;
                    case  2 : npcModel.animation.CrossFade    ( "Avert_Gaze" );
                              npcModel.animation.CrossFade    ( "Idle_head_down" );
                              npcModel.animation.CrossFade    ( "Ears_back" );
                              npcModel.animation.CrossFade    ( "T3.5" );
                              if ( whineSound != null )
                                  npcAudio.PlayOneShot ( whineSound );
                              break;
                    case  3 : npcModel.animation.CrossFade    ( "Avert_Gaze" );
                              npcModel.animation.CrossFade    ( "Idle_head_down" );
                              npcModel.animation.CrossFade    ( "Ears_back" );
                              npcModel.animation.CrossFade    ( "Crouch_only" );
                              npcModel.animation.CrossFade    ( "T4" );
                              if ( whineSound != null )
                                  npcAudio.PlayOneShot ( whineSound );
                              break;
                    case  4 : npcModel.animation.CrossFade    ( "Roll" );
                              npcModel.animation.CrossFade    ( "T4" );
                              if ( whineSound != null )
                                  npcAudio.PlayOneShot ( whineSound );
                              break;
                }
            }
            // Records the reply, None included, and shows its text.
            npcActionHistory.Add ( npcReply );
            npcResults      = result;
        }
    }

    /// <summary>
    /// Answers the player's affiliative move. When the level equals npcPreviousBehaviorLevel it
    /// replies Neutral. Otherwise it shows the previous-level text and plays the heart clip with a
    /// pose after a rise, or the lose-heart clip after a fall. npcPreviousBehaviorLevel moves only
    /// with the level, so a turn without a change still compares against the most recent change.
    /// </summary>
    public virtual void NpcAffiliativeAction ()
    {
        npcModel.animation.CrossFade ( "Idle", 0, UnityEngine.PlayMode.StopAll );
        ResetNpcAnimations ();
        if ( npcPreviousBehaviorLevel == npcBehaviorLevel )
        {
            npcActionHistory.Add ( SocialAction.Neutral );
            npcResults      = GetNeutralText ();
        }
        else
        {
            npcActionHistory.Add ( SocialAction.Affiliative );
            npcResults      = GetAffiliativePreviousLevelText ();
            if ( npcBehaviorLevel > npcPreviousBehaviorLevel )
            {
                npcGo.audio.volume  = heartVolume;
                npcGo.audio.PlayOneShot ( heartSound );
                // Same pose choice as the player's AffiliativeAction, played on the NPC, with the
                // approach moving the NPC toward the player.
                int level           = npcBehaviorLevel - 1;
                if  ( level > 4 )
                    level = 4;
                switch ( level )
                {
                    case  1 : npcModel.animation.CrossFade    ( "Tail_motion" );
                              break;
                    case  2 : npcModel.animation.CrossFade    ( "Trot" );
                              isSniffPlaying         = true;
                              isSniffReverse         = false;
                              sniffPosition          = npcBoid.transform.position;
                              if ( sniffNosesSound != null )
                                  playerAudio.PlayOneShot ( sniffNosesSound );
                              break;
                    case  3 : npcModel.animation.CrossFade    ( "Crouch_only" );
                              npcModel.animation.CrossFade    ( "Grin" );
                              isBowFirstTime          = true;
                              isBowPlaying            = true;
                              bowLastTime             = 0;
                              if ( grinSound != null )
                                  playerAudio.PlayOneShot ( grinSound );
                              break;
                    case  4 : npcModel.animation.CrossFade    ( "Trot" );
                              isFoodBegPlaying        = true;
                              isFoodBegReverse        = false;
                              foodBegPosition         = npcBoid.transform.position;
                              if ( foodBegSound != null )
                                  playerAudio.PlayOneShot ( foodBegSound );
                              break;
                }
            }
            else
            {
                npcGo.audio.volume  = heartVolume;
                npcGo.audio.PlayOneShot ( loseHeartSound );
            }
        }
    }

    /// <summary>
    /// Dispatches the NPC's turn by mission type.
    /// </summary>
    public virtual void NpcAction ()
    {
        if ( missionType == SocialMissionType.Territorial )
            NpcTerritorialAction ();  
        else
            NpcAffiliativeAction ();
    }
}
