using UnityEngine;
using System.Collections;

/// <summary>
/// Base of the episode 2 missions. Each mission is a singleton reached through its own static Main.
/// A mission begins (Ep2MissionManager.StartMission), asks for its dialog through MissionInitFunction,
/// runs once the dialog is done (InitGUIFinished) and ends with Complete.
/// </summary>
[System.Serializable]
public abstract class Ep2Mission
{
	public delegate void DialogFunction(string dialogText, Ep2Mission mission);
	public delegate void VoidFunction();
	public delegate void BoolFunction(bool value);

	public DialogFunction MissionInitFunction;
	public string IntroDialogText;
	// While true the mission's dialogs show; a mission restored from a save shows them too.
	public bool FirstRun = true;
	public bool MissionIsActive = false;
	public bool MissionIsUnlocked = false;
	// Its dialog is done and it runs.
	protected bool running = false;

	// Behaviours with the coroutine to start in them once the mission is unlocked.
	private ArrayList behaviours = new ArrayList();

	public static implicit operator bool(Ep2Mission mission)
	{
		return mission != null;
	}

	// The mission's own saved state (no '|' in it); restored before Begin.
	public virtual string Status
	{
		get { return string.Empty; }
		set { }
	}

	// Clears the mission for a new game.
	public virtual void Reset()
	{
		FirstRun = true;
		MissionIsActive = false;
		MissionIsUnlocked = false;
		running = false;
	}

	// The mission starts, or is restored; its dialog follows.
	protected virtual void Begin()
	{
	}

	// The mission's dialog is done: it runs from here.
	protected virtual void Run()
	{
	}

	// Each frame while it runs.
	public virtual void MissionUpdate()
	{
	}

	public void Start(bool firstRun)
	{
		FirstRun = firstRun;
		MissionIsUnlocked = true;
		MissionIsActive = true;
		running = false;
		StartBehaviours();
		Begin();
		if (MissionInitFunction != null)
			MissionInitFunction(IntroDialogText, this);
		else
			InitGUIFinished(true);
	}

	// Called when the mission's dialog closes, and by anything that ends a dialog shown meanwhile; only the first call counts.
	public virtual void InitGUIFinished(bool finished)
	{
		if (!finished || !MissionIsActive || running)
			return;
		running = true;
		Run();
	}

	// The dialog was declined: a side mission ends, a mission of the story goes on.
	public virtual void MissionExit()
	{
		if (Ep2MissionManager.IsSideMission(this))
			Complete();
		else
			InitGUIFinished(true);
	}

	public void Complete()
	{
		MissionIsActive = false;
		running = false;
		Ep2MissionManager.MissionCompleted(this);
	}

	// b.StartCoroutine(method) once this mission is unlocked (a frame on, as b disables itself after registering).
	public void RegisterBehaviour(MonoBehaviour behaviour, string method)
	{
		behaviours.Add(new object[] { behaviour, method });
		behaviour.StartCoroutine(StartWhenUnlocked(behaviour));
	}

	private IEnumerator StartWhenUnlocked(MonoBehaviour behaviour)
	{
		yield return null;
		if (MissionIsUnlocked)
			StartBehaviours();
	}

	public void StartBehaviours()
	{
		foreach (object[] entry in behaviours.ToArray()) {
			MonoBehaviour b = (MonoBehaviour)entry[0];
			behaviours.Remove(entry);
			if (b) {
				b.enabled = true;
				b.StartCoroutine((string)entry[1]);
			}
		}
	}
}
