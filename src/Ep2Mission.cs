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

	// Starts the mission: it becomes the current one, unlocked and active, and shows its intro.
	public virtual void Begin()
	{
		Ep2MissionManager.CurrentMission = this;
		MissionIsUnlocked = true;
		MissionIsActive = true;
		MissionInitFunction(IntroDialogText, this);
	}

	public void InitGUIFinished(bool finished)
	{
		throw new System.NotImplementedException();
	}

	public void MissionExit()
	{
		throw new System.NotImplementedException();
	}

	public void RegisterBehaviour(MonoBehaviour behaviour, string method)
	{
		throw new System.NotImplementedException();
	}
}
