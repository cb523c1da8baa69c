using UnityEngine;
using System.Collections;

[System.Serializable]
public class CreatureTrigger : MonoBehaviour {
	public CreatureType creatureType;
	public GameObject creatureFlockPrefab; //store the prefab to instantiate
	public float lifetimeCheckInterval = 20; //check to see if hte elk should start looking for the player, but not too often for now.
	public float maxStayAliveDistance = 30; //keep flocks closer than this
	public float spawnAheadOffset; //Put the flock in front of the player by this distance..roughly
	public int creatureCount = 8; //number of creatures to spawn, this is in between the min/max range set in the manager class
	private bool useScentTrails = false; //are we using the scent trails
	private bool creaturesAreActive = false;
	private GameObject creatureFlockInstance;
	private MissionFSM missionManager; //reference to the game state manager and its vars and methods
	private Collider storedCollider; //the collider that trigger it in the case of pickups
	private GameObject scentTrails; //reference the scent trails i am dispensing
	private GameObject triggerCreature; //the player or a creature that is doing the mission action
	
	private ArrayList triggerCreatures = new ArrayList();
	
	private TerrainData terrainData;
	private bool pupKiller = false;
	
	public float scentPersistTime = 10;
	
	private bool pickupTrigger = false; //toggle to indicate if this is a pickup
	
	private bool triggeredOnce = false; //to ensure one shot for pickups instead of multiple

	public virtual void Start() {
		// Only Moose triggers are registered as hunting grounds.
		if (creatureType == CreatureType.Moose)
		{
			Ep2MissionManager.RegisterElkHuntingGrounds (transform);
		}
		
		missionManager = (MissionFSM)GameObject.Find("MissionManager").GetComponent(typeof(MissionFSM));
		if(!terrainData)
		  terrainData = TerrainUtility.ActiveTerrain.terrainData;
		// GetInterpolatedHeight takes normalized 0..1 coordinates, so world x and z are divided by
		// the terrain size; this assumes the terrain sits at the world origin.
		float terrainY = terrainData.GetInterpolatedHeight(transform.position.x/terrainData.size.x, transform.position.z/terrainData.size.z);
		Vector3 heightPos = transform.position;
		heightPos.y = terrainY;
		transform.position = heightPos;
	}
	
	public virtual void RegisterScentTrails(GameObject sc) {
		scentTrails = sc;
		useScentTrails = true;
	}
	
	public virtual void DoInstantiate(bool doit) {
		StartCoroutine("InstantiateCreature", doit);
	}
	
	public virtual void SetPupKiller(bool k) {
		pupKiller = k;
	}
	
	//Instantiate a flock
	public virtual void InstantiateCreature(bool doit) { 
		// Get around bug where mission manager wants to spawn coyote but goes
		// over coyote world limit
		if (doit && (creatureType != CreatureType.Coyote || !MissionFSM.main.TooManyCoyotesInTheWorld()) && (creatureType != CreatureType.Grizzly || !MissionFSM.main.TooManyBearsInTheWorld()))
		{
			if (!creaturesAreActive) { //spawn em mark, use local method
				// Scent trails are scheduled for removal when a spawn starts, whether or not they
				// were registered.
				Invoke("TimedDestroyScentTrails", scentPersistTime);
				Vector3 instPos = default(Vector3);
				// A nonzero offset places the flock ahead of triggerCreature, so
				// SetTriggerCreature or a player trigger entry must come first. For example, an
				// offset of 10 with the creature facing +z puts the flock 10 units along +z from
				// it.
				if (spawnAheadOffset != 0)
				   instPos = triggerCreature.transform.position + triggerCreature.transform.TransformDirection(Vector3.forward) * spawnAheadOffset;
				else
				   instPos = transform.position; 
				creatureFlockInstance = (GameObject) Instantiate(creatureFlockPrefab,instPos,Quaternion.identity); //using global transform here
				creatureFlockInstance.transform.position = instPos; //no magnitude check, but let's try
				if (pupKiller)
				   creatureFlockInstance.SendMessage("SetPupKiller",pupKiller);
				// The enemy is sent before SpawnFlock so that members spawn already knowing their
				// target.
				creatureFlockInstance.SendMessage("SetFlockEnemy",triggerCreature.transform); 
				creatureFlockInstance.SendMessage("SetMemberCount",creatureCount);
				creatureFlockInstance.SendMessage("SpawnFlock");
				creaturesAreActive = true;
				// The first proximity check runs lifetimeCheckInterval seconds after the spawn,
				// then repeats for as long as the flock lives.
				Invoke("CheckProximity", lifetimeCheckInterval); //start checking how far the boids are from the triggerCreature, if too far, cancel
			}
			return;
		}
		
		if (Application.isEditor)  print("Not spawning pickup due to new condition (" + !(creatureType == CreatureType.Grizzly && MissionFSM.main.TooManyBearsInTheWorld()) + " " + !(creatureType == CreatureType.Coyote && !MissionFSM.main.TooManyCoyotesInTheWorld()) + " CT: " + creatureType + ") at " + Time.time);
	}

