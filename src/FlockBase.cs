using UnityEngine;
using System.Collections;

/// <summary>
/// A flock of creature boids, spawned by a CreatureTrigger. It stays in the middle of its living members and goes
/// when none is left.
/// </summary>
[System.Serializable]
public class FlockBase : MonoBehaviour {
	public GameObject memberPrefab;
	// Members are spawned within this distance of the flock.
	public float spawnRadius = 4;

	private bool pupKiller = false;
	private Transform enemy;
	private int memberCount = 1;
	private ArrayList members;

	public virtual void SetPupKiller (bool pupKiller) {
		this.pupKiller = pupKiller;
	}

	public virtual void SetFlockEnemy (Transform enemy) {
		this.enemy = enemy;
	}

	public virtual void SetMemberCount (int count) {
		memberCount = count;
	}

	public virtual void SpawnFlock () {
		members = new ArrayList();
		for(int i = 0; i < memberCount; i++){
			Vector3 offset = Random.insideUnitSphere * spawnRadius;
			offset.y = 0;
			Vector3 position = TerrainUtility.GroundPoint(transform.position + offset);
			GameObject member = (GameObject)Instantiate(memberPrefab, position, Quaternion.Euler(0, Random.Range(0, 360), 0));
			CreatureFSM fsm = (CreatureFSM)member.GetComponent(typeof(CreatureFSM));
			fsm.enemy = enemy;
			fsm.flock = this;
			fsm.pupKiller = pupKiller;
			members.Add(member.GetComponent(typeof(Boid)));
		}
	}

	// The member Boids.
	public virtual ArrayList GetMembers () {
		return members;
	}

	// Killed members have lost their Boid and stay behind as carcasses.
	public virtual void DestroyMembers () {
		foreach(Boid member in members)
			if(member)
				Destroy(member.gameObject);
	}

	public virtual void Update () {
		if(members == null)
			return;
		Vector3 middle = Vector3.zero;
		int living = 0;
		foreach(Boid member in members)
			if(member){
				middle += member.transform.position;
				living++;
			}
		if(living == 0)
			Destroy(gameObject);
		else
			transform.position = middle / living;
	}
}
