using UnityEngine;

public class CreatureUtilities {
	public static bool CreatureWithinDistance (float distance, Transform from) {
		throw new System.NotImplementedException();
	}

	// distance is the search radius on entry and the found distance on return.
	public static Transform ClosestCritterOfType (System.Type type, ref float distance, Transform from) {
		throw new System.NotImplementedException();
	}
}
