using UnityEngine;

/// <summary>
/// State machine on the root of every creature a wolf can bite: it grazes with its flock, flees its
/// enemy or chases and attacks it, stands to fight back when bitten, and leaves its carcass when it dies.
/// </summary>
[System.Serializable]
public class CreatureFSM : MonoBehaviour {
	public float biteEnergyDrainMultiplier = 1.0f;
	// The wolf (or other creature) this one reacts to, and the flock it keeps with.
	public Transform enemy;
	public FlockBase flock;
	public bool pupKiller;
	public float walkSpeed = 1.5f;
	public float runSpeed = 6;
	// Within fleeDistance of the enemy it runs away; within chaseDistance it runs at it, within attackDistance it attacks.
	public float fleeDistance;
	public float chaseDistance;
	public float attackDistance;
	public float attackInterval = 1;
	public AttackZone attackZone;
	// Out of this distance from the flock's middle it walks back to it.
	public float flockRadius = 6;
	// How long it stands and fights when bitten.
	public float struggleTime = 1;
	public string deathAnimation = "";
	// The carcass child, inactive while the creature lives.
	public GameObject carcass;

	protected Boid boid;
	private Physiology phys;
	private bool dead = false;
	private float struggleUntil;
	private float nextAttack;

	public virtual void Start () {
		boid = (Boid)GetComponent(typeof(Boid));
		phys = (Physiology)GetComponent(typeof(Physiology));
	}

	public virtual void Update () {
		if(dead || !boid)
			return;
		Vector3 heading = transform.forward;
		float speed = 0;
		bool attacking = false;
		if(enemy){
			Vector3 toEnemy = enemy.position - transform.position;
			toEnemy.y = 0;
			float distance = toEnemy.magnitude;
			if(Time.time < struggleUntil)
				heading = toEnemy;
			else if(distance < attackDistance){
				heading = toEnemy;
				attacking = true;
			}else if(distance < chaseDistance || pupKiller){
				heading = toEnemy;
				speed = ChaseSpeed();
			}else if(distance < fleeDistance){
				// A hurt creature runs slower.
				heading = -toEnemy;
				speed = runSpeed * phys.getHealthFraction();
			}
		}
		if(speed == 0 && !attacking && flock){
			Vector3 toFlock = flock.transform.position - transform.position;
			toFlock.y = 0;
			if(toFlock.magnitude > flockRadius){
				heading = toFlock;
				speed = walkSpeed;
			}
		}
		if(attackZone)
			attackZone.attacking = attacking;
		if(attacking && Time.time >= nextAttack){
			nextAttack = Time.time + attackInterval;
			SendMessage("Attack", enemy, SendMessageOptions.DontRequireReceiver);
		}
		boid.Steer(heading, speed);
	}

	protected virtual float ChaseSpeed () {
		return runSpeed;
	}

	// It turns on the biter and kicks: with the hind legs when bitten from behind, else with the front ones.
	public virtual void OnBitten (Transform biter) {
		if(dead)
			return;
		enemy = biter;
		struggleUntil = Time.time + struggleTime;
		bool behind = Vector3.Dot(transform.forward, biter.position - transform.position) < 0;
		SendMessage(behind ? "Kick" : "FrontKick", biter, SendMessageOptions.DontRequireReceiver);
	}

	// The body stays as a carcass: no Physiology, boid or target zones any more, the carcass zone instead.
	public virtual void Death () {
		if(dead)
			return;
		dead = true;
		if(attackZone)
			attackZone.attacking = false;
		RuntimeWolfStats stats = GlobalStated.PlayerStats;
		if(phys.CreatureType == CreatureType.Elk && phys.sex == Sex.Male)
			stats.bullElkKilled++;
		else if(phys.CreatureType == CreatureType.Elk)
			stats.cowElkKilled++;
		else if(phys.CreatureType == CreatureType.Coyote)
			stats.coyotesKilled++;
		else if(phys.CreatureType == CreatureType.Hare)
			stats.haresKilled++;
		SendMessage("ChangeAnimation", deathAnimation, SendMessageOptions.DontRequireReceiver);
		foreach(ActionZone zone in GetComponentsInChildren(typeof(ActionZone)))
			zone.Active = false;
		if(carcass)
			carcass.SetActiveRecursively(true);
		Destroy(boid);
		Destroy(phys);
	}
}
