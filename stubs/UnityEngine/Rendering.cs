// Plain stand-in for the Unity engine (which is not rebuilt here): renderers, cameras, lights, materials, textures, lightmaps, render settings and legacy particles, kept as data.
using System;
using System.Collections.Generic;
using UnityEngine.StandIn;

namespace UnityEngine
{
	public enum RenderingPath { UsePlayerSettings = -1, VertexLit = 0, Forward = 1, DeferredLighting = 2 }
	public enum LightShadows { None, Hard, Soft }
	public enum LightRenderMode { Auto, ForcePixel, ForceVertex }
	public enum LightmapsMode { SingleLighting, DualLighting, Directional }

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material sharedMaterial;
		bool instanced;

		// The first read makes this renderer's own copy of the shared material, as Unity does.
		public Material material
		{
			get
			{
				if (!instanced || sharedMaterial == null)
				{
					sharedMaterial = sharedMaterial != null ? new Material(sharedMaterial) : new Material();
					instanced = true;
				}
				return sharedMaterial;
			}
			set { sharedMaterial = value; instanced = true; }
		}
	}

	public class SkinnedMeshRenderer : Renderer { }
	public class ParticleRenderer : Renderer { }

	public class Camera : Behaviour
	{
		public float fieldOfView = 60f;
		public float nearClipPlane = 0.3f;
		public float farClipPlane = 1000f;
		public float depth;
		public float orthographicSize = 5f;
		public RenderingPath renderingPath = RenderingPath.UsePlayerSettings;
		// Normalized viewport rectangle; pixelRect is it in screen pixels.
		public Rect rect = new Rect(0f, 0f, 1f, 1f);

		// The first enabled camera tagged "MainCamera".
		public static Camera main
		{
			get
			{
				foreach (Camera c in WorldQuery.All<Camera>())
					if (c.enabled && c.tag == "MainCamera") return c;
				return null;
			}
		}

		public Rect pixelRect
		{
			get { return new Rect(rect.x * Screen.width, rect.y * Screen.height, rect.width * Screen.width, rect.height * Screen.height); }
			set { rect = new Rect(value.x / Screen.width, value.y / Screen.height, value.width / Screen.width, value.height / Screen.height); }
		}

		public float pixelWidth { get { return pixelRect.width; } }

		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			Transform t = transform;
			Quaternion r = t.rotation;
			Vector3 d = position - t.position;
			float x = Vector3.Dot(d, r * Vector3.right), y = Vector3.Dot(d, r * Vector3.up), z = Vector3.Dot(d, r * Vector3.forward);
			Rect px = pixelRect;
			float tan = (float)Math.Tan(fieldOfView * Math.PI / 360.0), aspect = px.height != 0f ? px.width / px.height : 1f;
			float zz = Math.Abs(z) < 1e-6f ? 1e-6f : z;
			return new Vector3(0.5f + x / (zz * tan * aspect) * 0.5f, 0.5f + y / (zz * tan) * 0.5f, z);
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 v = WorldToViewportPoint(position);
			Rect px = pixelRect;
			return new Vector3(px.x + v.x * px.width, px.y + v.y * px.height, v.z);
		}

		public Vector3 ScreenToViewportPoint(Vector3 position)
		{
			Rect px = pixelRect;
			return new Vector3((position.x - px.x) / px.width, (position.y - px.y) / px.height, position.z);
		}
	}

	public class Light : Behaviour
	{
		public Color color = Color.white;
		public float intensity = 0.5f;
		public float shadowStrength = 1f;
		public LightShadows shadows;
		public LightRenderMode renderMode;
	}

	public class Shader : Object
	{
		public bool isSupported = true;
	}

	public class Material : Object
	{
		public Shader shader;
		public Color color = Color.white;
		public Texture mainTexture;
		public Dictionary<string, float> floats = new Dictionary<string, float>();

		public Material() { }

		public Material(Material source)
		{
			name = source.name;
			shader = source.shader;
			color = source.color;
			mainTexture = source.mainTexture;
			floats = new Dictionary<string, float>(source.floats);
		}

		public void SetFloat(string propertyName, float value) { floats[propertyName] = value; }
	}

	public class Texture : Object
	{
		public int width = 1;
		public int height = 1;
	}

	// Starts blank white; pixels are kept (rows from the bottom).
	public class Texture2D : Texture
	{
		public Color[] pixels;
		public int applyCount;

		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
			pixels = new Color[width * height];
			for (int i = 0; i < pixels.Length; i++) pixels[i] = Color.white;
		}

		public Color GetPixel(int x, int y)
		{
			// Coordinates out of range are clamped whatever the wrap mode. In Unity they repeat
			// under the default Repeat wrap mode.
			x = Math.Min(Math.Max(x, 0), width - 1);
			y = Math.Min(Math.Max(y, 0), height - 1);
			return pixels[y * width + x];
		}

		public void SetPixels(Color[] colors) { Array.Copy(colors, pixels, Math.Min(colors.Length, pixels.Length)); }

		/// <summary>
		/// Only the call is counted and nothing is uploaded. Unity sends the pixels to the graphics
		/// card here.
		/// </summary>
		public void Apply(bool updateMipmaps) { applyCount++; }
	}

	public class LightmapData
	{
		public Texture2D lightmapFar;
		public Texture2D lightmapNear;
	}

	public static class LightmapSettings
	{
		public static LightmapData[] lightmaps = new LightmapData[0];
		public static LightmapsMode lightmapsMode;
	}

	public static class RenderSettings
	{
		public static bool fog;
		public static Color fogColor = new Color(0.5f, 0.5f, 0.5f, 1f);
		public static float fogDensity = 0.01f;
		public static Color ambientLight = new Color(0.2f, 0.2f, 0.2f, 1f);
		public static Material skybox;
	}

	public struct Particle
	{
		public Vector3 position;
		public float energy;
	}

	// Keeps what was asked of it: particles are emitted at the emitter and not simulated.
	public class ParticleEmitter : Component
	{
		public bool emit = true;
		public bool enabled = true;
		public float minEmission = 50f;
		public float maxEmission = 100f;
		public float maxEnergy = 3f;
		Particle[] current = new Particle[0];

		public Particle[] particles
		{
			get { return (Particle[])current.Clone(); }
			set { current = value != null ? (Particle[])value.Clone() : new Particle[0]; }
		}

		public void ClearParticles() { current = new Particle[0]; }

		public void Emit(int count)
		{
			int n = current.Length;
			Array.Resize(ref current, n + Math.Max(count, 0));
			for (int i = n; i < current.Length; i++)
			{
				current[i].position = transform.position;
				// Each particle starts at the emitter's position with maxEnergy. Unity places it
				// within the emitter's shape and picks its energy from the emitter's energy range.
				current[i].energy = maxEnergy;
			}
		}
	}
}
