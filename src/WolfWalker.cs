/*
 * Controls the player's wolf: each frame Update reads the keys, picks a gait and its top speed,
 * and starts ChangeAction coroutines that play animations and sounds and, in a networked game,
 * repeat the action on other machines. Start links the sibling components and the static
 * singleton, waits a frame for the low-detail model, then SetupWolf sets animation layers and the
 * pelt, size and sex from saved preferences, while SetStatBonuses scales speed, bite damage and
 * physiology from skill preferences. Bite, Feed, DropPup and DoJump are long coroutines that share
 * the isInBiteProcess and isJumping flags with Update, which keeps a second action from starting
 * over one in progress. Trigger callbacks lock the cursor onto nearby creatures and carcasses,
 * which is what Bite and Feed later act on. Death stores experience in a static field, spawns a
 * replacement wolf, points the singleton at it and destroys this one; the replacement's Start puts
 * the experience back.
 */
using System;
using System.Collections;

using UnityEngine;

using Boo.Lang.Runtime;
using Boo.Lang;
using UnityScript.Lang;


/// <summary>
/// The component on the player wolf's root object; Start expects sibling WolfFSM, BoidBase,
/// PlayerControlState, GaitController and Physiology components, and children named Wolf,
/// Wolf_lobone and WolfBite.
/// </summary>
[Serializable]
public class WolfWalker : MonoBehaviour {
	
	// The first time the player is instantiated via a save game, we have to restore the experience
	static private int savedExp = -1;
	
	// sounds
	public AudioClip howlSound;
	public float howlVolume = 1.0f;
	/// <summary>
	/// Used as the playback speed of the Howl clip in SetupWolf, so 0.6 plays it at 60% speed and
	/// makes the howl last longer than the authored clip.
	/// </summary>
	public float howlAnimationScale = 0.6f;
	public AudioClip eatSound;
	public float eatVolume = 0.6f;
	public AudioClip bowWhineSound;
	public float bowWhineVolume = 0.5f;
	public AudioClip biteSound;
	public float biteVolume = 0.5f;
	public AudioClip whimperSound;
	public float whimperVolume = 1.0f;
	public float minWhimperDamage = 5.0f;
	public AudioClip fallSound;
	public float fallVolume = 1.0f;
	
	// Locomotion: animations, variables
	private bool isWagging = false;
	/// <summary>
	/// Starts false and is set true only by the last cleanup branch of ChangeAction or when a wag
	/// finishes; until then Update ignores the Howl and Wag Tail inputs, both of which require it.
	/// </summary>
	private bool stoppedWagging = false;
	/// <summary>
	/// WagTail plays Tail_motion this many times in a row unless stoppedWagging cuts it short.
	/// </summary>
	private int numOfWags = 3;
	private Vector3 moveDirection = Vector3.zero;
	private bool grounded = false;
	/// <summary>
	/// The speed of the most recently chosen forward gait (stalk, gallop or trot);
	/// GrizzlyAsksForSpeed passes it to a grizzly as its escape speed.
	/// </summary>
	private float moveSpeed = 8.0f;
	public float trotSpeed = 4.0f;
	public float stalkSpeed = 2.0f;
	public float gallopSpeed = 8.0f;	
	/// <summary>
	/// Negative, so passing it to SetMaxSpeed while the vertical axis is below zero lets the wolf
	/// back up slowly.
	/// </summary>
	public float backwardsSpeed = -1.0f;
	private Vector3 rotateDirection = Vector3.zero;
	private Animation wolfAnim; 
	/// <summary>
	/// Assigned only at the very end of ChangeAction, after any awaited jump or wag coroutine, so
	/// during a leap or a wag it still holds the action from before.
	/// </summary>
	public WolfAction currentAction = WolfAction.Idle;
	/// <summary>
	/// Flipped by the Always Run button; when true and energy is not low, forward movement gallops
	/// instead of trotting.
	/// </summary>
	private bool alwaysRun = false;
	/// <summary>
	/// The vertical input axis as last read in Update, after energy scaling: above zero is forward,
	/// below zero is backwards. It drives the gait choice and health drain, and it ends eating and
	/// pup feeding when it changes.
	/// </summary>
	private float localMovement = 0.0f;
	private float lastFinalJourneyMissionRemind = 0.0f;
	public bool startFinalJourneyMissionOnHowl = false;
	
	// After action
	public float afterActionSpeedFactor = 0.75f;
	/// <summary>
	/// Bite waits this many seconds after finishing before clearing isInBiteProcess, so a new bite
	/// or feed cannot start during that time.
	/// </summary>
	public float afterActionDelayDuration = 2.5f;
	private float biteTimer = 0;
	private bool afterActionDelayIsActive = false;
	
	/// <summary>
	/// Found in Start; Death uses it to connect the replacement wolf to the world map.
	/// </summary>
	private TerritoryQuality oTerritoryQuality;

	/// <summary>
	/// The sibling Physiology; it must be assigned before SetStatBonuses runs, because that method
	/// reads and overwrites several of its fields.
	/// </summary>
	private Physiology phys;
	
	//the nose transform
	public Transform nose;
		
	// Eating
	public float eating_Duration = 2.0f;      //s
	/// <summary>
	/// Food taken from a carcass over one full eat; Bite divides it by eating_Duration, so 20 over
	/// 2 s gives 10 per second.
	/// </summary>
	public float eating_Consumption = 20.0f;  //energy
	
	// Skill Modifiers
	public float strengthBonusMaxPercent = 0.4f;
	/// <summary>
	/// SetStatBonuses scales a stat by the Max percent when the skill preference is above the
	/// midpoint and by the Min percent when it is below, so raising a skill moves the stat further
	/// than lowering it by the same amount.
	/// </summary>
	public float strengthBonusMinPercent = 0.3f;
	public float staminaBonusMaxPercent = 0.3f;
	public float staminaBonusMinPercent = 0.2f;
	public float speedBonusMaxPercent = 0.5f;	
	public float speedBonusMinPercent = 0.1f;	

	//the previous mouse position
	private Vector3 prevMousePosition;
	//the timer for starting the auto rotation
	private float autoRotateTimer = 0.0f;

	//scent rotation
	public float scentRotateSpeed = 1.5f;
	
	/// <summary>
	/// The local player's walker. Start sets it only when it is still unset and the wolf is offline
	/// or owned locally, and Death points it at the replacement. Static helpers such as isBiting,
	/// and several FSM flags, read it instead of this.
	/// </summary>
	public static WolfWalker singleton;
	
	//mission 
	private MissionFSM missionManager;
	
	//mate
	[HideInInspector]
	public GameObject mate;
	
	/// <summary>
	/// The child named WolfBite; bite range and closest-zone distances are measured from its
	/// position, and its AudioSource serves as howler.
	/// </summary>
	private Transform wolfBiteZone;
	
	// MonoBehaviours, etc
	private PlayerControlState pc;
	/// <summary>
	/// Read by GetExtraFood and the feeding code, which treat a null FSM as having no extra food.
	/// </summary>
	private WolfFSM fsm;
	/// <summary>
	/// Public, but Start replaces it with the sibling BoidBase.
	/// </summary>
	public BoidBase boid;
	private GaitController gaits;
	/// <summary>
	/// High-detail and low-detail model children; after a swap only one of the two is active and
	/// wolfAnim points to its Animation.
	/// </summary>
	private GameObject hqWolf;
	private GameObject lqWolf;
	private WolfMeters meters;
	private WorldMap map;
	private OptionsMenu options;
	private KeyboardLegendWindow legend;

	/// <summary>
	/// Holds the layer index returned by NameToLayer, which OnTriggerStay compares with a
	/// collider's gameObject.layer.
	/// </summary>
	private LayerMask autopilotLayer;
	private LayerMask azLayer;
	
	/// <summary>
	/// The pelt texture number read from preferences in SetupWolf; it is also copied to
	/// WolfController.
	/// </summary>
	[HideInInspector]
	public int peltIndex = 0;
	
	/// <summary>
	/// The pelt tint read from preferences in SetupWolf, defaulting to grey; it is copied to
	/// WolfController.peltColor.
	/// </summary>
	[HideInInspector]
	public Color myColor;
	
	/// <summary>
	/// Set by SetGhostPelt on a remote copy so that a later SetupWolf does not replace the received
	/// pelt with this machine's preferences.
	/// </summary>
	private bool peltsSetByNetwork = false;
	
	/// <summary>
	/// Any action other than Idle counts as moving, including howling, bowing and eating.
	/// </summary>
	public virtual bool isMoving(){
		return !(currentAction == WolfAction.Idle);
	}
	
	/// <summary>
	/// A separate source for the howl and the bow whine, so ChangeAction can stop them without
	/// cutting off the bite, eat and fall sounds on the main audio.
	/// </summary>
	private AudioSource howler;
	
	/// <summary>
	/// Chooses the bite clips: Lunge_forward_bite is set up and played only when true, and
	/// Lunge_forward_leap_on_gallop is used otherwise.
	/// </summary>
	private bool isHighQualityModel = false;
	
	private bool forceHowl = false;
	
	/// <summary>
	/// Grows while the wolf stands still and is reset to zero by forward movement, turning in place
	/// or swimming; GetIdleTime exposes it.
	/// </summary>
	private float idleTime;

	private bool galloping;
	
	// Damages
	public float healthLossPoints = 1.0f;
	/// <summary>
	/// While the wolf moves outside a social encounter, each full interval of movement costs
	/// healthLossPoints; for example, with the defaults, 60 s of walking costs 1 health, and any
	/// damage taken restarts the countdown.
	/// </summary>
	public float healthLossInterval = 60.0f;
	private float healthTimeleft;

	//quest alert
	private QuestAlert qa;

	/// <summary>
	/// Debug.Break pauses play in the editor so a missing nose transform is noticed at once.
	/// </summary>
	public virtual void PrintErrors(){
		if(!nose){
			Debug.Log("ERROR: No nose transform specified on "+gameObject.name);
			Debug.Break();
		}
	}
	
	// Use this for initialization
	public virtual void Start () {	
		// Resolves sibling components and scene singletons first, because SetStatBonuses, the
		// singleton check and the local-player setup below all use them.
		PlayerRest.finished = true;
		
		// Layer indices are stored for the trigger callbacks, which tell autopilot zones from
		// action zones by layer.
		autopilotLayer = LayerMask.NameToLayer("AutopilotZones");
		azLayer = LayerMask.NameToLayer("ActionZones");
		int playerLayer = LayerMask.NameToLayer("Player");
		
		// Found before SetStatBonuses, which calls meters.SetName.
		meters = (WolfMeters)FindObjectOfType(typeof(WolfMeters));
		
		hqWolf = transform.Find("Wolf").gameObject;
		lqWolf = transform.Find("Wolf_lobone").gameObject;
		
		// The death clip plays once instead of looping; it is set on both models, and SetupWolf
		// and Death set it again on the active one.
		hqWolf.animation["Fall_down_die"].wrapMode = WrapMode.Once;
		lqWolf.animation["Fall_down_die"].wrapMode = WrapMode.Once;
		
		//the FSM state
		fsm = (WolfFSM)GetComponent(typeof(WolfFSM));
		
		boid = (BoidBase)GetComponent(typeof(BoidBase));
		
		//player control state machine
		pc = (PlayerControlState) GetComponent(typeof(PlayerControlState));
		
		//wolf locomotion
		gaits = (GaitController)GetComponent(typeof(GaitController));

		// Must come before the experience restore and SetStatBonuses, which both depend on
		// physiology.
		phys = (Physiology)GetComponent(typeof(Physiology));

		// A value other than -1 means Death ran on a previous wolf; its experience is restored
		// once and then the marker is reset.
		if(savedExp != -1){
			PhysiologyBase.Experience = savedExp;
			savedExp = -1;
		}
		
		PrintErrors();

		// Starts the movement health-drain countdown at a full interval.
		healthTimeleft = healthLossInterval;
		
		// Expects a scene object named MissionManager that carries a MissionFSM.
		missionManager = (MissionFSM)GameObject.Find("MissionManager").GetComponent(typeof(MissionFSM));
		
		//setup global state singleton
		if(!singleton && (!GlobalState.DoNetworking || networkView.isMine))
			singleton = this;
		else
			Debug.LogWarning("Didn't set singleton on "+gameObject.name+": null? "+(singleton == null)+", DoNetworking? "+GlobalState.DoNetworking
				+", view is mine? "+networkView.isMine, gameObject);
		
		// Physics must not tip the wolf over; its rotation is set by code alone.
		if(rigidbody)
			rigidbody.freezeRotation = true;
		
		// The coroutine switches to the low-detail model and calls SetupWolf only one frame later,
		// so wolfAnim and howler stay unset for the rest of this frame.
		StartCoroutine(UseLowQualityModel());

		// Applies skill preferences to speed, bite damage and physiology; see SetStatBonuses.
		SetStatBonuses();
		
		// Needed by Bite, LateUpdate and GetClosestActionZone to measure distances from the mouth.
		wolfBiteZone = this.transform.Find("WolfBite");
		
		//this is a newly created wolf, so set the cursor's player to this
		if((!Network.isServer && !Network.isClient) || networkView.isMine){
			// Runs for an offline wolf or the locally owned networked one: it hooks the cursor,
			// options, mission manager and scent display to this wolf and hides its own pack
			// marker.
			Cursor3D.singleton.SetPlayerWolf(this.gameObject);
			fsm.SetPlayerControlled();
			
			GameObject optionsObj = GameObject.Find("Options");
			if(optionsObj)
				((OptionsMenu)optionsObj.GetComponent(typeof(OptionsMenu))).SetWolfWalker(this);
			
			missionManager.SetPlayerTransform(this.transform);
		
			//this occurs when we're in a non-networked game, so we use the player name preference
			if(!GlobalState.DoNetworking)
				((PlayerNameDisplay)GetComponent(typeof(PlayerNameDisplay))).SetDisplayName(this.GetName());
			
			// Throws if the MapMarker/pack child is missing; the pack marker is hidden on the
			// player's own wolf.
			Transform allMarks = transform.Find("MapMarker/pack");
			allMarks.gameObject.active = false;
			
			RaycastForScents scentDisplay = (RaycastForScents)FindObjectOfType(typeof(RaycastForScents));
			scentDisplay.SetWolfCamera(this.gameObject);
		}
		
		// Cached for Death and the map and menu logic; any of these can be null if the scene lacks
		// the object.
		oTerritoryQuality = (TerritoryQuality) FindObjectOfType(typeof(TerritoryQuality));
		map = (WorldMap) FindObjectOfType(typeof(WorldMap));
		options = (OptionsMenu) FindObjectOfType(typeof(OptionsMenu));
		legend = (KeyboardLegendWindow) FindObjectOfType(typeof(KeyboardLegendWindow));
		
		// Points the mission's pup-drop hook at this instance, so the wolf whose Start ran most
		// recently receives it.
		FinalJourneyMission.DropPup = DropPupCoroutine;
	}

