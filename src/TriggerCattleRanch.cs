/*
 * Starts the cattle ranch sequence when an object tagged Player enters this trigger.
 */
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class TriggerCattleRanch : MonoBehaviour
{

public virtual void OnTriggerEnter(Collider coll)
{
	if (coll.tag == "Player" )
		Ep2MissionManager.StartCattleRanch();
}

public virtual void Main ()
{
}
}
