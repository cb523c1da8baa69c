/*
 * Turns a creature's rigidbody speed into looping gait animations and matching footstep audio, and
 * plays yelp and fall sounds on bite and death. Start resolves the model, caches the gait states
 * and sets wrap modes. Update then smooths the speed each frame and, only when no GaitController
 * is on the same object, picks gallop, trot or idle by threshold. Death sets the isDead flag that
 * later OnBitten and Attack calls check before doing anything.
 */
using System.Collections;
using UnityEngine;
using System;

//this class translates Physiology status into Animation and other sensorial output
//output like sound, particules, light...
[Serializable]
public class GenericAnimationController:MonoBehaviour{
	/// <summary>
	/// Gallop is tested before trot in Update, so a speed above both thresholds picks gallop.
	/// </summary>
	public float minimumTrotSpeed=2;
	public float trotSpeedMultiplier=0.1f;
	public float minimumGallopSpeed=5;
	public float gallopSpeedMultiplier=0.1f;
	public Transform model;
	public string trotName="Trot";
	public string gallopName="Gallop";
	public string idleName="Idle";
	public string leftWhileRunningName="Turn_left";
	public string rightWhileRunningName="Turn_right";
	public string deathName="";
	public AudioClip trotSound;
	public float trotVolume=1;
	public AudioClip gallopSound;
	public float gallopVolume=1;
	public AudioClip yelpSound;
	public float yelpVolume=1;
	public float yelpDelay=0.5f;
	public AudioClip fallSound;
	public float fallVolume=1;
	public AttackZone attackSpot;
	public float attackTime=1;
	
	private AnimationState trot;
	private AnimationState gallop;
	private AnimationState idle;
	private AnimationState turnLeft;
	private AnimationState turnRight;
	
	private ParticleEmitter emitter;
	private GaitController gaitController;
	private Physiology phys;
	private float smoothedSpeed;
	private bool isAttacking;
	private Vector3 previousVelocity=Vector3.zero;
	private float smoothedAngular;
	public float leanWeight=0.5f;
	public float angularThreshold=0.5f;
	public float attackInitialDamage=3;
	public float attackInstantDrain=3;
	public float attackDamagePerSecond=1.5f;
	public float attackDrainPerSecond=1;
	private bool isDead=false;
	public float nextBiteSound;
	private Transform lastAttacker;
	private Physiology physTarget;
	
	public virtual void Start () {
		// Falls back to the first Animation found in the children; if there is none, Start logs
		// and returns early, leaving phys unset, so Update then exits at its guard.
		if(model==null){
			Animation modelAnimation=GetComponentInChildren(typeof(Animation)) as Animation;
			if(modelAnimation!=null)
				model=modelAnimation.transform;
			if(model==null){
				Debug.LogError("Model was not set for GenericAnimationController on "+name+", auto-discovery failed",gameObject);
				return;
			}
		}
		
		
		gallop=model.animation[gallopName];
		trot=model.animation[trotName];
		
		//Adding wrap modes
		if(trotName!=string.Empty)
			model.animation[trotName].wrapMode=WrapMode.Loop;
		if(idleName!=string.Empty)
			model.animation[idleName].wrapMode=WrapMode.Loop;
		if(gallopName!=string.Empty)
			model.animation[gallopName].wrapMode=WrapMode.Loop;
		if(deathName!=string.Empty)
			model.animation[deathName].wrapMode=WrapMode.Once;
		
		gaitController=GetComponent(typeof(GaitController)) as GaitController;
		phys=GetComponent(typeof(Physiology)) as Physiology;
	}
	
	public virtual void OnSuspend(){
		model.animation.Stop();
	}
	
	public virtual void OnResume(){
		model.animation.Play();
	}
	
	public virtual void Update () {
		if(!phys||!rigidbody) return; 

		if(emitter!=null)
			emitter.emit=true;
		
		// A Lerp with t=deltaTime eases toward the real speed: at 60 fps, going from 0 toward 6 it
		// gains about 0.1 per frame, so gaits lag behind sudden starts and stops.
		smoothedSpeed=Mathf.Lerp(
			smoothedSpeed,
			rigidbody.velocity.magnitude,
			Time.deltaTime);
		
		if(!gaitController){
			if(smoothedSpeed>minimumGallopSpeed){
				// Playback rate scales with speed: at 6 units/s with multiplier 0.1 the gallop
				// runs at 0.6.
				if(gallop)
					gallop.speed=gallopSpeedMultiplier*smoothedSpeed;
				ChangeAnimation(gallopName);
				audio.clip=gallopSound;
				// Play starts only when the source is silent, so an already running loop is not
				// restarted each frame.
				if(!audio.isPlaying){
					audio.volume=gallopVolume;					
					audio.Play();
				}
			}else if(smoothedSpeed>minimumTrotSpeed){
				if(trot)
					trot.speed=trotSpeedMultiplier*smoothedSpeed;
				ChangeAnimation(trotName);
				audio.clip=trotSound;
				if(!audio.isPlaying){
					audio.volume=trotVolume;
					audio.Play();
				}
			}else{
				if(emitter!=null)
					emitter.emit=false;
				ChangeAnimation(idleName);
				// The source is left alone when its clip is not a footstep clip.
				if(audio.clip==trotSound||audio.clip==gallopSound){
					audio.clip=null;
					audio.Stop();
				}
			}
		}
	}
	
	public virtual System.Collections.IEnumerator OnBitten(Transform biter){

		if(!yelpSound||isDead)
			yield break;
		
		yield return new WaitForSeconds(yelpDelay);
		//to avoid weird sound when two or more dogs are biting together
		if(Time.time<=nextBiteSound)
			yield break;//stop here until the yelpSound is used again
		audio.volume=yelpVolume;
		audio.PlayOneShot(yelpSound);
		nextBiteSound=Time.time+yelpSound.length;
	}
	
	public virtual System.Collections.IEnumerator Attack(Transform attacker){
		// The target Physiology is looked up only when the attacker changes; lastAttacker is set
		// after the wait, so repeated calls within that window repeat the lookup.
		if(lastAttacker!=attacker)
		physTarget=attacker.GetComponent(typeof(Physiology)) as Physiology;
		
		if(isDead) yield break;
		
		phys.DoAttack(attackInitialDamage,attackInstantDrain,physTarget);
	    	
		yield return new WaitForSeconds(attackTime);
		lastAttacker=attacker;
	}
	
	public virtual void Death(){
		
		// Later OnBitten and Attack calls exit at their isDead checks.
		isDead=true;
		
		audio.Stop();
		audio.volume=fallVolume;
		audio.PlayOneShot(fallSound);
		
	}
	
	public virtual void ChangeAnimation(string newAnim){
		model.animation.CrossFade(newAnim);
	}
	
}
