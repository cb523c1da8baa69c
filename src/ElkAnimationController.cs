using System.Collections;
using UnityEngine;
using System;

//this class translates Physiology status into Animation and other sensorial output
[Serializable]
public class ElkAnimationController:MonoBehaviour{
/// <summary>
/// Looked up in Start from the children; if none is found, Update never touches it.
/// </summary>
private ParticleEmitter emitter;
public Transform model;
public AudioClip kickSound;
public float kickVolume=1;
public float kickSoundDelay=1;
public AudioClip fallSound;
public float fallVolume=1;
public string kickingName="Kicking_with_front_legs";
private AnimationState kicking;
public float kickTime=1f;
public string kickingNameFront="Kicking_with_front_legs";
private AnimationState kickingFront;
public string idleName="Idle";
public string deathName="Stumble_Die";
private bool isDead;
private BoidBase boid;
private Physiology phys;
public float maxKickRange=2;
public float frontKickInitialDamage=3;
public float frontKickInstantDrain=3;
public float rearKickInitialDamage=2;
public float rearKickInstantDrain=2;
public float kickDamagePerSecond=1.5f;
public float kickDrainPerSecond=1;
private float smoothedSpeed;
public bool isKicking=false;
public string grazingName="Graze";
public Transform frontKicker;
public Transform rearKicker;
private Transform lastAttacker;
private Physiology physTarget;
private string currentAnimation;
public bool printDebugs = false;
	
	public virtual void Start () {
		emitter=GetComponentInChildren(typeof(ParticleEmitter)) as ParticleEmitter;
		// The death clip plays once so the body stays on the last frame.
		model.animation[deathName].wrapMode=WrapMode.Once;
		kicking=model.animation[kickingName];
		kickingFront=model.animation[kickingNameFront];
		model.animation[idleName].wrapMode=WrapMode.Loop;
		
		model.animation[grazingName].wrapMode=WrapMode.Loop;
		
		boid=GetComponent(typeof(BoidBase)) as BoidBase;
		phys=GetComponent(typeof(Physiology)) as Physiology;
	}
	
	public virtual void OnSuspend(){
		model.animation.Stop();
	}
	
	public virtual void OnResume(){
		model.animation.Play();
	}
	
	public virtual void Update () {
		// Objects without a Physiology skip all kick logic, so Update is a no-op for them.
		if(!(GetComponent(typeof(Physiology)) as Physiology))//debugging for test dummies
			return; 

		if(!isKicking){
			if(emitter)
				emitter.emit=true;
		}else if(physTarget){
			phys.DoAttack(kickDamagePerSecond*Time.deltaTime,
				kickDrainPerSecond*Time.deltaTime,
				physTarget);
		}
	}

	/// <summary>
	/// Delay lets the sound match the moment the leg lands within the animation rather than its
	/// start.
	/// </summary>
	public IEnumerator KickSound(){//this is because a shot animation will play if the RearKicker lands the kick!
		yield return new WaitForSeconds(kickSoundDelay);
		audio.volume=kickVolume;
		audio.PlayOneShot(kickSound);
	}
	
	/// <summary>
	/// Rear kick: the first hit lands even if the elk is dead or already kicking, before those
	/// checks run.
	/// </summary>
	public IEnumerator Kick(Transform attacker){
		// The target's Physiology is cached per attacker; a new attacker without one ends the kick
		// before any damage.
		if(lastAttacker!=attacker){
			physTarget=attacker.GetComponent(typeof(Physiology)) as Physiology;
			if(!physTarget)
				yield break;
		}
		
		phys.DoAttack(rearKickInitialDamage,rearKickInstantDrain, physTarget);
		
		lastAttacker=attacker;

		if(isDead){
			isKicking=false;
			yield break;
		}
		// A kick already running keeps its own timer; a second one would reset the animation and
		// double the sound.
		if(isKicking)
			yield break;
		
		// A target out of reach of the rear leg gets only the initial hit, no animation or ongoing
		// drain.
		if(physTarget)
			if((rearKicker.transform.position-
				physTarget.transform.position).magnitude
				>maxKickRange){
				isKicking=false;
				yield break;
			}

		if(!isKicking){
			StartCoroutine(KickSound());
			boid.SuspendMovementAnimation(true);
			ChangeAnimation(kickingName);
		}

		// Set before the wait so other kicks and Death see it for the whole kickTime.
		isKicking=true;//the if (above) is needed to avoid reinit of the coroutine 
		yield return new WaitForSeconds(kickTime);
		isKicking=false;
		
		boid.SuspendMovementAnimation(false);
		lastAttacker=attacker;
		
	}
	
	/// <summary>
	/// Front kick: unlike the rear kick, dead or busy elk do nothing, and damage comes only after
	/// the range check.
	/// </summary>
	public IEnumerator FrontKick(Transform attacker){

		if(isDead||isKicking)
			yield break;
		
		if(lastAttacker!=attacker){
			physTarget=attacker.GetComponent(typeof(Physiology)) as Physiology;
			if(!physTarget)
				yield break;
		}
		
		//test if the victim is still within the Kicking Zone
		if((frontKicker.transform.position-
			physTarget.transform.position).magnitude
			>maxKickRange){
			isKicking=false;
			yield break;
		}
		
		boid.SuspendMovementAnimation(true);
		
		phys.DoAttack(frontKickInitialDamage,frontKickInstantDrain, physTarget);
		
		lastAttacker=attacker;

		// Always true here, since busy elk left at the top.
		if(!isKicking){
			StartCoroutine(KickSound());
			ChangeAnimation(kickingNameFront);
		}
		
		isKicking=true;//the if (above) is needed to avoid reinit of the coroutine 
		yield return new WaitForSeconds(kickTime);
		isKicking=false;
		boid.SuspendMovementAnimation(false);
		
	}
	
	/// <summary>
	/// Death sound waits until any kick finishes so the fall does not cut off the kick.
	/// </summary>
	public IEnumerator Death(){
		isDead=true;

		//wait for kicking (higher priority animation)
		while(isKicking)//to force the fall animation to wait for any kick animation
			yield return null;//to wait until the next frame
		
		// Stop clears any looping sound before the one-shot fall.
		audio.Stop();
		audio.volume=fallVolume;
		audio.PlayOneShot(fallSound);
	}
	
	[RPC]
	public virtual void NetworkChangeAnimation(NetworkViewID vid, string newAnim){
		// The buffered RPC reaches every view; only the matching view ID applies it.
		if(vid==networkView.viewID){
			model.animation.CrossFade(newAnim);
			currentAnimation=newAnim;
		}
	}
	
	/// <summary>
	/// Server plays locally and buffers the change for late-joining clients; clients ignore local
	/// calls and follow the server only.
	/// </summary>
	public virtual void ChangeAnimation(string newAnim){
		//on client the changes have to be on a network view

		//on the server, send RPCs to the clients
		if(Network.isServer)
		networkView.RPC("NetworkChangeAnimation",
			RPCMode.OthersBuffered,
			networkView.viewID,
			newAnim);
		//if on the client return
		else if(Network.isClient)
			return;

			
		model.animation.CrossFade(newAnim);
		if(printDebugs)
		if(newAnim!=currentAnimation)
			Messenger.PostDebug(gameObject.name+" changed animation from "
				+currentAnimation
				+" to "
				+newAnim);
		currentAnimation=newAnim;
	}
	
}
