using UnityEngine;

/// <summary>
/// Damages every collider inside the trigger while attacking: a single hit on the first attacking
/// frame, then damage scaled by frame time.
/// </summary>
public class AttackZone : MonoBehaviour {
	public float damageOnEntrance = 5.0f;
	public float damagePerSecond = 3.0f;
	public bool attacking = false;
	private bool wasAttacking = false;
	public UnityScript.Lang.Array threats;
	public Collider[] threatsEcho;
	
	public Transform ignoreChildrenOf;
	
	public virtual void Awake () {
		threats = new UnityScript.Lang.Array();
	}
	
	public virtual void OnTriggerEnter(Collider col) {
		// Scenery and obstacle layers are never tracked as threats.
		if(col.gameObject.layer != Layers.scape &&
			col.gameObject.layer != Layers.obstacles)
			threats.Add(col);
	}
	
	public virtual void Update() {
		int i;
		if(attacking) {
			for(i = 0; i < threats.length; ++i) {
				// Entries can be destroyed colliders while still listed, so each one is checked
				// before use.
				Collider threat = threats[i] as Collider;
				if(threat)
					threat.gameObject.BroadcastMessage("Damage", wasAttacking ? this.damagePerSecond * Time.deltaTime : this.damageOnEntrance, SendMessageOptions.DontRequireReceiver);
			}
			// Set after the loop, so every threat takes the entrance damage, and when there are no
			// threats it stays pending for a later frame.
			if(threats.length > 0)
				wasAttacking = true;
		}
		else
			wasAttacking = false;
		// Some objects blow themselves up and dissolve (thanks to Network Destroy).  They happen to contain AttackZone,
		// so they're disabling collisions rather than letting Network Destroy take care of everything.
		if(rigidbody)
			rigidbody.detectCollisions = true;
	}
	
	public virtual void OnTriggerExit(Collider col) {
		for(int i = 0; i < threats.length; ++i) {
			// Removes only the first match, because OnTriggerEnter can list the same collider
			// twice.
			if(threats[i] as Collider == col) {
				threats.RemoveAt(i);
				break;
			}
		}
	}
	
	public virtual bool isOverlapping(Collider col) {
	
		for(int i = 0; i < threats.length; ++i) {
			if(threats[i] as Collider == col)
				return true;
		}
		return false;
	}
}