	/// <summary>
	/// Returns the local player's name on every instance, including remote copies, because it reads
	/// a static value.
	/// </summary>
	[RPC]
	public virtual string GetName(){
		return NetworkController.localWolfName;
	}
	
	/// <summary>
	/// Runs after a model swap: it takes the first Animation in the children, loops locomotion on
	/// layer 0, and puts one-shot actions on layer 1 so they override locomotion while they play.
	/// </summary>
	public virtual void SetupWolf(){
		wolfAnim = (Animation)GetComponentInChildren(typeof(Animation));
		wolfAnim.Stop();
		wolfAnim.wrapMode = WrapMode.Loop;
		
		howler = (AudioSource)transform.Find("WolfBite").GetComponent(typeof(AudioSource));
		
		wolfAnim["Howl"].wrapMode = WrapMode.Once;
		// Layer 1 wins over the layer 0 locomotion clips for as long as the howl plays.
		wolfAnim["Howl"].layer = 1;
		wolfAnim["Howl"].speed = howlAnimationScale;
		
		if(isHighQualityModel){
			wolfAnim["Lunge_forward_bite"].wrapMode = WrapMode.Once;
			wolfAnim["Lunge_forward_bite"].layer = 1;
		}
		
		wolfAnim["Lunge_forward_leap_on_place"].wrapMode = WrapMode.Once;
		wolfAnim["Lunge_forward_leap_on_place"].layer = 1;

		wolfAnim["Lunge_forward_leap_on_gallop"].wrapMode = WrapMode.Once;
		wolfAnim["Lunge_forward_leap_on_gallop"].layer = 1;
		
		if(isHighQualityModel){
			wolfAnim["Lunge_forward_leap_bite_on_place"].wrapMode = WrapMode.Once;
			wolfAnim["Lunge_forward_leap_bite_gallop"].wrapMode = WrapMode.Once;
		}

		wolfAnim["Hang_on_rear_walk_forward"].wrapMode = WrapMode.Loop;
		wolfAnim["Hang_on_rear_walk_forward"].layer = 1;
		// Weight 0 keeps the hang clip silent until Bite raises it while holding onto an elk.
		wolfAnim["Hang_on_rear_walk_forward"].weight = 0;

		wolfAnim["Fall_down_die"].wrapMode = WrapMode.Once;
		wolfAnim["Fall_down_die"].layer = 1;
		wolfAnim["Fall_down_die"].weight = 1;
		
		wolfAnim["Crouch_only"].wrapMode = WrapMode.Once;
		wolfAnim["Crouch_only"].layer = 1;
		wolfAnim["Crouch_only"].weight = 1;

		wolfAnim["Tail_motion"].wrapMode = WrapMode.Once;
		wolfAnim["Tail_motion"].layer = 1;
		wolfAnim["Tail_motion"].weight = 1;
		
		// Set pelt and size
		if(!peltsSetByNetwork){
			//setup pelt colors
			Color defaultColor = Color.grey;
			// The tint comes from the saved RGB preferences, each defaulting to grey's channel,
			// with alpha fixed at 1.
			myColor = new Color(LoadSaveGame.FloatPref("Wolf Pelt R", defaultColor.r), LoadSaveGame.FloatPref("Wolf Pelt G", defaultColor.g), LoadSaveGame.FloatPref("Wolf Pelt B", defaultColor.b), 1);

			WolfPelts pelts = (WolfPelts)transform.GetComponentInChildren(typeof(WolfPelts));
			pelts.SetPeltColor(myColor, wolfAnim.transform);
			
			// The same preference is read again for SetPeltTexture; both default to pelt 0.
			peltIndex = LoadSaveGame.IntPref("Wolf Pelt Number", 0);
			pelts.SetPeltTexture(LoadSaveGame.IntPref("Wolf Pelt Number", 0), wolfAnim.transform);
			
			WolfController.peltColor = myColor;
			WolfController.peltIndex = peltIndex;
		}
		
		//handle wolf size
		float wolfSize = LoadSaveGame.FloatPref("Wolf Size", 1.0f);
		
		// Scales whichever model child is found first, preferring Wolf, uniformly by the saved
		// Wolf Size, which defaults to 1.
		Transform wolfModelLocalTransform = transform.Find("Wolf");
		if(!wolfModelLocalTransform)
			wolfModelLocalTransform = transform.Find("Wolf_lobone");
		wolfModelLocalTransform.transform.localScale = new Vector3(wolfSize, wolfSize, wolfSize);
		
		//get the wolf sex
		int sex = LoadSaveGame.IntPref("Wolf Sex", 0);
		// Maps the preference to a sex: 1 gives female, and 0 or any other value gives male.
		if(sex == 0)
			phys.sex = Sex.Male;
		else if(sex == 1)
			phys.sex = Sex.Female;
		else
			phys.sex = Sex.Male;
		
		//get name
		if(!GlobalState.DoNetworking)
			((PlayerNameDisplay)GetComponent(typeof(PlayerNameDisplay))).SetDisplayName(this.GetName());
	}
	
	// Update current Health/Energy
	public virtual void SetHealthPercentage(object percent){
		// Only the HUD of the local player changes; remote copies and scenes without WolfMeters
		// ignore the call. The value arrives boxed and is unboxed as a float.
		if(!meters || (GlobalState.DoNetworking && !networkView.isMine))
			return;
		meters.SetHealth(RuntimeServices.UnboxSingle(percent));
	}

	/// <summary>
	/// Same guard as SetHealthPercentage, for the energy bar.
	/// </summary>
	public virtual void SetEnergyPercentage(object percent){
		if(!meters || (GlobalState.DoNetworking && !networkView.isMine))
			return;
		meters.SetEnergy(RuntimeServices.UnboxSingle(percent));
	}
	
	// Refresh wolf speed from skills
	// The values before any bonus, kept from the first call so that a later one does not compound.
	private float[] unbonused;
	/// <summary>
	/// Rebuilds every bonused stat from the base values saved on the first call, so repeated calls
	/// do not compound. Each skill fraction f in [0,1] gives delta = base·(f−0.5)·2, which is
	/// scaled by the Max percent when positive and the Min percent when negative. Example: gallop 8
	/// and speed 0.75 give delta 4 and 8 + 0.5·4 = 10; speed 0.25 gives delta −4 and 8 + 0.1·(−4) =
	/// 7.6.
	/// </summary>
	public virtual void SetStatBonuses(){
		// The array order is gallop speed, initial bite damage, sustained bite damage, physiology
		// strength, stamina energy modifier and energy recovery rate, which the indexes below rely
		// on.
		if(unbonused == null)
			unbonused = new float[]{gallopSpeed, initialBiteDamage, sustainedDamagePerSecond, phys.strength, phys.staminaEnergyModifier, phys.energyRecoveryRate};
		meters.SetName(GetName());
		
		float speedFraction = Mathf.Clamp(LoadSaveGame.FloatPref("Wolf Speed", 0.5f), 0, 1f);
		float strengthFraction = Mathf.Clamp(LoadSaveGame.FloatPref("Wolf Strength", 0.5f), 0, 1f);
		float staminaFraction = Mathf.Clamp(LoadSaveGame.FloatPref("Wolf Stamina", 0.5f), 0, 1f);

		//if impossible attribute levels are input, just set them to the middle point.
		if(speedFraction + strengthFraction + staminaFraction > 1.5f){
			
			// For example, 0.6 + 0.6 + 0.6 = 1.8 exceeds the 1.5 budget, so all three fractions
			// fall back to 0.5 and every stat keeps its base value.
			speedFraction = staminaFraction = strengthFraction = 0.5f;
		}
		
		// Speed
		float baseGallopSpeed = unbonused[0];
		// Ranges from −base at fraction 0, through 0 at 0.5, to +base at fraction 1.
		float delta = baseGallopSpeed * (speedFraction - 0.5f)*2f;
		
		if (delta > 0)
			baseGallopSpeed += speedBonusMaxPercent * delta;
		else
			baseGallopSpeed += speedBonusMinPercent * delta;

		PlayerControlState walkerController = ((PlayerControlState)GetComponent(typeof(PlayerControlState)));
		// The player controller's top run speed follows the adjusted gallop speed.
		walkerController.maxRunSpeed = baseGallopSpeed;
		// Overwrites the serialized gallopSpeed with the adjusted value. A second call starts again
		// from the unbonused speed.
		gallopSpeed = baseGallopSpeed;
		
		// Combat strength/
		float baseInitialBiteDamage = unbonused[1];
		// Both bite damage values use the same strength fraction and the same asymmetric scaling.
		delta = baseInitialBiteDamage * (strengthFraction - 0.5f)*2f;
		if (delta > 0)
			baseInitialBiteDamage += strengthBonusMaxPercent * delta;
		else
			baseInitialBiteDamage += strengthBonusMinPercent * delta;
		initialBiteDamage = baseInitialBiteDamage;

		float baseSustainedDamagePerSecond = unbonused[2];
		delta = baseSustainedDamagePerSecond * (strengthFraction - 0.5f)*2f;
		if (delta > 0)
			baseSustainedDamagePerSecond += strengthBonusMaxPercent * delta;
		else
			baseSustainedDamagePerSecond += strengthBonusMinPercent * delta;
		sustainedDamagePerSecond = baseSustainedDamagePerSecond;
		
		//also apply the strength to physiology
		float basePhysStrength = unbonused[3];
		// The sign is reversed here: more strength lowers physiology strength. With base 10 and
		// strength 1, delta is 10 and the result is 10 − 0.4·10 = 6.
		delta = basePhysStrength * (strengthFraction - 0.5f)*2f;
		if (delta > 0)
			basePhysStrength -= strengthBonusMaxPercent * delta;
		else
			basePhysStrength -= strengthBonusMinPercent * delta;
		phys.strength = basePhysStrength;
		
		// Stamina
		float staminaEnergyUsageFactor = unbonused[4];
		// More stamina lowers this factor, which multiplies energy use (for example, in DoJump).
		// Base 1 with stamina 1 gives 1 − 0.3 = 0.7.
		delta = staminaEnergyUsageFactor * (staminaFraction - 0.5f)*2f;
		if (delta > 0)
			staminaEnergyUsageFactor -= staminaBonusMaxPercent * delta;
		else
			staminaEnergyUsageFactor -= staminaBonusMinPercent * delta;
		phys.staminaEnergyModifier = staminaEnergyUsageFactor;
		
		// Energy recovery rate
		float energyRecoveryRate = unbonused[5];
		// More stamina raises the recovery rate, the opposite direction from the usage factor
		// above.
		delta = energyRecoveryRate * (staminaFraction - 0.5f)*2f;
		if (delta > 0)
			energyRecoveryRate += staminaBonusMaxPercent * delta;
		else
			energyRecoveryRate += staminaBonusMinPercent * delta;
		phys.energyRecoveryRate = energyRecoveryRate;
	}
	
	public virtual bool IsHighQualityModel(){
		return isHighQualityModel;
	}
	
	// Coroutine for swapping models
	public virtual IEnumerator FadeModelToHigh(){
		// Does nothing if the high-detail model is already in use. Otherwise it activates that
		// model with the saved pelt, then for about one second of frames forces both models' Idle
		// clips to the same normalized time so they line up before the low-detail model is
		// switched off.
		if(isHighQualityModel)
			yield break;
		
		hqWolf.SetActiveRecursively(true);
		
		Color defaultColor = Color.grey;
		Color myColor = new Color(LoadSaveGame.FloatPref("Wolf Pelt R", defaultColor.r), LoadSaveGame.FloatPref("Wolf Pelt G", defaultColor.g), LoadSaveGame.FloatPref("Wolf Pelt B", defaultColor.b), 1);
		
		WolfPelts pelts = (WolfPelts)transform.GetComponentInChildren(typeof(WolfPelts));
		pelts.SetPeltColor(myColor, hqWolf.transform);
		pelts.SetPeltTexture(LoadSaveGame.IntPref("Wolf Pelt Number", 0), hqWolf.transform);
		
		// Advanced by Time.deltaTime, so the loop lasts roughly one second whatever the frame
		// rate.
		float counter = 0;
		while(counter < 1){
			hqWolf.animation.CrossFade("Idle");
			wolfAnim.CrossFade("Idle");
			hqWolf.animation["Idle"].normalizedTime = counter;
			wolfAnim["Idle"].normalizedTime = counter;
			counter += Time.deltaTime;
			yield return null;
		}
		
		// Only after the fade do wolfAnim and the quality flag move to the high-detail model, so
		// until then animation calls still go to the low-detail one.
		lqWolf.SetActiveRecursively(false);
		
		wolfAnim = (Animation)hqWolf.GetComponent(typeof(Animation));
		
		isHighQualityModel = true;
		
		yield return null;
	}
	
