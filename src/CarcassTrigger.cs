/*
 * Snaps the trigger to terrain height at Start. On request it spawns a carcass, tilts it to the
 * ground and, after a random delay, asks the MissionFSM to send a coyote or grizzly at it. A
 * player entering reports the area to the mission manager. A player leaving sets playerExited,
 * which blocks that later registration, and cancels a running DefendCarcass state. Clients ignore
 * both trigger events.
 */
using UnityEngine;
using System.Collections;

public class CarcassTrigger : MonoBehaviour {
	public GameObject triggerCreature;
	public GameObject carcassPrefab;
	public float lifetimeCheckInterval = 20.0f;
	public float maxStayAliveDistance = 30.0f;
	public bool spawnsCoyote = false;
	public bool spawnsGrizzly = false;
	public float chanceOfGrizzly = 0.25f;
	public float maxCoyoteSpawnDelay = 10.0f;
	public float minCoyoteSpawnDelay;
	public float destroyCoyoteOnEnemyDistance = 50.0f;
	public GameObject previewPlume;
	
	private bool carcassIsActive;
	private GameObject carcassInstance;
	private Collider storedCollider;
	private MissionFSM missionManager;
	private GameObject coyotesFlockInstance;
	private TerrainData terrainData;
	private Vector3 spawnPos;
	public float groundHeight = -0.2f;
	public LayerMask terrainMask;
	/// <summary>
	/// Set on player exit and cleared on entry; it is checked once, after the spawn delay, just
	/// before the creature is registered.
	/// </summary>
	public bool playerExited;

	public virtual void Start() {
		missionManager = (MissionFSM)GameObject.Find("MissionManager").GetComponent(typeof(MissionFSM));
		if(!terrainData)
			terrainData = TerrainUtility.ActiveTerrain.terrainData;
		spawnPos = transform.position;
		// Assuming the terrain has no transform, the translation vector will work for interpolation
		spawnPos.y = terrainData.GetInterpolatedHeight((spawnPos.x) / terrainData.size.x, (spawnPos.z) / terrainData.size.z);
		transform.position = spawnPos;
	}
	
	public virtual void SetCarcassActive() {
		carcassIsActive = true;
	}
	
	/// <summary>
	/// Starts InstantiateCreature by name; passing false lets the coroutine end at once without
	/// spawning anything.
	/// </summary>
	public virtual void DoInstantiate(bool doit) {
		StartCoroutine("InstantiateCreature", doit);
	}
	
	public virtual IEnumerator InstantiateCreature(bool doit) {
		// carcassIsActive is never cleared in this class, so at most one carcass is made, and
		// calling SetCarcassActive first suppresses the spawn entirely.
		if(doit && !carcassIsActive) {
			print("spawning pickup carcass");
			carcassIsActive = true;
			
			// A networked server spawns it over the network, any other non-client spawns it
			// locally, and a client spawns nothing; an instance already supplied by
			// ReplaceCarcassObject is reused.
			if(GlobalState.DoNetworking && Network.isServer)
				carcassInstance = carcassInstance == null ? (GameObject)Network.Instantiate(carcassPrefab, spawnPos, Quaternion.identity, 0) : carcassInstance;
			else if(!Network.isClient)
				carcassInstance = carcassInstance == null ? (GameObject)Instantiate(carcassPrefab, spawnPos, Quaternion.identity) : carcassInstance;
				
			RaycastHit hit;
			// Casts 5 units down from 2 units above the carcass, so ground between 2 above and 3
			// below its origin is found.
			if(Physics.Raycast(carcassInstance.transform.position + (Vector3.up * 2), -Vector3.up, out hit, 5, terrainMask)) {
				Vector3 forward = carcassInstance.transform.TransformDirection(Vector3.forward);
				Vector3 groundNormal = hit.normal;
				// Makes forward perpendicular to the ground normal, so the look rotation's up
				// follows the slope while the facing stays as close as it can.
				Vector3.OrthoNormalize(ref groundNormal, ref forward);
				Quaternion tiltRotation = Quaternion.identity;
				tiltRotation.SetLookRotation(forward, groundNormal);
				carcassInstance.transform.rotation = tiltRotation;
			}
			// Runs whether or not the ray hit: keeps pitch and yaw and zeroes roll.
			carcassInstance.transform.rotation = Quaternion.Euler(carcassInstance.transform.rotation.eulerAngles.x, carcassInstance.transform.rotation.eulerAngles.y, 0);
			// Get rid of coyote plume after 5 seconds
			yield return new WaitForSeconds(5.0f);
			Destroy(previewPlume.gameObject);
			
			// With the default delays of 0 and 10, the wait is a random 0 to 10 seconds.
			yield return new WaitForSeconds(Random.Range(minCoyoteSpawnDelay, maxCoyoteSpawnDelay));
			if(spawnsCoyote && spawnsGrizzly) {	// If both spawns are checked, flip a coin
				// Overwrites both flags; with chanceOfGrizzly at 0.25, a Random.value below 0.25
				// picks a grizzly and anything else a coyote.
				if(Random.value < chanceOfGrizzly) {
					spawnsCoyote = false;
					spawnsGrizzly = true;
				}
				else {
					spawnsCoyote = true;
					spawnsGrizzly = false;
				}
			}
			if(spawnsCoyote || spawnsGrizzly) {
				if(!playerExited) {	// Player can exit the carcass area before the spawn occurs
					missionManager.RegisterStandaloneCarcass(carcassInstance.transform, destroyCoyoteOnEnemyDistance, this.gameObject,
																							 spawnsCoyote ? CreatureType.Coyote : CreatureType.Grizzly);
				}
			}
		}
	}
	
	public virtual void RegisterCoyotes(GameObject coyotes) {
		coyotesFlockInstance = coyotes;
	}
	
	public virtual void SetTriggerCreature(GameObject trig) {
		triggerCreature = trig;
	}
	
	public virtual void SetCollider(Collider coll) {
		storedCollider = coll;
	}
	
	/// <summary>
	/// Adopts an existing carcass and moves the trigger onto it, so InstantiateCreature reuses it
	/// instead of creating a new one.
	/// </summary>
	public virtual void ReplaceCarcassObject(GameObject carc) {
		carcassInstance = carc;
		transform.position = carc.transform.position;
	}
	
	public virtual void OnTriggerEnter(Collider coll) {
		if(Network.isClient)
			return;
		if(coll.tag == "Player") {
			playerExited = false;	// Make sure this is false should the player return.
			triggerCreature = coll.gameObject;
			storedCollider = coll;
			missionManager.OnCarcassAreaTrigger(this.gameObject);
		}
	}
	
	public virtual void OnTriggerExit(Collider coll) {
		if(Network.isClient)
			return;
		if(coll.tag == "Player") {
			playerExited = true;
			// The state is matched by its name string, so renaming the DefendCarcass state would
			// stop this cancel.
			if(missionManager.CurrentState().StateName() == "DefendCarcass")
				missionManager.CancelDefendCarcass();
		}
	}
}
