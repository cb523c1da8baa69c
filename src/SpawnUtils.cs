using UnityEngine;

public class SpawnUtils {
	public static Vector3 GroundPosition (Vector3 p) {
		throw new System.NotImplementedException();
	}
}