	// Coroutine for swapping models
	public virtual IEnumerator FadeModelToLow(){
		// Mirrors FadeModelToHigh in the other direction, and finally re-runs SetupWolf so that
		// the low-detail Animation gets its clip settings and the saved pelt.
		if(!isHighQualityModel)
			yield break;
		
		lqWolf.SetActiveRecursively(true);
		
		float counter = 0;
		while(counter < 1){
			lqWolf.animation.CrossFade("Idle");
			wolfAnim.CrossFade("Idle");
			lqWolf.animation["Idle"].normalizedTime = counter;
			wolfAnim["Idle"].normalizedTime = counter;
			counter += Time.deltaTime;
			yield return null;
		}
		
		hqWolf.SetActiveRecursively(false);
		
		wolfAnim = (Animation)lqWolf.GetComponent(typeof(Animation));
		
		isHighQualityModel = false;
		
		SetupWolf();
	}
	
	//Don't use this to fade out the HQ model!
	public virtual void UseHighQualityModel(){
		// Switches models at once with no fade, then points wolfAnim at the high-detail Animation
		// and applies the saved pelt to it.
		hqWolf.SetActiveRecursively(true);
		lqWolf.SetActiveRecursively(false);
		isHighQualityModel = true;
		wolfAnim = hqWolf.animation;
		
		Color defaultColor = Color.grey;
		Color myColor = new Color(LoadSaveGame.FloatPref("Wolf Pelt R", defaultColor.r), LoadSaveGame.FloatPref("Wolf Pelt G", defaultColor.g), LoadSaveGame.FloatPref("Wolf Pelt B", defaultColor.b), 1);
		
		WolfPelts pelts = (WolfPelts)transform.GetComponentInChildren(typeof(WolfPelts));
		pelts.SetPeltColor(myColor, hqWolf.transform);
		pelts.SetPeltTexture(LoadSaveGame.IntPref("Wolf Pelt Number", 0), hqWolf.transform);
	}
	
	/// <summary>
	/// Activates the low-detail model, then waits one frame before SetupWolf looks up the active
	/// Animation.
	/// </summary>
	public virtual IEnumerator UseLowQualityModel(){
		hqWolf.SetActiveRecursively(false);
		lqWolf.SetActiveRecursively(true);
		isHighQualityModel = false;
		yield return null;
		SetupWolf();
	}
	
	/// <summary>
	/// Applies only on a remote copy whose view ID matches. The flag is set first so a later
	/// SetupWolf keeps the received pelt, and wolfAnim is looked up if SetupWolf has not yet run.
	/// </summary>
	[RPC]
	public virtual void SetGhostPelt(NetworkViewID vid, int peltNumber, Vector3 rgb){

		if(vid == networkView.viewID && !networkView.isMine){
			peltsSetByNetwork = true;
			if(!wolfAnim)
				wolfAnim = (Animation)GetComponentInChildren(typeof(Animation));
			
			if(Application.isEditor)
				ChatWindow.main.println("Received pelt id:" + peltNumber + " vid: " + vid + " my vid: " + networkView.viewID+" is mine: "+networkView.isMine);
			WolfPelts pelts = (WolfPelts)transform.GetComponentInChildren(typeof(WolfPelts));
			pelts.SetPeltTexture(peltNumber, wolfAnim.transform);
			Color newCol = new Color(rgb.x, rgb.y, rgb.z, 1);
			pelts.SetPeltColor(newCol, wolfAnim.transform);
			pelts.DestroyPelts();
		}
	}
	
	/// <summary>
	/// The view ID is not compared, so any call applies the scale to this copy's model.
	/// </summary>
	[RPC]
	public virtual void SetGhostScale(NetworkViewID vid, float scale){
		Transform wolfModelLocalTransform = transform.Find("Wolf");
		if(!wolfModelLocalTransform)
			wolfModelLocalTransform = transform.Find("Wolf_lobone");
		
		wolfModelLocalTransform.transform.localScale = new Vector3(scale,scale,scale);
	}
	
	/// <summary>
	/// Runs on every copy whose view ID matches, the owner included.
	/// </summary>
	[RPC]
	public virtual void SetGhostName(NetworkViewID vid, string ghostName){
		if(vid == networkView.viewID){
			Debug.Log("Got ghostname "+ghostName);
			((PlayerNameDisplay)gameObject.GetComponent(typeof(PlayerNameDisplay))).SetDisplayName(ghostName);
		}
	}
	
	// Network instantiation callback
	public virtual void OnNetworkInstantiate(NetworkMessageInfo msg){

		//this wolf represents the local player
		if(networkView.isMine){
			((PlayerNameDisplay)GetComponent(typeof(PlayerNameDisplay))).SetDisplayName(GetName());
			
			// Owner path: it moves the camera target out of the wolf's hierarchy and hooks the
			// compass, cursor and mission manager to this wolf.
			WolfCamera cam = (WolfCamera)GetComponent(typeof(WolfCamera));
			cam.cameraTarget = transform.Find("CameraTarget");
			cam.cameraTarget.transform.parent = null;
			
			CompassController.main.SetTrackByObject(gameObject);
			CompassRotate.main.SetTrackByObject(transform.Find("CompassDirection"));
			
			Cursor3D.singleton.SetPlayerWolf(this.gameObject);
			if(!missionManager)
				missionManager = (MissionFSM)GameObject.Find("MissionManager").GetComponent(typeof(MissionFSM));
			missionManager.SetPlayerTransform(this.transform);
			
			if(Application.isEditor)
				ChatWindow.main.println("Sending pelt id");
			// Buffered RPCs reach players who join later too. Values come straight from
			// PlayerPrefs, which return 0 for missing keys, rather than from the LoadSaveGame
			// defaults used in SetupWolf.
			networkView.RPC("SetGhostPelt", RPCMode.OthersBuffered, networkView.viewID, PlayerPrefs.GetInt("Wolf Pelt Number"), new Vector3(PlayerPrefs.GetFloat("Wolf Pelt R"), PlayerPrefs.GetFloat("Wolf Pelt G"), PlayerPrefs.GetFloat("Wolf Pelt B")));
			networkView.RPC("SetGhostScale", RPCMode.OthersBuffered, networkView.viewID, PlayerPrefs.GetFloat("Wolf Size"));
			networkView.RPC("SetGhostName", RPCMode.OthersBuffered, networkView.viewID, GetName());
		}else{
			//	this is a ghost version of us on someone else's machine
			Transform playerMarker = transform.Find("MapMarker/player");
			// On a ghost copy, the player marker is hidden, the object is renamed, and the camera
			// component is removed so that only the owner drives a camera.
			playerMarker.gameObject.active = false;

			name = name + " -- ghost";

			Destroy(GetComponent(typeof(WolfCamera)));
		}
	}

	/// <summary>
	/// Seconds spent standing still, as accumulated in Update.
	/// </summary>
	public virtual float GetIdleTime(){
		return idleTime;
	}
	
	/// <summary>
	/// Food the FSM holds for feeding pups or the pack, or 0 when there is no FSM.
	/// </summary>
	public virtual float GetExtraFood(){
		if(fsm != null)
			return fsm.ExtraFood;
		else
			return 0;
	}
	
	/// <summary>
	/// Marks the singleton's FSM as howling, starts the Howl action, asks the mate to howl too, and
	/// counts the howl for pup training when that mission is unlocked.
	/// </summary>
	public virtual void DoHowl(bool force){
		WolfWalker.singleton.GetComponent<WolfFSM>().isHowling = true;
		StartCoroutine(ChangeAction(WolfAction.Howl));
		
		//tell the mate to start howling
		if(mate)
			mate.GetComponent<MateFSM>().StartCoroutine(mate.GetComponent<MateFSM>().PlayerHowl());

		if(TrainPupsMission.Main.MissionIsUnlocked)
			TrainPupsMission.RegisterHowl();
		
		// A one-shot: the first howl with this flag set sets pack affinity to 1, marks the current
		// episode mission's GUI finished, and clears the flag.
		if(startFinalJourneyMissionOnHowl){
			PuppyManager.PackAffinity = 1.0f;

			Ep2MissionManager.CurrentMission.InitGUIFinished(true);
			startFinalJourneyMissionOnHowl = false;
		}
	}
	
	private bool inputDisabled = false;
	/// <summary>
	/// Sets a local flag that makes Update return at once, and also disables the player
	/// controller's inputs.
	/// </summary>
	public virtual void DisableInputs(){
		inputDisabled = true;
		PlayerControlState.DisableInputs();
	}
	