	public virtual void TimedDestroyScentTrails() { //called by invoke
		if (!scentTrails)
		 return; //there's no scents to destroy, move along
		MissionZone.DestroyScentTrails(null,scentTrails);
	}
		
	public virtual void SetTriggerCreature(GameObject trig) {
		triggerCreature = trig;
		if (!triggerCreatures.Contains(trig)) triggerCreatures.Add(trig);
	}
	
	public virtual void SetCollider(Collider coll) {
		storedCollider = coll;
		pickupTrigger = true;
	}

	/// <summary>
	/// Only the server or a single-player game reacts. A pickup trigger fires once; an area trigger
	/// fires on every player entry.
	/// </summary>
	public virtual void OnTriggerEnter(Collider coll) {
		if (Network.isClient) return;
		if (pickupTrigger)
		  if (triggeredOnce)
			return; //bail if you've fired already
				
		if (coll.tag=="Player") {
	    	//have the flocks follow the triggerCreature, maybe have them home in on his dot on the radar?
			//call flocking script and set it's target
			if (!triggerCreatures.Contains(coll.gameObject)) triggerCreatures.Add(coll.gameObject);
			triggerCreature = coll.gameObject;
			// ResetTrigger and the pickup flow need this collider later.
			storedCollider = coll; //store off this colliderv for pickups--need it when we do a reset otherwise, big oops here
			
			switch	(creatureType) { //matching up to the proper method in the mission manager class
			case CreatureType.Moose:
				missionManager.OnElkHuntAreaTrigger(this.gameObject);
				break; 
			case CreatureType.Coyote:
				missionManager.OnCoyoteAreaTrigger(this.gameObject);
				break; 
			case CreatureType.Hare:
				missionManager.OnHareAreaTrigger(this.gameObject);
				break; 
			case CreatureType.Grizzly:
				missionManager.OnGrizzlyAreaTrigger(this.gameObject);
				break; 
			} 
			
			triggeredOnce = true; //pickups, you fire once per save file/level
		}
	}
	
	/// <summary>
	/// Leaving the area starts a proximity check, but the flock stays until that check fails.
	/// Pickups are cancelled at once on exit.
	/// </summary>
	public virtual void OnTriggerExit(object coll) {
		if (Network.isClient) return;
		
		// The cast needs coll to be a Component; any other object throws here.
		if (creaturesAreActive && (((Component)coll).tag=="Player")) {
			Invoke("CheckProximity", lifetimeCheckInterval);
			if (pickupTrigger) if (triggeredOnce) { //need both conditions to call pickup controller cancel methods
				switch	(creatureType) { //matching up to the proper method in the mission manager class for CANCELS
				case CreatureType.Moose:
					//should NEVER come here, no elk pickup
					break;
				case CreatureType.Coyote:
					missionManager.CancelCoyotePickup();
					break; 
				case CreatureType.Hare:
					missionManager.CancelHarePickup();
					break; 
				case CreatureType.Grizzly:
					missionManager.CancelGrizzlyPickup();
					break; 
				} 
			}
	   }
	} //end of onTriggerExit
	
	public virtual ArrayList GetTriggerCreatures() {
		return triggerCreatures;
	}
	
	/// <summary>
	/// CancelInvoke stops every pending Invoke on this script, including CheckProximity and the
	/// scent trail removal. Pickup triggers destroy themselves; area triggers stay and can spawn
	/// again.
	/// </summary>
	public virtual void ResetTrigger() {
		CancelInvoke(); //stop any iterations
		if (creatureFlockInstance) {
			FlockBase flock = (FlockBase)creatureFlockInstance.GetComponent(typeof(FlockBase)); //destroy script references   
			flock.DestroyMembers();
			Destroy(creatureFlockInstance.gameObject);
		}
		triggerCreature = null;
		triggerCreatures.Clear ();
		if (pickupTrigger) 
			Destroy(this.gameObject); //just destroy the trigger, it's dead if you got here, make way for new ones, etc.
	}
	
