/*
 * Once at start, sends the sibling Physiology's health fraction to the meters' status alpha.
 * SetHealthPercentage takes a boxed float and does nothing if no WolfMeters was found.
 */
using System;
using Boo.Lang.Runtime;

[System.Serializable]
public class MateHealthUpdate : UnityEngine.MonoBehaviour
{
    private WolfMeters meters;
	
	public virtual void Start ()
	{
		meters = (WolfMeters)UnityEngine.Object.FindObjectOfType(typeof(WolfMeters));
		this.SetHealthPercentage(((Physiology)this.gameObject.GetComponent(typeof(Physiology))).getHealthFraction());
	}
	
	public virtual void SetHealthPercentage (object percent)
	{
		if (!this.meters) {
			return;
		}
		this.meters.SetStatusAlpha(RuntimeServices.UnboxSingle(percent));
	}
	
	public virtual void Main ()
	{
	}
}