	/// <summary>
	/// Per-frame input handling in a fixed order: pup-feed hint, guards, editor keys, health drain,
	/// gait choice, leap, bow, howl, wag, bite or feed, then movement input. Each action is started
	/// through ChangeAction.
	/// </summary>
	public virtual void Update(){
		if(inputDisabled)
			return;
		
		//remind the player that a nearby pup can be fed
		ActionZone activeZone = Cursor3D.singleton.activeActionZone;
		// This hint runs before the dead, chat and ownership guard below, so it also runs on ghost
		// copies. It fires when the cursor's zone offers Pick up on a pup within 1.2 units, the
		// FSM holds extra food, and tutorials are on.
		if(activeZone != null && activeZone.actionIsAvailable("Pick up")){
			PuppyFSM nearPup = (PuppyFSM)activeZone.transform.root.GetComponent(typeof(PuppyFSM));
			if(qa == null)
				qa = (QuestAlert)FindObjectOfType(typeof(QuestAlert));
			if(fsm != null && fsm.ExtraFood > 0 && nearPup != null)
				if((nearPup.transform.position - transform.position).magnitude <= 1.2f && qa.showTutorials)
					PuppyBrains.InfoNotifier.Invoke("Press F to feed pup", 0.4f);
		}
		
		// Past this point, only a living, locally controlled wolf with the chat closed handles
		// input.
		if(isDead || ChatWindow.chatActive || GlobalState.DoNetworking && !networkView.isMine)
			return;
		
		//editor shortcuts
		if(Application.isEditor){
			// Editor-only keys: one swaps the model, one broadcasts Death, and one spawns a test
			// mate next to the wolf.
			if(Input.GetKeyDown("[8]")){
				if(isHighQualityModel)
					StartCoroutine(FadeModelToLow());
				else
					StartCoroutine(FadeModelToHigh());
			}
			if(Input.GetKeyDown("[4]"))
				BroadcastMessage("Death");
			if(Input.GetKeyDown("[1]")){
				mate = missionManager.InstantiateMate(transform, Vector3.zero);
				((Physiology)mate.GetComponent(typeof(Physiology))).SetupMate((Physiology)singleton.GetComponent(typeof(Physiology)), "Test mate", 100, 100);
				((WolfMeters)FindObjectOfType(typeof(WolfMeters))).SetMateStatus(true);
				((CompassController)FindObjectOfType(typeof(CompassController))).RegisterMate(mate.transform);
			}
		}
		
		// The ownership check repeats the guard above; the toggle keeps its value across frames.
		if(Input.GetButtonDown("Always Run"))
			if(!GlobalState.DoNetworking || networkView.isMine)
				alwaysRun = !alwaysRun;
		
		//health slowly drains while moving
		if(localMovement != 0 && !missionManager.GetSocialActive()){
			// Recent damage restarts the countdown, so the drain applies only after a full
			// interval without being hurt.
			if(phys.wasDamaged())
				healthTimeleft = healthLossInterval;
			healthTimeleft -= Time.deltaTime;
			if(healthTimeleft <= 0){
				phys.Damage(healthLossPoints);
				healthTimeleft = healthLossInterval;
			}
		}
		
		// Remembers whether the gait is trot (or backwards) so that the energy scaling further
		// down skips it.
		bool trotting;
		// Forward input on the ground: Shift selects stalk, Always Run with enough energy selects
		// gallop, and anything else selects trot. Each case sets the controller's top speed, and
		// ChangeAction starts only when the action actually changes, to avoid restarting the
		// animation and resending the network call every frame.
		if(localMovement > 0 && !isJumping && currentAction != WolfAction.Pickup){
			idleTime = 0;
			Cursor2D.singleton.pauseKeyInput = false;
			if(Input.GetKey("left shift") || Input.GetKey("right shift")){
				trotting = false;
				galloping = false;
				moveSpeed = stalkSpeed;
				pc.SetMaxSpeed(stalkSpeed);
				if(currentAction != WolfAction.Stalk)
					StartCoroutine(ChangeAction(WolfAction.Stalk));
			}else if(alwaysRun && !phys.isLowEnergy()){
				trotting = false;
				galloping = true;
				moveSpeed = gallopSpeed;
				pc.SetMaxSpeed(gallopSpeed);
				if(currentAction != WolfAction.Gallop)
					StartCoroutine(ChangeAction(WolfAction.Gallop));
			}else{
				trotting = true;
				galloping = false;
				moveSpeed = trotSpeed;
				pc.SetMaxSpeed(trotSpeed);
				if(currentAction != WolfAction.Trot)
					StartCoroutine(ChangeAction(WolfAction.Trot));
			}
		}else{
			// With no forward input, or while jumping or picking up, the top speed is zero. A boid
			// turn in progress becomes TurnInPlace and pauses the 2D cursor's key input.
			trotting = false;
			galloping = false;
			pc.SetMaxSpeed(0);
			if(boid.TurnInProgress()){
				idleTime = 0;
				Cursor2D.singleton.pauseKeyInput = true;
				if(currentAction != WolfAction.TurnInPlace)
					StartCoroutine(ChangeAction(WolfAction.TurnInPlace));
			}else{
				// Standing actions (howl, bow, wag, eat, regurgitate, pickup) and Idle itself are
				// left to end on their own; any moving action such as a trot falls back to Idle.
				if(currentAction != WolfAction.Howl && currentAction != WolfAction.Bow && currentAction != WolfAction.WagTail &&
						currentAction != WolfAction.Idle && currentAction != WolfAction.Eat && currentAction != WolfAction.Regurgitate &&
						currentAction != WolfAction.Pickup)
					StartCoroutine(ChangeAction(WolfAction.Idle));
				idleTime += Time.deltaTime;
				Cursor2D.singleton.pauseKeyInput = false;
			}
		}
		
		//leaping
		if(Input.GetButtonDown("Leap"))
			if(!GlobalState.DoNetworking || networkView.isMine)
				if(!PlayerRest.Resting && !boid.Swimming){
					// From a moving gait, the leap is the longer running jump; otherwise it is the
					// standing leap. Resting and swimming block both.
					if(currentAction == WolfAction.Gallop || currentAction == WolfAction.Trot || currentAction == WolfAction.Stalk)
						StartCoroutine(ChangeAction(WolfAction.GallopLeap));
					else
						StartCoroutine(ChangeAction(WolfAction.Leap));
				}
		
		//bowing
		if(Input.GetButtonDown("Bow") && currentAction != WolfAction.Gallop && currentAction != WolfAction.Trot && currentAction != WolfAction.Stalk &&
				currentAction != WolfAction.Backwards && currentAction != WolfAction.TurnInPlace && GlobalState.DoNetworking && networkView.isMine &&
				currentAction != WolfAction.Bow)
			StartCoroutine(ChangeAction(WolfAction.Bow));
		else if(currentAction == WolfAction.Bow && !wolfAnim.IsPlaying("Crouch_only")){
			// Ends the bow once Crouch_only has stopped playing. The bow input above is accepted
			// only when GlobalState.DoNetworking is set and this view is owned.
			if(!GlobalState.DoNetworking || networkView.isMine)
				StartCoroutine(ChangeAction(WolfAction.Idle));
		}
		
		// Howl and wag state is kept on the singleton's FSM, not necessarily on this instance's
		// own.
		WolfFSM singletonFSM = (WolfFSM)singleton.GetComponent(typeof(WolfFSM));
		
		//howling
		if(Input.GetButtonDown("Howl") && !Input.GetKey("left shift") && !Input.GetKey("right shift") && currentAction != WolfAction.Gallop &&
				currentAction != WolfAction.Trot && currentAction != WolfAction.Stalk && currentAction != WolfAction.Backwards &&
				currentAction != WolfAction.TurnInPlace && currentAction != WolfAction.Howl && currentAction != WolfAction.WagTail && stoppedWagging &&
				(!GlobalState.DoNetworking || networkView.isMine) && boid.Pup == null && !singletonFSM.isPeeing && !boid.Swimming)
			DoHowl(false);
		else if(currentAction == WolfAction.Howl && !wolfAnim.IsPlaying("Howl") && (!GlobalState.DoNetworking || networkView.isMine)){
			// When the Howl clip finishes, the wolf returns to Idle and the howl counts toward
			// territory marking, unless the final journey is active.
			StartCoroutine(ChangeAction(WolfAction.Idle));
			// Otherwise, any action other than Howl clears the FSM's howling flag each frame.
			if(MarkTerritoryMission.Main.MissionIsUnlocked && !FinalJourneyMission.Main.MissionIsActive)
				MarkTerritoryMission.Main.RegisterHowl(transform);
		}else if(currentAction != WolfAction.Howl)
			singletonFSM.isHowling = false;
		
		//tail wagging
		if(Input.GetButtonDown("Wag Tail") && !Input.GetKey("left shift") && !Input.GetKey("right shift") && currentAction != WolfAction.Gallop &&
				currentAction != WolfAction.Trot && currentAction != WolfAction.Stalk && currentAction != WolfAction.Backwards &&
				currentAction != WolfAction.TurnInPlace && currentAction != WolfAction.Howl && currentAction != WolfAction.WagTail && stoppedWagging &&
				(!GlobalState.DoNetworking || networkView.isMine) && !singletonFSM.isPeeing && !singletonFSM.isWagging && !boid.Swimming){
			// Marks the FSM as wagging before ChangeAction runs WagTail, and asks the mate to wag
			// too.
			singletonFSM.isWagging = true;
			StartCoroutine(ChangeAction(WolfAction.WagTail));
			if(mate)
				mate.GetComponent<MateFSM>().StartCoroutine(mate.GetComponent<MateFSM>().PlayerWag());
		}else if(currentAction == WolfAction.WagTail && !wolfAnim.IsPlaying("WagTail") && (!GlobalState.DoNetworking || networkView.isMine)){
			// Clears the wag flags and returns to Idle once the wag is over.
			singletonFSM.isWagging = false;
			stoppedWagging = true;
			StartCoroutine(ChangeAction(WolfAction.Idle));
		}
		
		//biting, feeding and social encounters
		if((Input.GetKeyDown("f") || Input.GetButtonDown("Bite")) && !WolfCamera.flyingCamera && pc.HasLock() && !isInBiteProcess && !WindowManager.isLocked &&
				(!GlobalState.DoNetworking || networkView.isMine) && boid.Pup == null){
			// The f key always tries to feed a pup. The Bite button starts a social encounter when
			// the cursor's zone belongs to an object tagged SocialWolf and the cursor is shown;
			// otherwise it starts Bite. This whole branch is skipped while a pup is carried or a
			// bite is in progress.
			if(Input.GetKeyDown("f"))
				StartCoroutine(Feed());
			else{
				Transform zoneParent = null;
				if(Cursor3D.singleton.activeActionZone)
					zoneParent = Cursor3D.singleton.activeActionZone.transform.parent;
				else
					zoneParent = null;
				if(Cursor3D.singleton.activeActionZone && zoneParent && zoneParent.tag == "SocialWolf" && Cursor2D.singleton.cursor.enabled)
					((Physiology)Cursor3D.singleton.activeActionZone.transform.root.GetComponent(typeof(Physiology))).GetSWTrigger().BroadcastMessage("StartSocialEncounter");
				else{
					// isInBiteProcess is set here, before the coroutine starts, so no second Bite
					// can begin in the same frame.
					if(!isInBiteProcess){
						isInBiteProcess = true;
						StartCoroutine(Bite());
					}
					// The time of the last bite press is recorded even when no new bite started.
					biteTimer = Time.time;
				}
			}
		}else if(Input.GetButtonDown("Bite") && boid.Pup != null && !isInBiteProcess)
			StartCoroutine(DropPup());
		else if(Input.GetKeyDown("f"))
			Debug.Log("Didn't trigger feed.  State: " + "feed key: " + Input.GetKeyDown("f") + ", " + "flying camera: " + WolfCamera.flyingCamera + ", " +
				"has lock: " + pc.HasLock() + ", " + "in bite process: " + isInBiteProcess + ", " + "window manager locked: " + WindowManager.isLocked + ", " +
				"boid pup null?: " + (boid.Pup == null));
		
		//movement input
		grounded = !isJumping;
		// While jumping or flying the camera, the previous frame's localMovement is kept.
		if(grounded && (!GlobalState.DoNetworking || networkView.isMine) && !WolfCamera.flyingCamera){
			localMovement = Input.GetAxis("Vertical");
			// Backing up plays Backwards at backwardsSpeed and counts as trotting, so the energy
			// scaling below is skipped.
			if(localMovement < 0 && currentAction != WolfAction.Pickup && !boid.Swimming){
				StartCoroutine(ChangeAction(WolfAction.Backwards));
				trotting = true;
				galloping = false;
				pc.SetMaxSpeed(backwardsSpeed);
			}
			if(!boid.Swimming){
				// Stalk, gallop or standing input is scaled by the energy fraction: Lerp(0, x, f)
				// = x·f, so full forward input at 40% energy becomes 0.4.
				if(!trotting)
					localMovement = Mathf.Lerp(0f, localMovement, phys.getEnergyFraction());
				// While a bite holds a target, forward movement is forced to 1, so the next
				// frame's gait code treats the wolf as moving forward.
				if(isBiting())
					localMovement = 1f;
			}
		}
		
		// The scent view changes how fast the controller turns.
		if(WolfCamera.scentToggle)
			pc.ModulateTurnSpeed(scentRotateSpeed);
		
		// Swimming never counts as idle.
		if(boid.Swimming)
			idleTime = 0;
	}
	
	/// <summary>
	/// Moves only the position; the rotation is left as it was.
	/// </summary>
	public virtual void Teleport(Transform location){
		if(transform)
			transform.position = location.position;
	}
	
	/// <summary>
	/// SetMate reads the name and pelt from mt before the source object is destroyed at the end of
	/// the frame.
	/// </summary>
	public virtual void ResurrectMate(Transform mt){
		SetMate((Physiology)mt.GetComponent(typeof(Physiology)));
		Destroy(mt.gameObject);
	}
	
	/// <summary>
	/// Replaces any current mate with a new one from the mission manager, placed at mt's position,
	/// registers it with the HUD and compass, and copies mt's name and pelt onto it.
	/// </summary>
	public virtual void SetMate(Physiology mt){
		if(mate)
			Destroy(mate.gameObject);
		// A new mate object is created rather than reusing mt, so mt itself is left as it is here.
		mate = missionManager.InstantiateMate(transform, mt.transform.position);
		((WolfMeters)FindObjectOfType(typeof(WolfMeters))).SetMateStatus(true);
		((CompassController)FindObjectOfType(typeof(CompassController))).RegisterMate(mate.transform);
		print("mate: " + mate.name);
		((Physiology)mate.GetComponent(typeof(Physiology))).SetupMate((Physiology)singleton.GetComponent(typeof(Physiology)), mt.creatureName, 100, 100);
		((PlayerNameDisplay)mate.GetComponent(typeof(PlayerNameDisplay))).SetDisplayName(mt.creatureName);
		
		//copy the pelt over to the new mate
		WolfPelts sourcePelts = (WolfPelts)mt.GetComponentInChildren(typeof(WolfPelts));
		// The pelt texture index and tint are copied from the source's WolfPelts onto the new
		// mate's model.
		WolfPelts matePelts = (WolfPelts)mate.GetComponentInChildren(typeof(WolfPelts));
		matePelts.SetPeltTexture(sourcePelts.peltIndex, mate.transform);
		matePelts.SetPeltColor(sourcePelts.peltColor, mate.transform);
	}
	
	/// <summary>
	/// True for the whole of DoJump. Update treats the wolf as airborne and skips movement input,
	/// and a second jump cannot start.
	/// </summary>
	private bool isJumping = false;
	public float standingJumpHeight = 1.2f;
	public float standingJumpDistance = 4.0f;
	public float runningJumpHeight = 1.0f;
	public float runningJumpDistance = 10.0f;

	/// <summary>
	/// Used by ChangeAction's cleanup to leave the eating posture when switching away from eat,
	/// pickup or regurgitate.
	/// </summary>
	private WolfAction prevAction = WolfAction.Idle;
	
	/// <summary>
	/// A shared lock for Bite, Feed, DropPup, DropDeadPup and DestroyFeed. While it is set, Update
	/// starts no new bite or feed, and LateUpdate keeps the mouth on an elk.
	/// </summary>
	private bool isInBiteProcess = false;
	/// <summary>
	/// The normalized point in the bite clip where Bite freezes the clip and blends in the
	/// hanging-on clip for elk.
	/// </summary>
	public float bitingAnimationPausePoint = 0.5f;
	private bool startHowlingAfterDrop = false;
	
	/// <summary>
	/// Bite gives up at once if the targeted zone is farther than this from the bite zone.
	/// </summary>
	public float maxBiteRange = 2.0f;
	public float initialBiteDamage = 5.0f;
	public float initialBiteDrain = 3.0f;
	public float intialGrizzlyChase = 10.0f;
	public float sustainedDamagePerSecond = 3.0f;
	public float bitingEnergyDrain = 5.0f;
	public float biteHangSlerpWeight = 0.1f;
	public float biteZoneVerticalOffset = 1.5f;
	/// <summary>
	/// They offset the ray origin used in LateUpdate: up from the bite zone, and forward along its
	/// facing.
	/// </summary>
	public float castZoneVerticalOffset = 1.5f, castZoneForwardOffset = 1.0f;
	public float biteRotationSpeed = 5.0f;
	
	/// <summary>
	/// The cursor's zone captured when Bite starts; LateUpdate and the bite loop use it.
	/// </summary>
	private ActionZone targetZone;