	public virtual void CancelPickUp() {
		//this is in here to avoid errors from the interface/mission dir
		//should be sending pickup controller cancel messages directly from ResetTrigger, but
		//testing
		switch	(creatureType) { //matching up to the proper method in the mission manager class for CANCELS
		case CreatureType.Moose:
			missionManager.CancelElkHunt();
			break;
		case CreatureType.Coyote:
			missionManager.CancelCoyotePickup();
			break; 
		case CreatureType.Hare:
			missionManager.CancelHarePickup();
			break; 
		case CreatureType.Grizzly:
			missionManager.CancelGrizzlyPickup();
			break; 
		} 
	}
	
	/// <summary>
	/// The flock survives if any member is within maxStayAliveDistance of any trigger creature.
	/// Offline, a member in front of the camera (viewport z &gt; 0) also counts. Networked games
	/// use distance only.
	/// </summary>
	public virtual void CheckProximity() {
		if (!creaturesAreActive) return;
		
		bool stayAlive = false;
		//flock of boids must stay close to the player or elk, else poof.
		if (creatureFlockInstance) {
			for (int i = 0; i < triggerCreatures.Count; i++) {
				// This overwrites triggerCreature, which is left on the last list entry after the
				// loop.
				triggerCreature = (GameObject)triggerCreatures[i]; //get the guy
				FlockBase flock = (FlockBase)creatureFlockInstance.GetComponent(typeof(FlockBase));
				foreach  (Boid boid in flock.GetMembers()) { //need boid's for this	
					if (!GlobalState.DoNetworking) {
						//if they're still here, don't destroy
						if (boid && triggerCreature)
							if ( (boid.transform.position - triggerCreature.transform.position).magnitude < maxStayAliveDistance || Camera.main.WorldToViewportPoint(boid.transform.position).z > 0)
								stayAlive = true;
					}
					else { //super close in networked games, basicaly prey is on your ass
						if (boid && triggerCreature) 
							if ( (boid.transform.position - triggerCreature.transform.position).magnitude < maxStayAliveDistance)
								stayAlive = true;
					}
				} //end of foreach
			}
		}
		
		//destroy the flock if player is no longer in the area
		if (!stayAlive) {
			if (creatureFlockInstance)
   			  ResetTrigger();
			creaturesAreActive = false;
			//and send the pickup controller cancel messages, this probably belongs in resetTrigger, but
			//wanted to iantiate creature towards the end of the sample project here anyways, so....bad design here
			switch	(creatureType) { //matching up to the proper method in the mission manager class for CANCELS
			case CreatureType.Moose:
				missionManager.CancelElkHunt();
				break;
			case CreatureType.Coyote:
				missionManager.CancelCoyotePickup();
				break; 
			case CreatureType.Hare:
				missionManager.CancelHarePickup();
				break; 
			case CreatureType.Grizzly:
				missionManager.CancelGrizzlyPickup();
				break; 
			} 
		}
		// Reached after the reset above destroys the flock, so the reset and cancel messages can
		// run twice in one check.
		if (!creatureFlockInstance) { //not sure why I had to put this all the way up here, creatureFlockInstance gets set to null deep somewhere in here
	       	//cancel scent trails if no prey was successfully tracked, else they hang around forever
	    	ResetTrigger(); //off the boid avoidance code, so pool's a goner--destroy stuff, etc.
		    //and send the pickup controller cancel messages, this probably belongs in resetTrigger, but
			//wanted to iantiate creature towards the end of the sample project here anyways, so....bad design here
			switch	(creatureType) { //matching up to the proper method in the mission manager class for CANCELS
			case CreatureType.Moose:
				missionManager.CancelElkHunt();
				break;
			case CreatureType.Coyote:
				missionManager.CancelCoyotePickup();
				break; 
			case CreatureType.Hare:
				missionManager.CancelHarePickup();
				break; 
			case CreatureType.Grizzly:
				missionManager.CancelGrizzlyPickup();
				break; 
			} 

		}
		// CancelInvoke first so only one CheckProximity is ever pending.
		if (creaturesAreActive) { //keep it going in either case
			CancelInvoke();
		  Invoke("CheckProximity", lifetimeCheckInterval);
		}
	}
}
