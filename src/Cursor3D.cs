/*
 * Holds cursor tuning values and shared static targeting state: a singleton claimed in Awake, the
 * highlighted and hover creatures, and a small fixed table of transforms whose lock is disabled.
 * The lock helpers scan that table one slot at a time, and GetActiveTarget prefers the highlighted
 * creature over the hover one. Update keeps trying to cache the player's control state and, only
 * in the editor, lets keypad keys damage the creature that owns the active action zone.
 */
using UnityEngine;
using UnityScript.Lang;

	[System.Serializable]
	public class Cursor3D : MonoBehaviour
	{
		public Camera camObj; // Which camera is rendering this cursor
		public Vector3 positionRelativeToWolf = Vector3.zero; // the position of the cursor relative to what is below it - never changes
		public float interfaceMaxRange = 40;
		public float maxTargetRange = 30;
		public float arrowTiltRange = 15;
		public float cursorScale = 0.5f;

		public AttackZone wolfAttackZone;
		public ActionZone activeActionZone;
		public float hoverPersistence = 1;
		float hoverPersistenceTimer = -500;

		Vector3 localPosition;
		public Transform localToTransform; // The transform that this cursor is looking from
		public static Physiology highlightedCreature;
		public static Physiology hoverCreature;
	
		public float mouseMovedTimer; // For the wolf to know if we're just sitting here
		public float mouseMovedTime = 1.0f;

		public float activeAZTimer;
		public float activeAZTime = 1.0f;

		public static Vector3 wolfMovementTarget;
		public static float speed;
		public static Cursor3D singleton;

		public static GameObject autopilotTarget; // For special auto pathfinding (ala barking)

		/// <summary>
		/// Five fixed slots, where a null slot is free. DisableLock fills the first free slot and
		/// does nothing once all five are taken. A transform disabled twice takes two slots, and
		/// EnableLock clears every slot that matches.
		/// </summary>
		Transform[] disableLocksFor = new Transform[5];
		int disableLockCounter;

		public GameObject playerWolf;
		public MissionFSM missionManager;
		private TerrainData terrainData;
		private PlayerControlState pc;

		public float rigidityOnNoCursorMove = 5;

	public virtual void SetPlayerWolf (GameObject go)
	{
		playerWolf = go;
	}

	public virtual bool IsLockDisabled (Transform target)
	{
		for(int i = 0; i < disableLocksFor.Length; i++)
			if (disableLocksFor[i] == target)
		     return true;

		return false;
	}
	
	public virtual void DisableLock (Transform target)
	{
		for(int i = 0; i < disableLocksFor.Length; i++)
			if (disableLocksFor[i] == null)
			{
		     disableLocksFor[i] = target;
		     break;
			}
	}
	
	public virtual void EnableLock (Transform enableFor)
	{
		for(int i = 0; i < disableLocksFor.Length; i++)
			if (disableLocksFor[i] == enableFor)
				disableLocksFor[i] = null;
	}

	// Set up

	public virtual void Awake ()
	{
		// Only the first instance to wake becomes the singleton; later instances leave it
		// unchanged.
		if ( !singleton )
			singleton = this;
	}

	public float minCursorBubble = 2;
	public float maxCursorBubble = 70;
	RaycastHit positionHit;
	Vector3 terrainPoint;
	float playerSetDistance = 10;

	public virtual void Start ()
	{
		highlightedCreature = null;
		missionManager = (MissionFSM)GameObject.Find("MissionManager").GetComponent(typeof(MissionFSM));
		terrainData = TerrainUtility.ActiveTerrain.terrainData;
	}

public virtual bool IsTrackingCreature ()
{
	// True when a player wolf is set and the cursor looks from some other transform; false
	// whenever no wolf is set.
	return playerWolf ? localToTransform != playerWolf.transform : false;
}

public virtual void Update ()
{
	// Retried every frame until WolfWalker.singleton exists, then kept.
	if (!pc && WolfWalker.singleton)
		pc = (PlayerControlState)WolfWalker.singleton.GetComponent(typeof(PlayerControlState));
		
	if (Application.isEditor)
		if (Input.GetKeyDown("[.]") && singleton.activeActionZone)
			((Physiology)singleton.activeActionZone.transform.root.GetComponent(typeof(Physiology))).Damage(500);
		else if (Input.GetKeyDown("[0]") && singleton.activeActionZone)
			((Physiology)singleton.activeActionZone.transform.root.GetComponent(typeof(Physiology))).Damage(5);
}

public static void setTarget (Physiology phys)
{
	highlightedCreature = phys;
}


public static Physiology GetActiveTarget ()
{
	// With no highlighted creature the hover creature is returned; if both are null the result is
	// null.
	return highlightedCreature ? highlightedCreature : hoverCreature;	
}
public virtual void Main ()
{
}
}