	private Physiology targetPhys;
	private CreatureFSM targetCreature;

	/// <summary>
	/// The pup attaches here on pickup and leaves from here when dropped.
	/// </summary>
	public Transform pickupAttachPoint;

	/// <summary>
	/// Feed allows feeding a pup that is not hungry only when more than minFeedDelay seconds have
	/// passed since lastFeedTime.
	/// </summary>
	private float lastFeedTime = 0;
	private float minFeedDelay = 1.0f;
	public GameObject feedParticles;
	public float destroyFeedParticleTime = 5.0f;
	public float feedParticleForwardOffset = 0.2f, feedParticleVerticalOffset = -0.2f;
	public Transform regurgFood;
	/// <summary>
	/// Per-feed amount for the pup; Feed spreads it over eating_Duration.
	/// </summary>
	public float pupFeedAmount = 0.33f;
	
	/// <summary>
	/// Runs a leap from a one-shot clip, moving the wolf by code while the clip plays and lifting
	/// it with a sine curve. Ground snapping is suspended until the clip ends. The target lies
	/// standingJumpDistance (4) or runningJumpDistance (10) ahead at terrain height.
	/// </summary>
	public virtual IEnumerator DoJump(string jumpName, bool forwardJump){
		// A leap needs sufficient energy and health, and is refused while another leap is running.
		if(isJumping || phys.isLowEnergy() || phys.isVeryLowHealth())
			yield break;
		
		// isJumping stays set until the clip ends; GaitController interrupts are reset at both
		// ends of the jump.
		isJumping = true;
		if(gaits)
			gaits.ResetInterrupts();
		// Ground snapping is switched off so the lifted position is not pulled back down during
		// the leap.
		boid.constrainToGround = false;
		wolfAnim.CrossFade(jumpName, 0.1f);
		TerrainData terrainData = TerrainUtility.ActiveTerrain.terrainData;
		Vector3 forwardTargetPosition = transform.position + transform.TransformDirection(Vector3.forward) * (!forwardJump ? standingJumpDistance : runningJumpDistance);
		// Terrain samples take coordinates in 0–1, made here by dividing world x and z by the
		// terrain size with no offset, so they match only when the terrain sits at the world
		// origin.
		forwardTargetPosition.y = terrainData.GetInterpolatedHeight(forwardTargetPosition.x / terrainData.size.x, forwardTargetPosition.z / terrainData.size.z);
		Vector3 startPos = transform.position;
		
		//how tall do we jump?
		float groundHeight = terrainData.GetInterpolatedHeight(transform.position.x / terrainData.size.x, transform.position.z / terrainData.size.z);
		float maxHeight = !forwardJump ? standingJumpHeight : runningJumpHeight;
		
		//compute the max destination
		Vector3 gnormal = terrainData.GetInterpolatedNormal(transform.position.x / terrainData.size.x, transform.position.z / terrainData.size.z);
		Vector3 maxDest = transform.position + gnormal * maxHeight;
		
		Debug.DrawRay(transform.position, gnormal.normalized * maxHeight, Color.blue);
		
		//by default, maxHeight is the relative height, but we want that to be absolute
		maxHeight = maxDest.y - transform.position.y + groundHeight;
		
		// The loop ends when the clip passes 0.99 of its length or stops playing.
		wolfAnim[jumpName].normalizedTime = 0;
		while(!(wolfAnim[jumpName].normalizedTime > 0.99f) && wolfAnim.IsPlaying(jumpName)){
			boid.SuspendMovementAnimation(true);
			float nt = wolfAnim[jumpName].normalizedTime;
			// A running jump lerps along the whole path; a standing one moves only between 0.25
			// and 0.75 of the clip, so the wolf crouches and lands in place.
			if(forwardJump)
				transform.position = Vector3.Lerp(startPos, forwardTargetPosition, nt);
			else if(!(nt < 0.25f) && !(nt > 0.75f))
				transform.position = Vector3.Lerp(startPos, forwardTargetPosition, nt);

			// Lift follows sin(3·nt), which stays positive across the clip. For a running jump,
			// the frame's lerp position is raised by 0.3·height·sin(3·nt), peaking at about 0.3
			// near nt 0.52. After 0.35, a standing jump is raised by 0.1·height·sin(3·nt) and then
			// pulled toward the target by 0.2 + nt.
			groundHeight = terrainData.GetInterpolatedHeight(transform.position.x / terrainData.size.x, transform.position.z / terrainData.size.z);
			//this is a standing jump, not a running jump
			if(!forwardJump){
				//grounding
				if(!(nt <= 0.35f))
					transform.position = Vector3.Lerp(transform.position + transform.TransformDirection(Vector3.up) * 0.1f * (standingJumpHeight * Mathf.Sin(3 * nt)), forwardTargetPosition, 0.2f + nt);
			}else
				transform.position = transform.position + transform.TransformDirection(Vector3.up) * 0.3f * (runningJumpHeight * Mathf.Sin(3 * nt));
			// Energy drains at 16 per second times the stamina modifier, so a one-second leap at
			// modifier 0.7 costs about 11.
			phys.UseEnergy(16 * phys.staminaEnergyModifier * Time.deltaTime); 
			
			yield return null;
		}
		if(gaits)
			gaits.ResetInterrupts();
		// Ground snapping and movement animation resume only after the clip has ended.
		boid.constrainToGround = true;
		boid.SuspendMovementAnimation(false);
		isJumping = false;
	}

	/// <summary>
	/// Replays an action only on the remote copy whose view ID matches, never on the owner that
	/// sent it.
	/// </summary>
	[RPC]
	public virtual void NetworkChangeAction(NetworkViewID vid, int act){
		if(vid == networkView.viewID && !networkView.isMine)
			StartCoroutine(ChangeAction((WolfAction)act));
	}
	
	/// <summary>
	/// Switches the wolf's action: it sets the eating flag, repeats the action on other machines
	/// when this wolf is owned, stops whatever the current action was doing, and starts the new
	/// one. Leap, gallop leap and wag are awaited here, so currentAction changes only when they
	/// finish. Callers in per-frame loops resend the network call every frame.
	/// </summary>
	public virtual IEnumerator ChangeAction(WolfAction act){
		// Every call sets or clears the flag, so any action other than Eat ends the eating state.
		if(act == WolfAction.Eat)
			PlayerRest.IsPlayerEating = true;
		else
			PlayerRest.IsPlayerEating = false;
		
		// Only the owner sends the action, as an int, to the other copies.
		if(GlobalState.DoNetworking && networkView.isMine){
			int actInt = (int)act;
			networkView.RPC("NetworkChangeAction", RPCMode.Others, networkView.viewID, actInt);
		}
		
		//clean up
		if(prevAction == WolfAction.Eat && act != WolfAction.Eat ||
				prevAction == WolfAction.Pickup && act != WolfAction.Pickup ||
				prevAction == WolfAction.Regurgitate && act != WolfAction.Regurgitate){
			// Leaving eat, pickup or regurgitate resumes movement animation and stops
			// Eating_posture. Otherwise a current howl or bow is stopped, and failing both the wag
			// is flagged as stopped, which makes WagTail exit.
			boid.SuspendMovementAnimation(false);
			wolfAnim.Stop("Eating_posture");
		}else if(currentAction == WolfAction.Howl){
			wolfAnim.Stop("Howl");
			howler.Stop();
		}else if(currentAction == WolfAction.Bow){
			wolfAnim.Stop("Crouch_only");
			howler.Stop();
		}else if(!stoppedWagging)
			stoppedWagging = true;
		
		// The locomotion actions start no clip here.
		if(act == WolfAction.Trot || act == WolfAction.Stalk || act == WolfAction.Gallop){

		}else if(act == WolfAction.Leap)
			yield return StartCoroutine(DoJump("Lunge_forward_leap_on_place", false));
		
		else if(act == WolfAction.GallopLeap)
			yield return StartCoroutine(DoJump("Lunge_forward_leap_on_gallop", true));
		
		else if(act == WolfAction.Howl){
			// The howler source is looked up again if SetupWolf has not yet assigned it.
			wolfAnim.CrossFade("Howl");
			if(!howler)
				howler = (AudioSource)transform.Find("WolfBite").GetComponent(typeof(AudioSource));
			howler.clip = howlSound;
			howler.Play();
			
			// In a networked game, a howl also starts a rally and counts as affiliative behaviour.
			if(GlobalState.DoNetworking){
				((Rally)GameObject.Find("RallyManager").GetComponent(typeof(Rally))).StartRally(gameObject);
				((Rally)GameObject.Find("RallyManager").GetComponent(typeof(Rally))).RegisterAffiliativeBehavior(gameObject);
			}
		}else if(act == WolfAction.Urinate){
			wolfAnim.CrossFade("Raised_leg_urinate");

		}else if(act == WolfAction.GallopBite || act == WolfAction.Bite){
			// The high-detail model plays its bite lunge; the low-detail one uses the gallop leap
			// clip instead.
			if(isHighQualityModel)
				wolfAnim.CrossFade("Lunge_forward_bite");
			else
				wolfAnim.CrossFade("Lunge_forward_leap_on_gallop");
			// The bite sound plays on the main audio source as a one-shot, so it does not cut off
			// other clips playing there.
			audio.volume = biteVolume;
			audio.PlayOneShot(biteSound);
		}else if(act == WolfAction.Eat){
			// When health and energy are full and the FSM already holds a full reserve, the
			// coroutine exits before currentAction or prevAction change.
			if(phys.isFullHealth() && phys.isFullEnergy() && fsm != null && fsm.ExtraFood >= 1)
				yield break;
			// Movement animation is suspended so the eating posture is not overridden by
			// locomotion.
			boid.SuspendMovementAnimation(true);
			audio.clip = eatSound;
			if(!audio.isPlaying){
				audio.volume = eatVolume;
				audio.Play();
			}
			wolfAnim.CrossFade("Eating_posture", 0);
		}else if(act == WolfAction.Regurgitate){
			if(phys.isFullHealth() && phys.isFullEnergy() && fsm != null && fsm.ExtraFood >= 1)
				yield break;
			boid.SuspendMovementAnimation(true);
			wolfAnim.CrossFade("Eating_posture", 0);
		}else if(act == WolfAction.Pickup){
			boid.SuspendMovementAnimation(true);
			wolfAnim.CrossFade("Eating_posture", 0);
		}else if(act == WolfAction.WagTail){
			// Cleared so WagTail runs; any later ChangeAction that reaches the last cleanup branch
			// sets it again and ends the wag.
			stoppedWagging = false;
			// Waits for the whole wag before currentAction becomes WagTail.
			yield return StartCoroutine(WagTail());
		}else if(act == WolfAction.Bow){
			howler.clip = bowWhineSound;
			howler.Play();
			wolfAnim.CrossFade("Crouch_only", 0);
			((Rally)GameObject.Find("RallyManager").GetComponent(typeof(Rally))).RegisterAffiliativeBehavior(gameObject);
		}
		
		// prevAction takes the old action before currentAction is overwritten.
		prevAction = currentAction;
		
		currentAction = act;
	}
	
	/// <summary>
	/// Plays Tail_motion numOfWags times, each from the start. While a wag plays, it re-crossfades
	/// each frame until normalized time passes 0.95. If stoppedWagging is set, it clears both
	/// wagging flags, stops the clip and exits at once.
	/// </summary>
	public virtual IEnumerator WagTail(){
		// With the default 3, a full wag runs the clip three times back to back.
		for(int i = 0; i < numOfWags; i++){
			if(!isWagging){
				isWagging = true;
				wolfAnim.CrossFade("Tail_motion", 0);
				
				// Waiting on normalized time rather than IsPlaying lets the next wag start from 0
				// right after this one.
				while(wolfAnim["Tail_motion"].normalizedTime <= 0.95f){
					if(stoppedWagging){
						isWagging = false;
						WolfWalker.singleton.GetComponent<WolfFSM>().isWagging = false;
						wolfAnim.Stop("Tail_motion");
						yield break;
					}
					wolfAnim.CrossFade("Tail_motion", 0);
					yield return null;
				}
				isWagging = false;
				wolfAnim["Tail_motion"].normalizedTime = 0;
			}
			
			if(stoppedWagging){
				isWagging = false;
				WolfWalker.singleton.GetComponent<WolfFSM>().isWagging = false;
				wolfAnim.Stop("Tail_motion");
				yield break;
			}
		}
	}
	
	/// <summary>
	/// Reads the singleton, not the instance. It is true only while a bite holds a target creature,
	/// because only the creature branch of Bite sets targetPhys.
	/// </summary>
	public static bool isBiting(){
		return (singleton.isInBiteProcess && singleton.targetPhys != null);
	}
	
	/// <summary>
	/// Makes the carcass's ActionZone the cursor's active zone.
	/// </summary>
	public virtual void RefreshCarcassObject(GameObject carcass){
		Cursor3D.singleton.activeActionZone = (ActionZone)carcass.GetComponent(typeof(ActionZone));
	}
	
