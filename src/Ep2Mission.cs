using System.Collections;
using UnityEngine;

/// <summary>
/// Base of the episode 2 missions. Each mission is a singleton reached through its own static Main.
/// </summary>
[System.Serializable]
public abstract class Ep2Mission
{
	public delegate void DialogFunction(string dialogText, Ep2Mission mission);
	public delegate void VoidFunction();
	public delegate void BoolFunction(bool value);

	public DialogFunction MissionInitFunction;
	public string IntroDialogText;
	public bool FirstRun = true;
	public bool MissionIsActive = false;
	public bool MissionIsUnlocked = false;

	public static implicit operator bool(Ep2Mission mission)
	{
		return mission != null;
	}

	// Behaviours and the coroutine each runs when the mission sets up its part of the world (RunBehaviours).
	private ArrayList behaviours = new ArrayList();

	// The mission's dialog is done: it starts, once.
	public virtual void InitGUIFinished(bool finished)
	{
		if (!finished || MissionIsActive) return;
		MissionIsActive = true;
		FirstRun = false;
	}

	public virtual void MissionExit()
	{
	}

	// The mission becomes current and its dialog opens; a save's status brings it here too.
	public virtual void Begin()
	{
		Ep2MissionManager.CurrentMission = this;
		MissionInitFunction(IntroDialogText, this);
	}

	// After a level load with the mission reached (EncodedMissionStatus), it sets up its part of the new level.
	public virtual void Resume()
	{
	}

	public void RegisterBehaviour(MonoBehaviour behaviour, string method)
	{
		for (int i = behaviours.Count - 2; i >= 0; i -= 2)
			if (!(MonoBehaviour)behaviours[i]) behaviours.RemoveRange(i, 2);
		behaviours.Add(behaviour);
		behaviours.Add(method);
	}

	protected void RunBehaviours()
	{
		for (int i = 0; i < behaviours.Count; i += 2) {
			MonoBehaviour behaviour = (MonoBehaviour)behaviours[i];
			if (!behaviour) continue;
			behaviour.enabled = true;
			behaviour.StartCoroutine((string)behaviours[i + 1]);
		}
	}
}
