using UnityEngine;

/// <summary>
/// Drives the gait animations from movement speed.
/// </summary>
[System.Serializable]
public class GaitController : MonoBehaviour {
	// Speeds above minimumGallopSpeed gallop; any other movement trots, backwards by a negative playback speed.
	public float trotSpeedMultiplier = 0.1f;
	public float minimumGallopSpeed = 5;
	public float gallopSpeedMultiplier = 0.1f;
	public string trotName = "Trot";
	public string gallopName = "Gallop";
	public string idleName = "Idle";
	public string turnLeftName = "Turn_left";
	public string turnRightName = "Turn_right";

	private string current = "";

	// Called by the boid each frame it moves with its movement animation on.
	public virtual void SetGait (float speed, float turn) {
		Animation anim = (Animation)GetComponentInChildren(typeof(Animation));
		if(!anim)
			return;
		string gait = idleName;
		if(Mathf.Abs(speed) > minimumGallopSpeed){
			gait = gallopName;
			anim[gait].speed = gallopSpeedMultiplier * speed;
		}else if(speed != 0){
			gait = trotName;
			anim[gait].speed = trotSpeedMultiplier * speed;
		}else if(turn < 0)
			gait = turnLeftName;
		else if(turn > 0)
			gait = turnRightName;
		anim[gait].wrapMode = WrapMode.Loop;
		// One-shot clips on the gait's layer stop it; it comes back once they end.
		if(gait != current || !anim.IsPlaying(gait)){
			anim.CrossFade(gait);
			current = gait;
		}
	}

	// Stops the turning clips and forgets the gait, so the next frame fades in the right one.
	public virtual void ResetInterrupts () {
		Animation anim = (Animation)GetComponentInChildren(typeof(Animation));
		if(anim){
			anim.Stop(turnLeftName);
			anim.Stop(turnRightName);
		}
		current = "";
	}
}