	public virtual void LateUpdate(){
		//keep the mouth on the target's action zone while biting an elk
		if(isInBiteProcess && targetPhys && targetPhys.isElk() && targetZone){
			// While biting an elk, a ray is cast from a point above and in front of the bite zone
			// toward the target zone, up to 5 units, on the action zone layer. The whole wolf then
			// moves by the offset to the hit point, so the mouth stays on the elk after Update and
			// the animations have run.
			Vector3 mouthVec = wolfBiteZone.position + new Vector3(0, castZoneVerticalOffset, 0) + wolfBiteZone.transform.TransformDirection(Vector3.forward * castZoneForwardOffset);
			Vector3 targetVec = targetZone.transform.position;
			Debug.DrawLine(mouthVec, targetVec, Color.red);
			RaycastHit rayHit = new RaycastHit();
			if(Physics.Raycast(mouthVec, targetVec - mouthVec, out rayHit, 5.0f, Layers.CreateInclusiveMask(new int[] {Layers.actionZones}))){
				Vector3 offset = rayHit.point - mouthVec;
				Debug.DrawRay(mouthVec, offset, Color.yellow);
				Debug.DrawRay(rayHit.point, rayHit.normal * 10, Color.blue);
				transform.position = transform.position + offset;
			}
		}
	}

	/// <summary>
	/// Static, so any code can end the current bite; Bite clears it when a bite starts and again
	/// when one ends.
	/// </summary>
	public static bool biteInterrupt = false;

	/// <summary>
	/// Clears the singleton's target and this instance's bite lock; the bite loop sees the static
	/// flag next frame and exits.
	/// </summary>
	public virtual void InterruptBite(){
		WolfWalker.biteInterrupt = true;
		Cursor3D.singleton.activeActionZone = null;
		WolfWalker.singleton.targetPhys = null;
		isInBiteProcess = false;
	}
	
	/// <summary>
	/// The hook given to FinalJourneyMission in Start. When no bite is in progress and a pup is
	/// carried, it drops the pup and arranges a howl right after.
	/// </summary>
	public virtual void DropPupCoroutine(){
		if(!isInBiteProcess)
			if(boid != null)
				if(boid.Pup != null){
					startHowlingAfterDrop = true;
					StartCoroutine(DropPup());
				}
	}
	
	public Transform deathCameraDestination;

	private bool isDead = false;

	private float respawnBehindDistance1 = 10.0f;
	
	/// <summary>
	/// Lowers the head with Eating_posture at speed 1.2 until a quarter of the clip, drops the pup,
	/// then plays the clip backwards at −1.2 until it runs past 0. Pickup is re-sent each frame to
	/// hold the posture, and the bite lock blocks other input. The wolf returns to Idle in every
	/// case, including when the boid, pup or PuppyFSM is missing.
	/// </summary>
	public virtual IEnumerator DropPup(){
		if(boid == null)
			Debug.LogWarning("Boid is null");
		else if(boid.Pup == null)
			Debug.LogWarning("BP is null");
		else{
			PuppyFSM pup = (PuppyFSM)boid.Pup.GetComponent(typeof(PuppyFSM));
			if(pup == null)
				Debug.Log("Pup is null", gameObject);
			else{
				// At speed 1.2, the first quarter of the clip takes about 0.21 of the clip's
				// length in seconds.
				wolfAnim["Eating_posture"].speed = 1.2f;
				StartCoroutine(ChangeAction(WolfAction.Pickup));
				while(wolfAnim["Eating_posture"].normalizedTime <= 0.25f){
					isInBiteProcess = true;
					StartCoroutine(ChangeAction(WolfAction.Pickup));
					yield return null;
				}
				pup.Drop(pickupAttachPoint);
				wolfAnim["Eating_posture"].speed = -1.2f;
				while(wolfAnim["Eating_posture"].normalizedTime >= 0){
					isInBiteProcess = true;
					StartCoroutine(ChangeAction(WolfAction.Pickup));
					yield return null;
				}
				// Once the reverse pass runs below zero, the lock is released and the clip speed
				// goes back to 1.
				if(wolfAnim["Eating_posture"].normalizedTime < 0){
					isInBiteProcess = false;
					wolfAnim["Eating_posture"].speed = 1.0f;
					
					//if modifier key was pressed to drop a pup while in the middle of a howl, then
					//  howl after dropping is complete
					
					if(startHowlingAfterDrop){
						// The flag set by DropPupCoroutine is used once, turning the drop into a
						// howl.
						startHowlingAfterDrop = false;
						WolfWalker.singleton.GetComponent<WolfFSM>().isHowling = true;
						StartCoroutine(ChangeAction(WolfAction.Howl));
					}
				}
			}
		}
		StartCoroutine(ChangeAction(WolfAction.Idle));
	}
	
	/// <summary>
	/// The same lower, drop and raise sequence as DropPup, ending with the pup's Death call instead
	/// of an optional howl.
	/// </summary>
	public virtual IEnumerator DropDeadPup(){
		if(boid == null)
			Debug.LogWarning("Boid is null");
		else if(boid.Pup == null)
			Debug.LogWarning("BP is null");
		else{
			PuppyFSM pup = (PuppyFSM)boid.Pup.GetComponent(typeof(PuppyFSM));
			if(pup == null)
				Debug.Log("Pup is null", gameObject);
			else{
				wolfAnim["Eating_posture"].speed = 1.2f;
				StartCoroutine(ChangeAction(WolfAction.Pickup));
				while(wolfAnim["Eating_posture"].normalizedTime <= 0.25f){
					isInBiteProcess = true;
					StartCoroutine(ChangeAction(WolfAction.Pickup));
					yield return null;
				}
				pup.Drop(pickupAttachPoint);
				wolfAnim["Eating_posture"].speed = -1.2f;
				while(wolfAnim["Eating_posture"].normalizedTime >= 0){
					isInBiteProcess = true;
					StartCoroutine(ChangeAction(WolfAction.Pickup));
					yield return null;
				}
				if(wolfAnim["Eating_posture"].normalizedTime < 0){
					isInBiteProcess = false;
					wolfAnim["Eating_posture"].speed = 1.0f;
					pup.Death();
				}
			}
		}
		StartCoroutine(ChangeAction(WolfAction.Idle));
	}
	
	/// <summary>
	/// Acts on the cursor's zone: it bites a creature it hovers over, picks up a pup, or eats from
	/// a carcass. Only the out-of-range exit and the carcass exits return at once; every other path
	/// ends with the after-action delay and then clears isInBiteProcess, the lock Update set before
	/// starting this.
	/// </summary>
	public virtual IEnumerator Bite(){
		
		targetZone = Cursor3D.singleton.activeActionZone;
		// Don't initiate biting if the target area is too far away.
		if(targetZone)
			if((targetZone.transform.position - wolfBiteZone.position).magnitude > maxBiteRange){
				isInBiteProcess = false;
				yield break;
			}
		//trying to attack?
		if(Cursor3D.hoverCreature && Cursor3D.hoverCreature.transform && targetZone && targetZone.transform.root == Cursor3D.hoverCreature.transform){
			// A creature branch requires the hovered creature to be the root of the targeted zone.
			if(targetZone.actionIsAvailable("Bite")){
				Transform target = Cursor3D.hoverCreature.transform;
				targetPhys = (Physiology)target.GetComponent("Physiology");
				targetCreature = (CreatureFSM)target.GetComponent(typeof(CreatureFSM));
				
				//magic force stuff
				float minBiteLength = 1.0f;
				// Bite length in seconds is 1 plus the amount attack force exceeds defense, and 1
				// when defense wins. Attack 5 against defense 3 gives 3 s of hold.
				float attackForce = phys.AttackForce();
				float defenseForce = targetPhys.DefenseForce();
				float idealBiteLength = minBiteLength;
				if(attackForce >= defenseForce)
					idealBiteLength = minBiteLength+(attackForce-defenseForce);
				else
					idealBiteLength = minBiteLength;
	
				//set the action & apply initial damage
				if(currentAction == WolfAction.Gallop || currentAction == WolfAction.Trot || currentAction == WolfAction.Stalk)
					StartCoroutine(ChangeAction(WolfAction.GallopBite));
				else
					StartCoroutine(ChangeAction(WolfAction.Bite));
						
				// The interrupt flag is cleared at the start of each bite, so an old interrupt
				// cannot end the new one.
				isInBiteProcess = true;
				WolfWalker.biteInterrupt = false;
	
				target.SendMessage("OnBitten", this.transform);
				
				// A zone that cannot take damage still costs the initial energy drain.
				if(targetZone.canTakeDamage)
					phys.DoAttack(initialBiteDamage, initialBiteDrain, targetPhys);
				else
					phys.UseEnergy(initialBiteDrain);
				
				//start the biting process
				while(true){
					
					//low energy
					if(phys.isLowBiteEnergy(targetCreature.biteEnergyDrainMultiplier)){
						// The loop ends on the first of these: low bite energy, the player letting
						// go of forward, the target or its Physiology gone, an interrupt, the hold
						// time used up, or the zone gone.
						Messenger.PostDebug("Bite Ending - low energy");
						break;
					}
					
					//user break
					if(Input.GetAxis("Vertical") <= 0){
						// Input is read directly here, not through localMovement, which Update
						// forces to 1 during a bite.
						Messenger.PostDebug("Bite ending - user input");
						break;
					}
					
					//elk died on us
					if(!target || !target.GetComponent(typeof(Physiology))){
						Messenger.PostDebug("Bite ending - creature dead");
						break;
					}
					
					//bite interrupt (may be set from CreatureFSM)
					if(biteInterrupt){
						Messenger.PostDebug("Bite ending - bite interrupt");
						break;
					}
					
					//Magic Force Calc
					if(idealBiteLength <= 0){
						// idleBiteLength drops by the frame time each pass, so this is the timeout
						// from the attack and defense forces.
						Messenger.PostDebug("Bite ending - attack/defense force timeout");
						break;
					}

					// Don't drain energy from something that doesn't exist
					if(!targetZone)
						break;
					
					// Damage and drain are per-second rates times the frame time; 3 per second at
					// 60 frames gives 0.05 per frame.
					if(targetZone.canTakeDamage)
						phys.DoAttack(sustainedDamagePerSecond * Time.deltaTime,
							bitingEnergyDrain * Time.deltaTime, 
							targetPhys);
					else
						phys.UseEnergy(bitingEnergyDrain * Time.deltaTime);
					
					//magic force calc
					idealBiteLength -= Time.deltaTime;

					//pause at the right part of the animation so it looks like the wolf is hanging on
					if(targetPhys.isElk())
						if(isHighQualityModel && wolfAnim["Lunge_forward_bite"].normalizedTime >= bitingAnimationPausePoint || wolfAnim["Lunge_forward_leap_on_gallop"].normalizedTime >= bitingAnimationPausePoint){
							// For elk only, once the lunge clip passes the pause point it is
							// frozen at half weight and the hang clip is blended in. The && binds
							// first: the high-detail bite clip counts only on the high-detail
							// model, while the gallop leap clip is checked on either.
							if(isHighQualityModel){
								wolfAnim["Lunge_forward_bite"].weight = 0.5f;
								wolfAnim["Lunge_forward_bite"].speed = 0f;
							}else{
								wolfAnim["Lunge_forward_leap_on_gallop"].weight = 0.5f;
								wolfAnim["Lunge_forward_leap_on_gallop"].speed = 0f;
							}
							wolfAnim["Hang_on_rear_walk_forward"].weight = 1;
							wolfAnim.CrossFade("Hang_on_rear_walk_forward");
						}
					// One pass of the hold loop per frame.
					yield return null;
				}
				
				//interrupt any other animations
				biteInterrupt = false;
				
				// Clearing the target ends isBiting and the elk tracking in LateUpdate; the lunge
				// clip's weight and speed are reset so later lunges play normally.
				targetPhys = null;
				if(isHighQualityModel){
					wolfAnim["Lunge_forward_bite"].weight = 0;
					wolfAnim["Lunge_forward_bite"].speed = 1f;
				}else{
					wolfAnim["Lunge_forward_leap_on_gallop"].weight = 0;
					wolfAnim["Lunge_forward_leap_on_gallop"].speed = 1f;
				}
				wolfAnim["Hang_on_rear_walk_forward"].weight = 0;
			}else if(targetZone.actionIsAvailable("Pick up")){
				// A howling pup is not picked up. Otherwise it runs the same lower, attach and
				// raise sequence as DropPup, with Pickup in place of Drop.
				PuppyFSM pup = (PuppyFSM)targetZone.transform.root.GetComponent(typeof(PuppyFSM));

				if(!pup.brains.howling){
					pup.PauseForPickup();
					wolfAnim["Eating_posture"].speed = 1.2f;
					StartCoroutine(ChangeAction(WolfAction.Pickup));
					while(wolfAnim["Eating_posture"].normalizedTime <= 0.25f){
						StartCoroutine(ChangeAction(WolfAction.Pickup));
						yield return null;
					}
					pup.Pickup(pickupAttachPoint, targetZone);
					wolfAnim["Eating_posture"].speed = -1.2f;
					while(wolfAnim["Eating_posture"].normalizedTime >= 0){
						StartCoroutine(ChangeAction(WolfAction.Pickup));
						yield return null;
					}
					wolfAnim["Eating_posture"].speed = 1.0f;
					StartCoroutine(ChangeAction(WolfAction.Idle));
					yield return null;
				}
			}
			
			// Runs after either creature-hover branch, so no hang clip is left playing.
			wolfAnim.Stop("Hang_on_rear_walk_forward");
			
		}else if(targetZone && targetZone.actionIsAvailable("Eat")){
			
			// Eating requires a Carcass on the zone. It is refused when the wolf and its reserve
			// are full, when it is moving forward, or when the carcass has no food left.
			Debug.Log("Eat");
			ActionZone eatingZone = targetZone;
			Transform creatureRoot = eatingZone.transform.root;
			Carcass carcass = (Carcass)eatingZone.GetComponent(typeof(Carcass));
			
			//disengage if we encountered a NULL carcass
			if(!carcass){
				// A zone without a Carcass ends the process with no after-action delay.
				isInBiteProcess = false;
				targetPhys = null;
				yield break;
			}
			
			// Full wolf and full reserve: a message appears and the process ends at once.
			if(phys.isFullHealth() && phys.isFullEnergy() && fsm != null && fsm.ExtraFood >= 1){
				meters.StartCoroutine(meters.ShowFullMessage());
				isInBiteProcess = false;
				targetPhys = null;
				yield break;
			}
			
			// Eating cannot start while moving forward or from an empty carcass.
			if(localMovement > 0 || carcass.foodPoints == 0){
				isInBiteProcess = false;
				targetPhys = null;
				yield break;
			}
			
			StartCoroutine(ChangeAction(WolfAction.Eat));
			
			Messenger.PostDebug("starting to eat @" + Time.time);
			// Food per second: 20 over 2 s gives 10.
			float perSecond = eating_Consumption / eating_Duration;
			float t = 0;
			
			// Each frame holds the eating posture by calling ChangeAction(Eat) again, and ends
			// early on strong movement.
			while(t < eating_Duration){
				boid.SuspendMovementAnimation(true);
				StartCoroutine(ChangeAction(WolfAction.Eat));

				// Food is taken while the carcass has some and anything is left to fill: health,
				// energy, the reserve, recent damage, or forward input.
				if((!phys.isFullHealth() || !phys.isFullEnergy() || fsm == null || fsm.ExtraFood < 1 || phys.wasDamaged() || localMovement > 0.0f) && carcass.foodPoints > 0){
		
					//call to make the elk notice this action
					creatureRoot.SendMessage("OnBitten", this.transform, SendMessageOptions.DontRequireReceiver);
					if(carcass){
						if(carcass.transform != creatureRoot)
							carcass.SendMessage("OnBitten", this.transform, SendMessageOptions.DontRequireReceiver);
						
						// The carcass root and the carcass itself both get OnBitten so the owning
						// creature notices.
						carcass.Eat(perSecond * Time.deltaTime);
						
						//feed the pack
						if(phys.isFullHealth() && phys.isFullEnergy() && !GlobalState.DoNetworking){
							// When full and offline, eating fills the pack reserve at 0.33 per
							// full eating_Duration instead of healing. Once it passes 0.93 it
							// snaps to 1, so the third full eat starting from 0.66 finishes the
							// reserve.
							fsm.ExtraFood += 0.33f * Time.deltaTime / eating_Duration;
							// Snapping at 0.93 avoids the reserve stalling just under 1 from frame
							// rounding, since 3·0.33 = 0.99.
							if(fsm.ExtraFood > 0.93f)
								fsm.ExtraFood = 1;
						}else
							phys.Recover(perSecond * Time.deltaTime);
					}
				}
				
				// Checked after yielding, so a movement of 0.8 or more either way ends eating
				// within a frame, except while regurgitating.
				yield return null;
				
				//Stops feeding if you're no longer eating food or you react to the food's movement
				if(currentAction != WolfAction.Regurgitate && (localMovement >= 0.8f || localMovement <= -0.8f))
					break;
				
				// t tracks eating time only, so the loop runs at most eating_Duration seconds.
				t += Time.deltaTime;
			}
			
			// Movement animation resumes and the wolf returns to Idle after eating.
			Messenger.PostDebug("eating finished @" + Time.time);
			boid.SuspendMovementAnimation(false);
			StartCoroutine(ChangeAction(WolfAction.Idle));
		}

		// After action delay
		afterActionDelayIsActive = true;
		// During the delay, afterActionDelayIsActive is set and the bite lock stays on.
		yield return new WaitForSeconds(afterActionDelayDuration);
		afterActionDelayIsActive = false;
		
		// Only now can Update start another bite or feed.
		isInBiteProcess = false;
	}
	
