using UnityEngine;
using System.Collections;

/// <summary>
/// State machine of the player's mate: follows its partner (Mate), waits while the partner is frozen in a social
/// encounter, answers a howl or a wag, and joins a hunt it is asked to help with.
/// </summary>
[System.Serializable]
public class MateFSM : WolfFSM {
	// Within followDistance of its partner it stands, beyond gallopDistance it gallops, between them it trots.
	public float followDistance = 4;
	public float gallopDistance = 15;
	public float trotSpeed = 4;
	public float gallopSpeed = 8;
	// Seconds before it answers its partner's howl or wag.
	public float answerDelay = 1;
	public AudioClip howlSound;
	// Prey it helps with is bitten from biteDistance, for this much damage and energy a second.
	public float biteDistance = 2;
	public float biteDamagePerSecond = 3;
	public float biteEnergyDrainPerSecond = 5;

	private Transform helpTarget;
	private BoidBase boid;
	private Physiology phys;
	private Animation anim;

	public virtual void Start () {
		boid = (BoidBase)GetComponent(typeof(BoidBase));
		phys = (Physiology)GetComponent(typeof(Physiology));
		anim = (Animation)GetComponentInChildren(typeof(Animation));
		// A mate made without SetMate (the editor's test mate) takes the player's wolf.
		if(!Mate && WolfWalker.singleton)
			Mate = WolfWalker.singleton.transform;
	}

	public virtual void Update () {
		if(!Mate || phys.health <= 0)
			return;
		Transform target = helpTarget ? helpTarget : Mate;
		Vector3 to = target.position - transform.position;
		to.y = 0;
		float distance = to.magnitude;
		float speed = 0;
		WolfFSM partner = (WolfFSM)Mate.GetComponent(typeof(WolfFSM));
		if(!isHowling && !isWagging && !(partner && partner.FrozenSocialEncounter))
			speed = distance > gallopDistance ? gallopSpeed : distance > (helpTarget ? biteDistance : followDistance) ? trotSpeed : 0;
		boid.Seek(target.position, speed);
		if(helpTarget && distance <= biteDistance){
			Physiology prey = (Physiology)helpTarget.GetComponent(typeof(Physiology));
			phys.DoAttack(biteDamagePerSecond * Time.deltaTime, biteEnergyDrainPerSecond * Time.deltaTime, prey);
			if(!prey || prey.health <= 0 || phys.isLowEnergy())
				helpTarget = null;
		}
	}

	public virtual bool CanAskForHelp {
		get { return phys && phys.health > 0 && !helpTarget && !phys.isLowEnergy(); }
	}

	public virtual IEnumerator PlayerHowl () {
		yield return new WaitForSeconds(answerDelay);
		if(phys.health <= 0)
			yield break;
		isHowling = true;
		yield return StartCoroutine(Answer("Howl", howlSound));
		isHowling = false;
	}

	public virtual IEnumerator PlayerWag () {
		yield return new WaitForSeconds(answerDelay);
		if(phys.health <= 0)
			yield break;
		isWagging = true;
		yield return StartCoroutine(Answer("WagTail", null));
		isWagging = false;
	}

	// Plays the clip once where it stands, with its sound.
	IEnumerator Answer (string clip, AudioClip sound) {
		boid.SuspendMovementAnimation(true);
		anim.CrossFade(clip);
		if(sound)
			audio.PlayOneShot(sound);
		yield return new WaitForSeconds(anim[clip].length);
		boid.SuspendMovementAnimation(false);
	}

	// The pack's own pups are no prey.
	public virtual void HelpWith (Transform prey) {
		if(((Physiology)prey.GetComponent(typeof(Physiology))).CreatureType != CreatureType.Pup)
			helpTarget = prey;
	}

	// The partner to follow, after a load or the partner's respawn; a mate that had died comes back beside it.
	public virtual void SetMate (Transform player) {
		Mate = player;
		((WolfFSM)player.GetComponent(typeof(WolfFSM))).Mate = transform;
		if(((Physiology)GetComponent(typeof(Physiology))).health <= 0)
			((WolfWalker)player.GetComponent(typeof(WolfWalker))).ResurrectMate(transform);
	}

	public virtual void Death () {
		helpTarget = null;
		anim.CrossFade("Fall_down_die");
	}
}
