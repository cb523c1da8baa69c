using UnityEngine;

public class TerrainUtility
{
	/// <summary>
	/// The terrain in use.
	/// </summary>
	public static Terrain ActiveTerrain
	{
		get { return Terrain.activeTerrain; }
	}

	/// <summary>
	/// The point on the terrain below or above p.
	/// </summary>
	public static Vector3 GroundPoint(Vector3 p)
	{
		return new Vector3(p.x, ActiveTerrain.SampleHeight(p) + ActiveTerrain.transform.position.y, p.z);
	}
}