	/// <summary>
	/// Only pauses play in the editor.
	/// </summary>
	public virtual void LockMovements(){
		
		Debug.Break();
		
	}
	
	/// <summary>
	/// Feeds the pup under the cursor by regurgitating. Every frame for up to eating_Duration, it
	/// holds the posture, passes food to the pup, and draws down the FSM reserve. Food and
	/// particles spawn at the head once the posture is a fifth through. The loop ends early when
	/// the player moves or the reserve reaches zero, and only an interrupted feed earns no XP.
	/// </summary>
	public virtual IEnumerator Feed(){
		
		ActionZone activeZone = Cursor3D.singleton.activeActionZone;
	
		// Only a zone offering Pick up (a pup) can be fed.
		if(activeZone != null && activeZone.actionIsAvailable("Pick up")){
			PuppyFSM pup = (PuppyFSM)activeZone.transform.root.GetComponent(typeof(PuppyFSM));
	
			// The head is found by a fixed bone path in the low-detail model; food and particles
			// spawn relative to it.
			Transform headTransform = transform.Find("Wolf_lobone/root/spine1/spine3/chest/neck1/neck2/head");
			
			// Stays true unless the player moves away in the middle of a feed.
			bool earnedXP = true;
			
			//if we're not full, and should, feed a pup!
			if(fsm != null && fsm.ExtraFood > 0 && (pup.IsHungry || Time.time - lastFeedTime > minFeedDelay) || Time.time < minFeedDelay){

				// Because && binds before ||, the trailing Time.time < minFeedDelay check stands
				// alone: during the first second of play, a feed starts whatever the reserve.
				GameObject particles = null;
				Transform regurgFoodlocal = null;
				float t = 0;
				// Each pass re-sends Regurgitate, so the posture holds while the loop runs.
				while(t < eating_Duration) {
	
					isInBiteProcess = true;
		    		boid.SuspendMovementAnimation(true);
		    		StartCoroutine(ChangeAction(WolfAction.Regurgitate));
		    		
		    		//start emitting particles!
					if(!particles){
						
						// Food and particles spawn only once, when Eating_posture reaches 0.2 of
						// its length.
						if(wolfAnim["Eating_posture"].normalizedTime >= 0.2f){
						
							// The food object is placed on the ground in front of the head.
							regurgFoodlocal = (Transform)Instantiate(regurgFood, SpawnUtils.GroundPosition(headTransform.position + headTransform.TransformDirection(Vector3.forward) * feedParticleForwardOffset),
								Quaternion.identity);
								
							particles = (GameObject)Instantiate(feedParticles, headTransform.position + 
								headTransform.TransformDirection(Vector3.forward) * feedParticleForwardOffset + 
								headTransform.TransformDirection(Vector3.up) * feedParticleVerticalOffset,
								transform.rotation);
						}
						
					}
		    		
		    		// pup.Feed gets pupFeedAmount·dt·10 per frame, so with 0.33 the pup gains 3.3
		    		// per second, or 6.6 over a full 2 s feed.
		    		float amt = pupFeedAmount * Time.deltaTime / eating_Duration;
		    		pup.Feed(amt * eating_Duration * 10);
		    	
		    		// Draws the reserve down by 0.33 per full feed, stopping at 0, where the feed ends.
		    		fsm.ExtraFood = Mathf.Max(0f, fsm.ExtraFood - 0.33f * Time.deltaTime / eating_Duration);
		    	
		    		// Checked after yielding: movement while not regurgitating, or an empty
		    		// reserve, ends the loop.
		    		yield return null;
		    		
		    		if(currentAction != WolfAction.Regurgitate && (localMovement != 0) || fsm.ExtraFood == 0){
		    			isInBiteProcess = false;
		    			// An empty reserve ends the feed without losing XP; only movement counts
		    			// as an interruption.
		    			if(currentAction != WolfAction.Regurgitate && localMovement != 0)
		    				earnedXP = false; //interrupted!
		    			break;
		    		}
		    		
		    		t += Time.deltaTime;
		    	}
		    	
		    	// Emission stops at once, but particles and food are destroyed only later by
		    	// DestroyFeed, which also releases the bite lock.
		    	if(particles != null){
		    		
		    		ParticleEmitter flow = (ParticleEmitter)particles.transform.Find("Regurgitate-flow").GetComponent(typeof(ParticleEmitter));
		    		flow.emit = false;
		    		
		    		ParticleEmitter chunks = (ParticleEmitter)particles.transform.Find("Regurgitate-chunks").GetComponent(typeof(ParticleEmitter));
		    		chunks.emit = false;
		    		
		    		// This coroutine runs on the wolf, so destroying the wolf first would stop it
		    		// before cleanup.
		    		StartCoroutine(DestroyFeed(particles, regurgFoodlocal));
		    	}

		    	// Feed XP is awarded unless the feed was interrupted by movement.
		    	if(earnedXP)
		    		Ep2XPBase.DisplayPoints(transform.position, Ep2XPBase.FeedPupPoints);
		    		
		    	Messenger.PostDebug("feeding finished @" + Time.time);
		    	boid.SuspendMovementAnimation(false);
		    	StartCoroutine(ChangeAction(WolfAction.Idle));
		    	
		    	// Marks when this feed ended, for the minFeedDelay check on the next one.
		    	lastFeedTime = Time.time;
		    }
	    }
	}
	
	/// <summary>
	/// Waits destroyFeedParticleTime (5 s), then clears the bite lock and removes both spawned
	/// objects. Until then, no new bite or feed can start.
	/// </summary>
	public virtual IEnumerator DestroyFeed(GameObject particles, Transform food){
		yield return new WaitForSeconds(destroyFeedParticleTime);
		isInBiteProcess = false;
		DestroyObject(particles);
		DestroyObject(food.gameObject);
	}
	
	public virtual bool GetIsDead(){ return isDead; }
	
	//this function should run on the machine that owns the boid
	public virtual void DestroyMe(){
		
		// The networked owner asks every copy, including buffered late joiners, to destroy the
		// boid through the boid's view. Otherwise, including on a non-owner copy, the object is
		// destroyed locally.
		if(GlobalState.DoNetworking && networkView.isMine)
			boid.networkView.RPC("NetworkDestroyBoid", RPCMode.AllBuffered, networkView.viewID);
			
		else
			Destroy(gameObject);
		
	}

	/// <summary>
	/// The dialog is shown only when tutorials are on.
	/// </summary>
	public virtual void ShowTQAlert(){
		QuestAlert qa = (QuestAlert)FindObjectOfType(typeof(QuestAlert));
		if(qa.showTutorials)
			qa.StartCoroutine(qa.ShowDialog(17));
	}
	
