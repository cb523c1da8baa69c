// Plain stand-in for the Unity engine (which is not rebuilt here): legacy animation with named states that frames advance, and curves.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.StandIn;

namespace UnityEngine
{
	public enum WrapMode { Default = 0, Once = 1, Loop = 2, PingPong = 4, ClampForever = 8 }
	public enum AnimationBlendMode { Blend, Additive }
	public enum PlayMode { StopSameLayer = 0, StopAll = 4 }

	public class TrackedReference
	{
		public static implicit operator bool(TrackedReference exists) { return exists != null; }
	}

	public class AnimationClip : Object
	{
		public float length = 1f;
	}

	// Serializable so that Instantiate gives the copy states of its own.
	[Serializable]
	public class AnimationState : TrackedReference
	{
		public string name;
		public AnimationClip clip;
		public bool enabled;
		public float weight;
		public float speed = 1f;
		public float time;
		public int layer;
		public WrapMode wrapMode;
		public AnimationBlendMode blendMode;
		// Fade in progress: weight moves to fadeTo at fadeRate per second; a fade to 0 may stop the state.
		internal float fadeTo, fadeRate;
		internal bool fading, stopWhenFaded;

		// A clip that no scene gives is a blank placeholder of 1 s.
		public float length { get { return clip != null ? clip.length : 1f; } }

		public float normalizedTime
		{
			get { return time / length; }
			set { time = value * length; }
		}

		internal void Stop()
		{
			enabled = false;
			time = 0f;
			weight = 0f;
			fading = false;
		}

		internal void Fade(float target, float fadeLength, bool stopAtZero)
		{
			if (fadeLength <= 0f)
			{
				weight = target;
				fading = false;
				if (stopAtZero && target <= 0f) Stop();
				return;
			}
			fadeTo = target;
			fadeRate = 1f / fadeLength;
			stopWhenFaded = stopAtZero;
			fading = true;
		}
	}

	public class Animation : Behaviour, IEnumerable
	{
		public WrapMode wrapMode;
		public AnimationClip clip;
		List<AnimationState> states = new List<AnimationState>();

		AnimationState Find(string name)
		{
			foreach (AnimationState s in states)
				if (s.name == name) return s;
			return null;
		}

		public AnimationState this[string name]
		{
			get
			{
				AnimationState s = Find(name);
				if (s == null)
				{
					s = new AnimationState();
					s.name = name;
					states.Add(s);
				}
				return s;
			}
		}

		public void AddClip(AnimationClip clip, string newName)
		{
			this[newName].clip = clip;
		}

		public IEnumerator GetEnumerator() { return new List<AnimationState>(states).GetEnumerator(); }

		public bool IsPlaying(string name)
		{
			AnimationState s = Find(name);
			return s != null && s.enabled;
		}

		// Plays the default clip, if one is set.
		public bool Play()
		{
			if (clip == null) return false;
			if (this[clip.name].clip == null) this[clip.name].clip = clip;
			return Play(clip.name, PlayMode.StopSameLayer);
		}

		public bool Play(string animation, PlayMode mode)
		{
			AnimationState target = this[animation];
			StopOthers(target, mode, 0f);
			target.enabled = true;
			target.weight = 1f;
			target.fading = false;
			return true;
		}

		public void CrossFade(string animation) { CrossFade(animation, 0.3f, PlayMode.StopSameLayer); }

		public void CrossFade(string animation, float fadeLength) { CrossFade(animation, fadeLength, PlayMode.StopSameLayer); }

		public void CrossFade(string animation, float fadeLength, PlayMode mode)
		{
			AnimationState target = this[animation];
			StopOthers(target, mode, fadeLength);
			if (!target.enabled)
			{
				target.enabled = true;
				target.weight = 0f;
			}
			target.Fade(1f, fadeLength, false);
		}

		void StopOthers(AnimationState target, PlayMode mode, float fadeLength)
		{
			foreach (AnimationState s in states)
				if (s != target && s.enabled && (mode == PlayMode.StopAll || s.layer == target.layer))
				{
					if (fadeLength > 0f) s.Fade(0f, fadeLength, true);
					else s.Stop();
				}
		}

		public void Stop()
		{
			foreach (AnimationState s in states) s.Stop();
		}

		public void Stop(string name)
		{
			AnimationState s = Find(name);
			if (s != null) s.Stop();
		}

		internal void Advance(float dt)
		{
			foreach (AnimationState s in states)
			{
				if (!s.enabled) continue;
				if (s.fading)
				{
					float step = dt * s.fadeRate;
					s.weight = s.weight < s.fadeTo ? Math.Min(s.fadeTo, s.weight + step) : Math.Max(s.fadeTo, s.weight - step);
					if (s.weight == s.fadeTo)
					{
						s.fading = false;
						if (s.stopWhenFaded && s.fadeTo <= 0f) { s.Stop(); continue; }
					}
				}
				s.time += dt * s.speed;
				WrapMode mode = s.wrapMode != WrapMode.Default ? s.wrapMode : wrapMode;
				float len = s.length;
				// A looping state's time runs on past its length (and below 0 played backwards), as the engine keeps it.
				if (mode == WrapMode.Once || mode == WrapMode.Default)
				{
					// Once stops at the end and rewinds.
					if (s.time >= len || s.time < 0f) s.Stop();
				}
			}
		}
	}

	[Serializable]
	public struct Keyframe
	{
		public float time;
		public float value;
		public Keyframe(float time, float value) { this.time = time; this.value = value; }
	}

	[Serializable]
	public class AnimationCurve
	{
		public Keyframe[] keys;

		public AnimationCurve(params Keyframe[] keys) { this.keys = keys ?? new Keyframe[0]; }

		// Linear between keys, held flat outside them.
		public float Evaluate(float time)
		{
			if (keys.Length == 0) return 0f;
			if (time <= keys[0].time) return keys[0].value;
			for (int i = 1; i < keys.Length; i++)
				if (time <= keys[i].time)
				{
					Keyframe a = keys[i - 1], b = keys[i];
					float span = b.time - a.time;
					return span > 0f ? a.value + (b.value - a.value) * (time - a.time) / span : b.value;
				}
			return keys[keys.Length - 1].value;
		}
	}
}

namespace UnityEngine.StandIn
{
	// Advances every enabled Animation on an active object once a frame.
	public static class AnimationClock
	{
		public static void Step(float dt)
		{
			foreach (Animation a in WorldQuery.All<Animation>())
				if (a.enabled) a.Advance(dt);
		}
	}
}
