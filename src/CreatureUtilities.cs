using UnityEngine;

public class CreatureUtilities {
	public static bool CreatureWithinDistance (float distance, Transform from) {
		return ClosestCritterOfType(typeof(CreatureFSM), ref distance, from) != null;
	}

	// distance is the search radius on entry and the found distance on return.
	public static Transform ClosestCritterOfType (System.Type type, ref float distance, Transform from) {
		Transform closest = null;
		foreach(Component critter in Object.FindObjectsOfType(type)){
			float d = (critter.transform.position - from.position).magnitude;
			if(critter.transform.root != from.root && d <= distance){
				closest = critter.transform;
				distance = d;
			}
		}
		return closest;
	}
}
