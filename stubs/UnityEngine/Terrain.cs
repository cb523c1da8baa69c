// Plain stand-in for the Unity engine (which is not rebuilt here): terrain and its height data.
using System;
using UnityEngine.StandIn;

namespace UnityEngine
{
	public class Terrain : MonoBehaviour
	{
		public TerrainData terrainData = new TerrainData();
		public bool castShadows = true;
		public float basemapDistance = 1000f;
		public float detailObjectDensity = 1f;
		public float detailObjectDistance = 80f;
		public float heightmapPixelError = 5f;
		public int heightmapMaximumLOD;
		public float treeBillboardDistance = 50f;
		public float treeCrossFadeLength = 5f;
		public float treeDistance = 5000f;
		public int treeMaximumFullLODCount = 50;
		public int flushCount;

		// The first enabled terrain in the scene.
		public static Terrain activeTerrain
		{
			get
			{
				foreach (Terrain t in WorldQuery.All<Terrain>())
					if (t.enabled) return t;
				return null;
			}
		}

		public void Flush() { flushCount++; }

		// Height of the surface under a world position, relative to the terrain's own height, as Unity returns it.
		public float SampleHeight(Vector3 worldPosition)
		{
			Vector3 p = transform.position, size = terrainData.size;
			return terrainData.GetInterpolatedHeight((worldPosition.x - p.x) / size.x, (worldPosition.z - p.z) / size.z);
		}
	}

	public class TerrainData : Object
	{
		public Vector3 size = new Vector3(1000f, 600f, 1000f);
		// Heights 0..1 of size.y, indexed [z, x]; null means flat at 0.
		public float[,] heights;

		public int heightmapResolution
		{
			get { return heights != null ? heights.GetLength(0) : 33; }
		}

		public void SetHeights(int xBase, int yBase, float[,] values)
		{
			int res = Math.Max(heights != null ? heights.GetLength(0) : 0, Math.Max(yBase + values.GetLength(0), xBase + values.GetLength(1)));
			if (heights == null || heights.GetLength(0) < res)
			{
				float[,] grown = new float[res, res];
				if (heights != null)
					for (int z = 0; z < heights.GetLength(0); z++)
						for (int x = 0; x < heights.GetLength(1); x++) grown[z, x] = heights[z, x];
				heights = grown;
			}
			for (int z = 0; z < values.GetLength(0); z++)
				for (int x = 0; x < values.GetLength(1); x++) heights[yBase + z, xBase + x] = values[z, x];
		}

		// x and y are 0..1 across the terrain; bilinear between samples.
		public float GetInterpolatedHeight(float x, float y)
		{
			if (heights == null) return 0f;
			int n = heights.GetLength(0) - 1;
			float fx = Mathf.Clamp01(x) * n, fz = Mathf.Clamp01(y) * n;
			if (n < 1) return heights[0, 0] * size.y;
			int x0 = Math.Min((int)fx, n - 1), z0 = Math.Min((int)fz, n - 1);
			float tx = fx - x0, tz = fz - z0;
			float a = heights[z0, x0] + (heights[z0, x0 + 1] - heights[z0, x0]) * tx;
			float b = heights[z0 + 1, x0] + (heights[z0 + 1, x0 + 1] - heights[z0 + 1, x0]) * tx;
			return (a + (b - a) * tz) * size.y;
		}

		public Vector3 GetInterpolatedNormal(float x, float y)
		{
			if (heights == null) return Vector3.up;
			float n = heights.GetLength(0) - 1, e = 1f / Math.Max(n, 1f);
			float dx = (GetInterpolatedHeight(x + e, y) - GetInterpolatedHeight(x - e, y)) / (2f * e * size.x);
			float dz = (GetInterpolatedHeight(x, y + e) - GetInterpolatedHeight(x, y - e)) / (2f * e * size.z);
			return new Vector3(-dx, 1f, -dz).normalized;
		}
	}
}
