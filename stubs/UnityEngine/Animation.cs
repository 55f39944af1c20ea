// Stand-in for the Unity engine's Animation, AnimationState and Animator: clips and states are timelines whose lengths and events the host defines (Host.DefineClip); nothing is drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class AnimationState
	{
		public string name;
		public float time, speed = 1f;
		internal bool playing, fresh;
		internal (float time, string function)[] events = new (float, string)[0];
		public float length { get; internal set; }
		public float normalizedTime { get { return length == 0f ? 0f : time / length; } set { time = value * length; } }

		internal AnimationState(string name)
		{
			this.name = name;
			KeyValuePair<float, (float, string)[]> clip;
			length = 1f;
			if (Host.clips.TryGetValue(name, out clip)) { length = clip.Key; events = clip.Value; }
		}

		// Moves the time on by dt at the state's speed and returns the events passed on the way.
		internal List<string> Advance(float dt, bool clamp)
		{
			float from = time, to = time + dt * speed;
			List<string> fired = new List<string>();
			foreach (var e in events)
				if (speed >= 0f ? (fresh ? e.time >= from : e.time > from) && e.time <= to : (fresh ? e.time <= from : e.time < from) && e.time >= to)
					fired.Add(e.function);
			fresh = false;
			time = to;
			// Every state stops and rewinds at its end here, as WrapMode.Once does; Unity keeps
			// looping a clip whose wrap mode is Loop.
			if (clamp && (speed >= 0f ? time >= length : time <= 0f)) { playing = false; time = 0f; }
			return fired;
		}
	}

	public class Animation : Behaviour
	{
		[NonSerialized] Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();

		/// <summary>
		/// A name with no clip gets a new state here, of length 1 unless Host defined it, where
		/// Unity's indexer gives null.
		/// </summary>
		public AnimationState this[string name]
		{
			get
			{
				AnimationState s;
				if (!states.TryGetValue(name, out s)) states[name] = s = new AnimationState(name);
				return s;
			}
		}

		/// <summary>
		/// Always returns true here; Unity returns false when the component has no clip of that
		/// name.
		/// </summary>
		public bool Play(string name)
		{
			foreach (AnimationState s in states.Values) if (s.name != name) s.playing = false;
			AnimationState state = this[name];
			if (!state.playing) state.fresh = true;
			state.playing = true;
			return true;
		}
		public void Stop() { foreach (AnimationState s in states.Values) { s.playing = false; s.time = 0f; } }

		internal void Advance(float dt)
		{
			List<string> fired = new List<string>();
			foreach (AnimationState s in new List<AnimationState>(states.Values))
				if (s.playing) fired.AddRange(s.Advance(dt, true));
			foreach (string f in fired) gameObject.SendMessage(f, SendMessageOptions.DontRequireReceiver);
		}
	}

	public class Animator : Behaviour
	{
		// Not Unity API: the controller's entry state, which the Animator enters by itself (set by the prefab's builder).
		public string defaultState;
		[NonSerialized] AnimationState state;

		public void Play(string stateName, int layer, float normalizedTime)
		{
			state = new AnimationState(stateName) { fresh = true, playing = true };
			state.normalizedTime = normalizedTime;
		}

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			return state == null ? new AnimatorStateInfo("", 0f, 0f) : new AnimatorStateInfo(state.name, state.normalizedTime, state.length);
		}

		internal void Advance(float dt)
		{
			if (state == null && defaultState != null) Play(defaultState, 0, 0f);
			if (state == null) return;
			AnimationState s = state;
			foreach (string f in s.Advance(dt, false))
				if (state == s) gameObject.SendMessage(f, SendMessageOptions.DontRequireReceiver);
		}
	}

	public struct AnimatorStateInfo
	{
		readonly string name;
		public readonly float normalizedTime, length;
		internal AnimatorStateInfo(string name, float normalizedTime, float length) { this.name = name; this.normalizedTime = normalizedTime; this.length = length; }
		public bool IsName(string name) { return name == this.name; }
	}
}
