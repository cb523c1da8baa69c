/*
 * Grows or shrinks a GUI bar each frame toward the walker's extra-food value, and shows it only
 * when that value is nonzero and one of three missions is unlocked. Outside networked play it
 * registers for the second episode; in networked play it hides its child objects instead. Either
 * way it starts disabled.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;

[System.Serializable]
public class ExtraFood : UnityEngine.MonoBehaviour
{
    public UnityEngine.GUITexture lifeMeter;
    public UnityEngine.GameObject children;
    private float LMXMin;
    private float LMXMax;
	
	public virtual void Awake ()
	{
        if (!GlobalState.DoNetworking)
            GlobalStated.RegisterBehaviour(this, WQEpisode.WE_2);
        else if (children)
            children.SetActiveRecursively(false);

		this.enabled = false;
	}
	
	public virtual void Start ()
	{
		if (this.lifeMeter) {
			// The inset's left and right edges read here become the empty and full positions for
			// every later Lerp.
			LMXMin = this.lifeMeter.pixelInset.xMin;
			LMXMax = this.lifeMeter.pixelInset.xMax;
		}
	}
	
	public virtual void Update ()
	{
        if ((WolfWalker.singleton == null))
        {
            return;
        }
        if ((WolfWalker.singleton.GetExtraFood() != 0))
        {
            if (TrainPupsMission.Main.MissionIsUnlocked
                || DefendDenMission.Main.MissionIsUnlocked
                || FinalJourneyMission.Main.MissionIsUnlocked)
            {
                float targetX = UnityEngine.Mathf.Lerp(this.LMXMin, this.LMXMax, WolfWalker.singleton.GetExtraFood());
                children.SetActiveRecursively(true);
                // Easing by 0.2 moves the edge a fifth of the way each frame. For example, an edge
                // at 100 with a target of 200 goes to 120, then 136. Clamp keeps it between the
                // recorded edges.
                float goTo = UnityEngine.Mathf.Clamp(UnityEngine.Mathf.Lerp(this.lifeMeter.pixelInset.xMax, targetX, 0.2f), this.LMXMin, this.LMXMax);
                UnityEngine.Rect inset = this.lifeMeter.pixelInset;
                inset.xMax = goTo;
                this.lifeMeter.pixelInset = inset;
                return;
            }
        }
        // Reached when the extra-food value is zero or no listed mission is unlocked.
        children.SetActiveRecursively(false);
	}
	
	public virtual void Main ()
	{
	}
}
