using UnityEngine;

public class TerrainUtility
{
	/// <summary>
	/// The terrain in use: the landscape manager's full or reduced one, else the scene's.
	/// </summary>
	public static Terrain ActiveTerrain
	{
		get
		{
			LandscapeManager landscape = (LandscapeManager)Object.FindObjectOfType(typeof(LandscapeManager));
			if (landscape && landscape.theTerrain)
				return landscape.theTerrain;
			return Terrain.activeTerrain;
		}
	}

	/// <summary>
	/// The point on the terrain below or above p.
	/// </summary>
	public static Vector3 GroundPoint(Vector3 p)
	{
		return new Vector3(p.x, ActiveTerrain.SampleHeight(p) + ActiveTerrain.transform.position.y, p.z);
	}
}