	/// <summary>
	/// Handles the player's death and respawn. It stores experience for the replacement, disables
	/// the boid and cursor, and plays the fall. The owner's camera moves to deathCameraDestination,
	/// then after 2 s a replacement wolf spawns. Later it registers the Dead event and destroys
	/// this wolf. Remote copies in a networked game skip the respawn steps.
	/// </summary>
	public virtual IEnumerator Death(){ 
		// Static, so the replacement's Start can read it; Start restores it once and resets it to
		// -1.
		savedExp = PhysiologyBase.Experience;
		
		// isDead makes Update stop handling input at once.
		isDead = true;
		boid.SuspendMovementAnimation(true);
		boid.SetBoidDisabled(true);
		Cursor3D.singleton.activeActionZone = null;
		Cursor3D.autopilotTarget = null;
		Cursor3D.hoverCreature = null;
		// The cursor is cleared and switched off until the replacement is ready.
		Cursor3D.singleton.gameObject.SetActiveRecursively(false);
		
		audio.Stop();
		wolfAnim.Stop();
		wolfAnim.wrapMode = WrapMode.Once;
		// The wrap mode is set to Once after Stop so the fall plays a single time.
		wolfAnim.CrossFade("Fall_down_die");

		audio.volume = fallVolume;
		audio.PlayOneShot(fallSound);

		// Don't go through the camera transitions over the network.
		if(!GlobalState.DoNetworking || networkView.isMine){
			// Only the owner (or the offline player) waits for the camera to reach the observer
			// point.
			WolfCamera wolfCam = (WolfCamera)GetComponent(typeof(WolfCamera));
			yield return wolfCam.StartCoroutine(wolfCam.MoveCameraToObserver(deathCameraDestination));
		}
		
		// Leaves the fall visible for a moment before the respawn.
		yield return new WaitForSeconds(2.0f);
		
		//instantiate a new player!
		bool didRespawn = false;
		Transform spawn = null;
		GameObject newPlayer = null;
		
		// Networked owner path: it places the spawn 10 units to the left of the body inside the
		// fence, resets the camera, creates a network wolf and points the singleton at it.
		if(GlobalState.DoNetworking && networkView.isMine){
			//get the fence coordinates so we can ensure we always spawn inside them
			float leftFenceX = GameObject.Find("Outer fence 2k/Left").transform.position.x;
			// Fence object names are fixed; both fences must exist in the scene.
			float rightFenceX = GameObject.Find("Outer fence 2k/Right").transform.position.x;
			
			spawn = GameObject.Find("WolfPlayerSpawn").transform;
			// The shared spawn object is moved to the body before the offset, so later respawns
			// start from where the wolf died.
			spawn.position = this.gameObject.transform.position;
			Vector3 spawnPos = spawn.position;
			// The spawn is moved 10 to the left and clamped 2 units inside the fences. With the
			// left fence at 0, the right fence at 100 and the wolf at x 5, x becomes 5 − 10 = −5
			// and is then clamped to 2.
			spawnPos.x = Mathf.Clamp(spawn.position.x - 10, leftFenceX + 2, rightFenceX - 2);
			spawn.position = spawnPos;
			
			// The cursor is turned back on before the new wolf's Start looks it up.
			Cursor3D.singleton.gameObject.SetActiveRecursively(true);
			
			Camera.main.transform.localPosition = Vector3.zero;
			Quaternion r = Camera.main.transform.localRotation;
			r.eulerAngles = Vector3.zero;
			Camera.main.transform.localRotation = r;
			
			// The wolf factory is looked up by name and called at runtime.
			newPlayer = (GameObject)UnityRuntimeServices.Invoke(NetworkController.main, "CreateNetworkWolf", new object[0], typeof(MonoBehaviour));
			// The singleton points at the new wolf before its Start runs, so that Start finds it
			// already set.
			WolfWalker.singleton = (WolfWalker)newPlayer.GetComponent(typeof(WolfWalker));
	
			// The 2D cursor is rebound to the new wolf's controller, and the HUD bars refill.
			Cursor2D.singleton.ResetPC((PlayerControlState)newPlayer.GetComponent(typeof(PlayerControlState)));
			
			// The HUD bars are set to full for the new wolf.
			meters.SetHealth(1);
			meters.SetEnergy(1);
			
			didRespawn = true;
			
		}else if(!GlobalState.DoNetworking){
			//setup the geometry as in multiplayer
			
			//get the fence coordinates so we can ensure we always spawn inside them
			float leftFenceX = GameObject.Find("Outer fence 2k/Left").transform.position.x;
			float rightFenceX = GameObject.Find("Outer fence 2k/Right").transform.position.x;
			
			spawn = GameObject.Find("WolfPlayerSpawn").transform;
			spawn.position = this.gameObject.transform.position;
			Vector3 spawnPos = spawn.position;
			spawnPos.x = Mathf.Clamp(spawn.position.x - 10, leftFenceX + 2, rightFenceX - 2);
			spawn.position = spawnPos;
			
			// Offline, if any creature is within 10 units, the spawn moves 10 units behind the
			// nearest one and faces it, so the new wolf does not appear in front of a threat.
			if(CreatureUtilities.CreatureWithinDistance(respawnBehindDistance1, transform)){

				//determine the closest creature
				float dist = 999;
				// 999 is the starting search bound passed by reference; the helper narrows it to
				// the nearest distance.
				Transform nearest = CreatureUtilities.ClosestCritterOfType(typeof(CreatureFSM), ref dist, transform);
				
				//move behind the center of that creature by the rb1 factor
				spawn.position = nearest.position + nearest.TransformDirection(-Vector3.forward) * respawnBehindDistance1;
				
				//look at the creature
				spawn.LookAt(nearest.position);
			}
			
			// The cursor and camera are reset the same way as in the networked path.
			Cursor3D.singleton.gameObject.SetActiveRecursively(true);

			Camera.main.transform.localPosition = Vector3.zero;
			Quaternion r = Camera.main.transform.localRotation;
			r.eulerAngles = Vector3.zero;
			Camera.main.transform.localRotation = r;
			
			// Offline, the factory creates a local wolf and the singleton is pointed at it.
			newPlayer = (GameObject)UnityRuntimeServices.Invoke(NetworkController.main, "CreateOfflineWolf", new object[0], typeof(MonoBehaviour));
			WolfWalker.singleton = (WolfWalker)newPlayer.GetComponent(typeof(WolfWalker));
			
			//handle the mate resurrection
			if(mate){
				// The existing mate carries over to the new wolf and is told about it.
				WolfWalker.singleton.mate = mate;
				mate.BroadcastMessage("SetMate", newPlayer.transform);
			}

			// The 2D cursor is rebound and the HUD bars refill, as in the networked path.
			Cursor2D.singleton.ResetPC((PlayerControlState)newPlayer.GetComponent(typeof(PlayerControlState)));
			
			meters.SetHealth(1);
			meters.SetEnergy(1);
			
			didRespawn = true;
		}
		
		// Links the replacement to the world map and calls OnTriggerEnter by hand on mission
		// triggers that contain the spawn point, and on creature triggers that contain it or still
		// track the dead wolf. The replacement is thus known to those triggers as soon as it
		// appears.
		if(didRespawn){
			//connect the player to the world map
			if(oTerritoryQuality)
				oTerritoryQuality.ReconnectPlayerToWorldMap(WolfWalker.singleton.gameObject.transform);
			
			//force the triggers to tell about the wolf
			MissionZoneTrigger[] mtriggers = (MissionZoneTrigger[]) FindObjectsOfType(typeof(MissionZoneTrigger));
			// Mission triggers hear about the new wolf only if their bounds contain the spawn
			// point.
			foreach(MissionZoneTrigger trigger in mtriggers)
				if(trigger.collider.bounds.Contains(spawn.position))
					trigger.OnTriggerEnter(newPlayer.collider);
			
			// Creature triggers are also told if they still list the dead wolf, even when the
			// spawn is outside them.
			CreatureTrigger[] triggers = (CreatureTrigger[])FindObjectsOfType(typeof(CreatureTrigger));
			foreach(CreatureTrigger trigger in triggers)
				if(trigger.collider.bounds.Contains(spawn.position) || trigger.GetTriggerCreatures().Contains(gameObject))
					trigger.OnTriggerEnter(newPlayer.collider);
		
			// After another 2 s, the mission manager is told of the death and this wolf is
			// destroyed.
			yield return new WaitForSeconds(2.0f);
			missionManager.RegisterEvent(MissionEvent.Dead);
			this.DestroyMe();
		}
	}
	
	/// <summary>
	/// Returns the action zone closest to the wolf's bite zone in this hierarchy
	/// </summary>
	/// <param name="creature">
	/// A <see cref="Transform"/>
	/// </param>
	/// <returns>
	/// A <see cref="ActionZone"/>
	/// </returns>
	public virtual ActionZone GetClosestActionZone(Transform creature){
		// A linear scan over the creature's ActionZones, measured from the bite zone, keeping the
		// nearest. It returns null if there are none, or if every zone is 999 units or more away.
		Component[] zones = creature.GetComponentsInChildren(typeof(ActionZone));
		
		float min = 999;
		float dist = 0;
		
		ActionZone closest = null;
		
		closest = null;
		
		min = 999;
		
		dist = 0;
		
		// Ties keep the first zone found, because only a strictly smaller distance replaces the
		// current best.
		foreach(ActionZone zone in zones){
			dist = (zone.transform.position-wolfBiteZone.position).magnitude;
			if(dist < min){
				closest = zone;
				min = dist;
			}
		}
		
		return closest;
	}
	
	/// <summary>
	/// Ghost copies and a wolf carrying a pup ignore triggers. Entering an autopilot zone without a
	/// lock selects the creature above it: the cursor's hover creature and closest zone, the
	/// controller's lock, and an aim event for elk. Entering a carcass zone locks onto the carcass.
	/// </summary>
	public virtual void OnTriggerEnter(Collider coll){
		
		if(GlobalState.DoNetworking && !networkView.isMine || boid.Pup != null)
			return;
		
		// Entering an autopilot zone is ignored while the controller already holds a lock.
		if(coll.gameObject.name == "Autopilot Zone" && !pc.HasLock()){
			
			//this wolf just got an animal into their terrritory, and is selecting it!
			
			//check the target isn't me
            Transform t = coll.gameObject.transform;

            // Climbs from the collider to the first ancestor that has a Physiology; with none,
            // nothing is selected.
            while (t != null && t.GetComponent(typeof(Physiology)) == null)
                t = t.parent;

            if(t != null){
				// The hover creature is set before the health check, so a dead creature stays
				// hovered even though no lock follows.
				Cursor3D.hoverCreature = (Physiology)t.GetComponent(typeof(Physiology));
				
				// Don't do anything if the creature is dead.
				if(Cursor3D.hoverCreature.health <= 0)
					return;
				
				//populate the ActionZone array
                Cursor3D.singleton.activeActionZone = GetClosestActionZone(t);

                //if we were the ones to select the animal, then spread the word to the pack
                if (mate != null && ((MateFSM)mate.GetComponent(typeof(MateFSM))).CanAskForHelp)
                {
                    ((MateFSM)mate.GetComponent(typeof(MateFSM))).HelpWith(Cursor3D.hoverCreature.transform);
                }

				// lastLock lets OnTriggerStay lock onto this zone again after the lock is
				// released.
				pc.SetLock(coll.transform);
				lastLock = coll.transform;
				
				if(Cursor3D.hoverCreature.isElk())
					missionManager.RegisterEvent(MissionEvent.AimElk);
			}
		}else if(coll.gameObject.GetComponent(typeof(Carcass))){
			// Carcass zones take the lock straight away and post an aim event.
			Cursor3D.singleton.activeActionZone = (ActionZone)coll.gameObject.GetComponent(typeof(ActionZone));
			pc.SetLock(coll.transform);
			missionManager.RegisterEvent(MissionEvent.AimCarcass);
		}
	}
	
	/// <summary>
	/// The autopilot collider locked most recently, compared in OnTriggerStay for locking again.
	/// </summary>
	private Transform lastLock = null;
	
	/// <summary>
	/// Seconds after the last mouse movement, on top of the cursor's own delay, before
	/// OnTriggerStay locks onto a carcass.
	/// </summary>
	private float reclaimCarcassLockTime = 0.75f;

	private float carcassLockMaxDistance = 1.0f;
	
	/// <summary>
	/// Three cases, checked in order. A locked creature at 1 health or less with a Carcass child
	/// switches the cursor zone to the carcass. The last locked autopilot zone is locked again once
	/// unlocked and the mouse has been still for the cursor delay plus 0.4 s. A carcass in the
	/// action zone layer is locked after the cursor delay plus reclaimCarcassLockTime.
	/// </summary>
	public virtual void OnTriggerStay(Collider coll){
		if(GlobalState.DoNetworking && !networkView.isMine || boid.Pup != null)
			return;

		// Compares layer indices, since the LayerMask fields hold NameToLayer results.
		if(coll.gameObject.layer == autopilotLayer && pc.GetLockTarget() == coll.transform){
			if(Cursor3D.hoverCreature && Cursor3D.hoverCreature.health <= 1 && Cursor3D.hoverCreature &&
					Cursor3D.hoverCreature.GetComponentInChildren(typeof(Carcass))){
				// The dying creature's carcass becomes the active zone, so the next bite eats.
				GameObject carcass = Cursor3D.hoverCreature.GetComponentInChildren(typeof(Carcass)).gameObject;
				if(carcass)
					Cursor3D.singleton.activeActionZone = (ActionZone)carcass.GetComponent(typeof(ActionZone));
			}
		}else if(coll.gameObject.layer == autopilotLayer && lastLock == coll.transform){
			
			// Locking again waits until the player has left the mouse alone, so it does not fight
			// manual aiming.
			if(!pc.HasLock() && Time.time > Cursor3D.singleton.mouseMovedTimer + Cursor3D.singleton.mouseMovedTime + 0.4f){
				Cursor3D.hoverCreature = (Physiology)coll.transform.root.gameObject.GetComponent(typeof(Physiology));
				Cursor3D.singleton.activeActionZone = GetClosestActionZone(coll.transform.root);
				pc.SetLock(coll.transform);
			}
		}else if(coll.gameObject.layer == azLayer && coll.gameObject.GetComponent(typeof(Carcass)) &&
				Time.time > Cursor3D.singleton.mouseMovedTimer + Cursor3D.singleton.mouseMovedTime + reclaimCarcassLockTime){
				
				// The carcass becomes the cursor's active zone and takes the lock.
				Cursor3D.singleton.activeActionZone = (ActionZone)coll.gameObject.GetComponent(typeof(ActionZone));
				pc.SetLock(coll.transform);
		}
	}
	
	/// <summary>
	/// Leaving the locked autopilot zone releases the lock and posts an unaim event for elk.
	/// Leaving any other autopilot zone while unlocked clears the cursor and posts UnaimCarcass.
	/// Leaving a carcass releases the lock and clears the cursor.
	/// </summary>
	public virtual void OnTriggerExit(Collider coll){
		
		if(GlobalState.DoNetworking && !networkView.isMine || boid.Pup != null)
			return;
		
		if(coll.gameObject.name == "Autopilot Zone"){
			if(pc.GetLockTarget() == coll.transform){
				pc.ReleaseLock();
				if(Cursor3D.hoverCreature && Cursor3D.hoverCreature.isElk())
					missionManager.RegisterEvent(MissionEvent.UnaimElk);
			}else if(!pc.HasLock()){
				// Posted whenever an unlocked autopilot zone is left, whether or not it belonged
				// to a carcass.
				missionManager.RegisterEvent(MissionEvent.UnaimCarcass);
				Cursor3D.singleton.activeActionZone = null;
				Cursor3D.hoverCreature = null;
			}
		}else if(coll.GetComponent(typeof(Carcass))){
			// Leaving a carcass releases the lock and clears both cursor fields.
			pc.ReleaseLock();
			Cursor3D.singleton.activeActionZone = null;
			Cursor3D.hoverCreature = null;
		}
		
	}
	
	public virtual void GrizzlyAsksForSpeed(GrizzlyFSM grizzly){
		// Hands over the speed of the last chosen forward gait, which stays at its last value
		// while the wolf stands still.
		grizzly.SetEscapeSpeed(moveSpeed);
	}
}
