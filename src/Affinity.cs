using System;
using Boo.Lang.Runtime;
using UnityEngine;

/// <summary>
/// Sends pack affinity to the meters every frame. It starts disabled and is registered for the
/// second episode.
/// </summary>
[System.Serializable]
public class Affinity : UnityEngine.MonoBehaviour
{
    public WolfMeters meters;
	
	public virtual void Awake ()
	{
		GlobalStated.RegisterBehaviour(this, WQEpisode.WE_2);
		this.enabled = false;
	}
	
	public virtual void Start ()
	{
		meters = (WolfMeters)UnityEngine.Object.FindObjectOfType(typeof(WolfMeters));
	}
	
	public virtual void Update ()
	{
		meters.SetAffinity(PuppyManager.PackAffinity);
	}
	
	public virtual void Main ()
	{
	}
}
