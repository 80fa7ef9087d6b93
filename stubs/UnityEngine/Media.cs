// Stand-in for the Unity engine (UnityEngine): sound, legacy animation, particles and the UI button, kept as state; nothing is heard or drawn, but animation curves move their objects.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine
{
	public class AudioClip : Object
	{
		public float length;

		/// <summary>
		/// This stub ignores channels and stream and does not reject zero or negative sizes, which
		/// Unity reports as an error. A frequency of 0 gives an infinite length here.
		/// </summary>
		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			return new AudioClip { name = name, length = lengthSamples / (float)frequency };
		}
	}

	/// <summary>
	/// Plays for its clip's length of unscaled time, as sound does.
	/// </summary>
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		double play_start = -1, play_end = -1;

		public void Play()
		{
			PlayDelayed(0f);
		}

		public void PlayDelayed(float delay)
		{
			play_start = Time.unscaled_now + delay;
			play_end = clip == null ? play_start : play_start + clip.length;
		}

		public void Stop()
		{
			play_start = play_end = -1;
		}

		public bool isPlaying
		{
			get { return play_start >= 0 && Time.unscaled_now >= play_start && Time.unscaled_now < play_end; }
		}
	}

	public static class AudioListener
	{
		public static bool pause;
	}

	public class AudioLowPassFilter : Behaviour
	{
	}

	public class AnimationCurve
	{
		internal float time_start, value_start, time_end, value_end;

		public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd)
		{
			return new AnimationCurve { time_start = timeStart, value_start = valueStart, time_end = timeEnd, value_end = valueEnd };
		}

		/// <summary>
		/// When start and end times are equal, this stub returns value_end for every t. Unity's
		/// Linear instead builds a one-key curve that holds valueStart.
		/// </summary>
		public float Evaluate(float t)
		{
			if (time_end <= time_start || t >= time_end)
			{
				return value_end;
			}
			if (t <= time_start)
			{
				return value_start;
			}
			return value_start + (value_end - value_start) * (t - time_start) / (time_end - time_start);
		}
	}

	public class AnimationClip : Object
	{
		public bool legacy;
		internal List<(string path, string property, AnimationCurve curve)> curves = new List<(string, string, AnimationCurve)>();

		/// <summary>
		/// This stub ignores the type argument and stores the curve under its property name.
		/// Animation.Apply acts only on localPosition.x, .y and .z, so any other property is kept
		/// but has no effect. Unity binds the named property of the given component type.
		/// </summary>
		public void SetCurve(string relativePath, Type type, string propertyName, AnimationCurve curve)
		{
			curves.Add((relativePath, propertyName, curve));
		}

		public float length
		{
			get
			{
				float l = 0f;
				foreach (var c in curves)
				{
					l = Math.Max(l, c.curve.time_end);
				}
				return l;
			}
		}
	}

	/// <summary>
	/// Legacy animation: clips by name; a playing clip's localPosition curves move the object,
	/// on scaled time, until the clip's length has passed.
	/// </summary>
	public class Animation : Behaviour
	{
		public AnimationClip clip;
		List<(string name, AnimationClip clip)> clips = new List<(string, AnimationClip)>();
		AnimationClip playing;
		string playing_name;
		float play_time;

		public void AddClip(AnimationClip clip, string newName)
		{
			clips.Add((newName, clip));
		}

		public bool Play()
		{
			if (clip == null)
			{
				return false;
			}
			Start_Clip(clip, clip.name);
			return true;
		}

		public bool Play(string animation)
		{
			foreach (var c in clips)
			{
				if (c.name == animation)
				{
					Start_Clip(c.clip, c.name);
					return true;
				}
			}
			Debug.Log("The animation state " + animation + " could not be played because it couldn't be found!");
			return false;
		}

		public bool isPlaying { get { return playing != null; } }

		public bool IsPlaying(string name)
		{
			return playing != null && playing_name == name;
		}

		void Start_Clip(AnimationClip c, string name)
		{
			playing = c;
			playing_name = name;
			play_time = 0f;
			Apply();
		}

		void Apply()
		{
			foreach (var c in playing.curves)
			{
				Transform t = transform;
				foreach (string part in c.path.Split('/', StringSplitOptions.RemoveEmptyEntries))
				{
					t = t.FindChild(part);
				}
				Vector3 p = t.localPosition;
				float v = c.curve.Evaluate(play_time);
				switch (c.property)
				{
					case "localPosition.x": p.x = v; break;
					case "localPosition.y": p.y = v; break;
					case "localPosition.z": p.z = v; break;
				}
				t.localPosition = p;
			}
		}

		internal static void Step()
		{
			foreach (Animation a in Scene.Live<Animation>())
			{
				if (a.playing != null && a.enabled)
				{
					a.play_time += Time.deltaTime;
					a.Apply();
					if (a.play_time >= a.playing.length)
					{
						a.playing = null;
					}
				}
			}
		}
	}

	public class ParticleSystem : Component
	{
		public float playbackSpeed = 1f;
		public float emissionRate = 10f;
		bool playing;

		public void Play()
		{
			playing = true;
		}

		public void Stop()
		{
			playing = false;
		}

		public bool isPlaying { get { return playing; } }
	}
}

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	public class UnityEvent
	{
		List<UnityAction> listeners = new List<UnityAction>();

		public void AddListener(UnityAction call)
		{
			listeners.Add(call);
		}

		public void Invoke()
		{
			foreach (UnityAction call in listeners.ToArray())
			{
				call();
			}
		}
	}
}

namespace UnityEngine.UI
{
	/// <summary>
	/// Its onClick is invoked by the host's tap on it, as Unity's event system does.
	/// </summary>
	public class Button : Behaviour
	{
		public UnityEvent onClick = new UnityEvent();
	}
}
