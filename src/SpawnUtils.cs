using UnityEngine;

public class SpawnUtils {
	// p moved up or down onto the terrain.
	public static Vector3 GroundPosition (Vector3 p) {
		return TerrainUtility.GroundPoint(p);
	}
}
