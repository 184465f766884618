// Stand-in for the Unity engine: the legacy Animation and the Animator play named states for their clips' lengths of game time (nothing moves).
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public enum WrapMode { Default = 0, Once = 1, Loop = 2, PingPong = 4, ClampForever = 8 }

	public class AnimationClip : Object {
		/// <summary>
		/// A new clip is 1 second long here; in Unity a clip with no curves has length 0.
		/// </summary>
		public float length { get; set; } = 1;
		public WrapMode wrapMode { get; set; }
	}

	public class AnimationState {
		public string name { get; internal set; }
		public AnimationClip clip { get; internal set; }
		public bool enabled { get; set; }
		public float time { get; set; }
		public float speed { get; set; } = 1;
		public WrapMode wrapMode { get; set; }
		public float length => clip.length;
		public float normalizedTime { get => length > 0 ? time / length : 0; set => time = value * length; }
		internal AnimationState copy() => (AnimationState)MemberwiseClone();
	}

	public class Animation : Behaviour {
		List<AnimationState> states = new List<AnimationState>();
		public AnimationClip clip { get; set; }
		public WrapMode wrapMode { get; set; }

		// A state named but never added gets a clip of the default length, as the scene's clip would be.
		public AnimationState this[string name] => states.Find(s => s.name == name) ?? add(new AnimationClip { name = name }, name);
		public void AddClip(AnimationClip clip, string newName) => add(clip, newName);
		AnimationState add(AnimationClip c, string n) {
			states.RemoveAll(s => s.name == n);
			states.Add(new AnimationState { name = n, clip = c, wrapMode = c.wrapMode });
			return states[states.Count - 1];
		}

		public bool isPlaying => isOn && states.Any(s => s.enabled);
		public bool Play() => clip != null ? Play(clip.name) : states.Count > 0 && Play(states[0].name);
		public bool Play(string name) {
			if (!isOn) return false;
			if (clip != null && name == clip.name && !states.Any(s => s.name == name)) AddClip(clip, name);
			AnimationState target = this[name];
			foreach (AnimationState s in states) if (s != target) { s.enabled = false; s.time = 0; }
			target.enabled = true;
			return true;
		}
		public void Stop() { foreach (AnimationState s in states) { s.enabled = false; s.time = 0; } }
		public void Stop(string name) { AnimationState s = this[name]; s.enabled = false; s.time = 0; }
		public void Rewind() { foreach (AnimationState s in states) s.time = 0; }
		public void Rewind(string name) => this[name].time = 0;

		internal override void tick(float dt) {
			foreach (AnimationState s in states.Where(s => s.enabled)) {
				s.time += dt * s.speed;
				WrapMode mode = s.wrapMode != WrapMode.Default ? s.wrapMode : wrapMode;
				if (mode == WrapMode.Loop || mode == WrapMode.PingPong || mode == WrapMode.ClampForever) continue;
				if (s.speed >= 0 ? s.time >= s.length - 1e-4f : s.time <= 0) { s.enabled = false; s.time = 0; }
			}
		}
		internal override void resetState() { base.resetState(); states = states.Select(s => s.copy()).ToList(); }
	}

	public struct AnimatorStateInfo {
		internal string name;
		public float normalizedTime { get; internal set; }
		public float length { get; internal set; }
		public bool IsName(string stateName) => name == stateName;
	}

	public class Animator : Behaviour {
		Dictionary<string, object> parameters = new Dictionary<string, object>();
		string state;
		float stateTime;
		// Host side: state lengths in seconds (1 when not given).
		public Dictionary<string, float> clipLengths = new Dictionary<string, float>();
		public float speed { get; set; } = 1;

		// As Unity: playing the state that already plays keeps its time unless a time is given.
		public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity) {
			if (stateName != state) { state = stateName; stateTime = 0; }
			if (!float.IsNegativeInfinity(normalizedTime)) stateTime = normalizedTime * lengthOf(state);
		}
		float lengthOf(string s) => s != null && clipLengths.TryGetValue(s, out float l) ? l : 1;
		/// <summary>
		/// layerIndex is ignored here, where Unity reports the given layer's state; before any Play
		/// the info has a null name and length 1.
		/// </summary>
		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo { name = state, length = lengthOf(state), normalizedTime = stateTime / lengthOf(state) };
		/// <summary>
		/// Parameters are only stored here; in Unity they can drive the controller's transitions,
		/// but in this stub the state changes only through Play.
		/// </summary>
		public void SetBool(string name, bool value) => parameters[name] = value;
		public bool GetBool(string name) => parameters.TryGetValue(name, out object v) && (bool)v;
		public void SetFloat(string name, float value) => parameters[name] = value;

		internal override void tick(float dt) { if (state != null) stateTime += dt * speed; }
		internal override void resetState() { base.resetState(); parameters = new Dictionary<string, object>(parameters); clipLengths = new Dictionary<string, float>(clipLengths); }
	}
}
