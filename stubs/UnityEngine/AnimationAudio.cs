// Stand-in for the Unity 3 engine: legacy Animation (clips by name, playing with time), AnimationState, AnimationClip, WrapMode, AudioSource and AudioClip.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum WrapMode
	{
		Default = 0,
		Once = 1,
		Loop = 2,
	}

	/// <summary>A clip: the host registers its length (1 s unless set).</summary>
	public class AnimationClip : Object
	{
		public float length = 1f;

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
		public WrapMode wrapMode = WrapMode.Default;

		public float length { get { return clip.length; } }

		internal WrapMode EffectiveWrap
		{
			get
			{
				WrapMode w = wrapMode != WrapMode.Default ? wrapMode : owner.wrapMode;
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

		public bool Play() { return clip != null && Play(clip.name); }

		public bool Play(string animation)
		{
			AnimationState state = this[animation];
			foreach (AnimationState s in states)
				if (s != state) { s.enabled = false; s.time = 0; }
			if (!state.enabled) { state.enabled = true; state.time = 0; }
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

		public System.Collections.IEnumerator GetEnumerator() { return new List<AnimationState>(states).GetEnumerator(); }

		internal void Advance(float dt)
		{
			if (!enabled) return;
			foreach (AnimationState s in states)
			{
				if (!s.enabled) continue;
				s.time += dt * s.speed;
				if (s.EffectiveWrap == WrapMode.Once && s.time >= s.length)
				{
					s.enabled = false;
					s.time = 0;
				}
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
					enabled = s.enabled, wrapMode = s.wrapMode,
				});
			queue.AddRange(src.queue);
		}
	}

	/// <summary>A sound clip (blank: it lasts 60 s).</summary>
	public class AudioClip : Object
	{
		public float length = 60f;
	}

	/// <summary>Plays nothing aloud; keeps which clip plays and for how long.</summary>
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public float time;
		bool playing;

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

		internal void Advance(float dt)
		{
			if (!playing) return;
			time += dt;
			if (IsNull(clip)) { playing = false; return; }
			if (time >= clip.length)
			{
				if (loop) time %= clip.length;
				else Stop();
			}
		}
	}
}
