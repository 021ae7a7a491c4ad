// Stand-in for the Unity 3 engine: legacy Animation (clips by name, playing with time), AnimationState, AnimationClip, WrapMode, AudioSource and AudioClip.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum WrapMode
	{
		Default = 0,
		Once = 1,
		Clamp = 1,
		Loop = 2,
		PingPong = 4,
		ClampForever = 8,
	}

	/// <summary>A clip: the host registers its length (1 s unless set).</summary>
	public class AnimationClip : Object
	{
		public float length = 1f;
		public WrapMode wrapMode = WrapMode.Default;

		public AnimationClip() { }

		public AnimationClip(string name, float length)
		{
			this.name = name;
			this.length = length;
		}
	}

	public class AnimationState
	{
		internal Animation owner;
		public string name;
		public AnimationClip clip;
		public float speed = 1f;
		public float time;
		public bool enabled;
		public float weight;
		public WrapMode wrapMode = WrapMode.Default;

		public float length { get { return clip == null ? 1f : clip.length; } }

		public float normalizedTime
		{
			get { return length > 0 ? time / length : 0; }
			set { time = value * length; }
		}

		internal WrapMode EffectiveWrap
		{
			get
			{
				WrapMode w = wrapMode != WrapMode.Default ? wrapMode : owner.wrapMode;
				if (w == WrapMode.Default && clip != null) w = clip.wrapMode;
				return w == WrapMode.Default ? WrapMode.Once : w;
			}
		}
	}

	/// <summary>
	/// Legacy animation: one clip plays at a time (cross-fades switch at once); time advances with
	/// game time times the state's speed; a Once clip stops at its end, then a queued clip starts.
	/// </summary>
	public class Animation : Behaviour, System.Collections.IEnumerable
	{
		readonly List<AnimationState> states = new List<AnimationState>();
		readonly List<string> queue = new List<string>();
		public WrapMode wrapMode = WrapMode.Default;
		public bool playAutomatically = true;
		public AnimationClip clip;

		/// <summary>The state of a clip by name; an unknown name gets a clip of 1 s.</summary>
		public AnimationState this[string name]
		{
			get
			{
				foreach (AnimationState s in states)
					if (s.name == name) return s;
				return AddClip(new AnimationClip(name, 1f), name);
			}
		}

		public AnimationState AddClip(AnimationClip clip, string newName)
		{
			foreach (AnimationState s in states)
				if (s.name == newName) { s.clip = clip; return s; }
			AnimationState state = new AnimationState { owner = this, name = newName, clip = clip };
			states.Add(state);
			if (this.clip == null) this.clip = clip;
			return state;
		}

		public bool isPlaying
		{
			get
			{
				foreach (AnimationState s in states) if (s.enabled) return true;
				return false;
			}
		}

		public bool IsPlaying(string name)
		{
			foreach (AnimationState s in states) if (s.name == name && s.enabled) return true;
			return false;
		}

		public bool Play() { return clip != null && Play(clip.name); }

		public bool Play(string animation)
		{
			AnimationState state = this[animation];
			foreach (AnimationState s in states)
				if (s != state) { s.enabled = false; s.time = 0; }
			if (!state.enabled) { state.enabled = true; state.time = 0; }
			state.weight = 1;
			return true;
		}

		public void CrossFade(string animation) { Play(animation); }

		public void CrossFade(string animation, float fadeLength) { Play(animation); }

		/// <summary>Plays the clip once the others have stopped.</summary>
		public AnimationState PlayQueued(string animation)
		{
			if (!isPlaying) Play(animation);
			else queue.Add(animation);
			return this[animation];
		}

		public void Rewind(string name) { this[name].time = 0; }

		public void Rewind()
		{
			foreach (AnimationState s in states) s.time = 0;
		}

		public void Stop()
		{
			foreach (AnimationState s in states) { s.enabled = false; s.time = 0; }
			queue.Clear();
		}

		public void Stop(string name)
		{
			AnimationState s = this[name];
			s.enabled = false;
			s.time = 0;
		}

		public System.Collections.IEnumerator GetEnumerator() { return new List<AnimationState>(states).GetEnumerator(); }

		internal void Advance(float dt)
		{
			if (!enabled) return;
			foreach (AnimationState s in states)
			{
				if (!s.enabled) continue;
				s.time += dt * s.speed;
				WrapMode w = s.EffectiveWrap;
				if ((w == WrapMode.Once) && s.time >= s.length)
				{
					s.enabled = false;
					s.time = 0;
				}
				else if (w == WrapMode.ClampForever && s.time > s.length) s.time = s.length;
			}
			if (queue.Count > 0 && !isPlaying)
			{
				string next = queue[0];
				queue.RemoveAt(0);
				Play(next);
			}
		}

		internal override void CloneExtra(Object source)
		{
			Animation src = (Animation)source;
			foreach (AnimationState s in src.states)
				states.Add(new AnimationState
				{
					owner = this, name = s.name, clip = s.clip, speed = s.speed, time = s.time,
					enabled = s.enabled, weight = s.weight, wrapMode = s.wrapMode,
				});
			queue.AddRange(src.queue);
		}
	}

	/// <summary>A sound clip: the host registers its length (a blank clip lasts 60 s).</summary>
	public class AudioClip : Object
	{
		public float length = 60f;

		public AudioClip() { }

		public AudioClip(string name, float length)
		{
			this.name = name;
			this.length = length;
		}
	}

	/// <summary>Plays nothing aloud; keeps which clip plays and for how long.</summary>
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public bool loop;
		public bool mute;
		public float time;
		bool playing;

		/// <summary>The clip played last with PlayOneShot.</summary>
		public AudioClip lastOneShot;

		public bool isPlaying { get { return playing; } }

		public void Play()
		{
			time = 0;
			playing = !IsNull(clip);
		}

		public void Stop()
		{
			playing = false;
			time = 0;
		}

		public void PlayOneShot(AudioClip clip) { lastOneShot = clip; }

		public void PlayOneShot(AudioClip clip, float volumeScale) { lastOneShot = clip; }

		internal void Advance(float dt)
		{
			if (!playing) return;
			time += dt;
			if (IsNull(clip)) { playing = false; return; }
			if (time >= clip.length)
			{
				if (loop) time = clip.length > 0 ? time % clip.length : 0;
				else Stop();
			}
		}
	}
}
