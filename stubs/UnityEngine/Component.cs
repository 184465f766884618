// Stand-in for the Unity engine: Component, Behaviour, MonoBehaviour and coroutines.
using System;
using System.Collections;
using System.Linq;

namespace UnityEngine {
	/// <summary>
	/// Components here get their lifecycle from refreshState: Awake runs once, the first time the
	/// object is active in the scene, and OnEnable or OnDisable runs each time the
	/// active-and-enabled state flips.
	/// </summary>
	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public string tag { get => gameObject.tag; set => gameObject.tag = value; }
		internal bool awoken, isOn, started;

		public T GetComponent<T>() => gameObject.GetComponent<T>();
		public Component GetComponent(Type type) => gameObject.GetComponent(type);
		public T GetComponentInChildren<T>(bool includeInactive = false) => gameObject.GetComponentInChildren<T>(includeInactive);
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) => gameObject.GetComponentsInChildren<T>(includeInactive);

		// Awake the first time its object is active in the scene, then OnEnable/OnDisable as it turns on and off.
		internal void refreshState() {
			if (destroyed || !gameObject.inScene) return;
			bool active = gameObject.activeInHierarchy;
			if (active && !awoken) {
				awoken = true;
				onAwake();
				if (destroyed) return;
				active = gameObject.activeInHierarchy;
			}
			bool on = active && isEnabled;
			if (on == isOn) return;
			isOn = on;
			if (on) onEnable(); else onDisable();
		}
		internal virtual bool isEnabled => true;
		internal virtual void onAwake() { }
		internal virtual void onEnable() { }
		internal virtual void onDisable() { }
		internal virtual void tick(float dt) { }
		internal virtual void resetState() { awoken = isOn = started = false; }
	}

	public class Behaviour : Component {
		bool enabledSelf = true;
		public bool enabled { get => enabledSelf; set { enabledSelf = value; refreshState(); } }
		internal override bool isEnabled => enabledSelf;
	}

	public class MonoBehaviour : Behaviour {
		internal override void onAwake() => EngineHost.send(this, "Awake");
		internal override void onEnable() => EngineHost.send(this, "OnEnable");
		internal override void onDisable() {
			if (!gameObject.activeInHierarchy) StopAllCoroutines();
			EngineHost.send(this, "OnDisable");
		}

		public Coroutine StartCoroutine(IEnumerator routine) {
			var co = new Coroutine(this, routine);
			if (!gameObject.inScene || !gameObject.activeInHierarchy || destroyed) {
				Debug.LogWarning("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
				co.done = true;
				return co;
			}
			EngineHost.coroutines.Add(co);
			co.advance();
			return co;
		}
		public void StopAllCoroutines() { foreach (Coroutine c in EngineHost.coroutines.Where(c => c.owner == this).ToArray()) c.stop(); }
	}

	public class YieldInstruction { }
	public sealed class WaitForSeconds : YieldInstruction {
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	// A running routine: resumed by the host after Update; yield null waits a frame, WaitForSeconds game time,
	// a Coroutine (or IEnumerator, started as one) waits until it ends.
	public sealed class Coroutine : YieldInstruction {
		internal readonly MonoBehaviour owner;
		internal readonly IEnumerator routine;
		internal bool done;
		internal int frame;
		internal double resumeAt;
		internal Coroutine waitingFor, waiter;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine) { this.owner = owner; this.routine = routine; }

		internal bool ready => !done && waitingFor == null && frame < Time.frameCount && Time.clock >= resumeAt - 1e-4;

		internal void advance() {
			if (done) return;
			waitingFor = null;
			bool more;
			// An exception from the routine ends it and is passed on to the caller, up through the
			// host's step, unlike Unity, which logs it and carries on with the frame.
			try { more = routine.MoveNext(); } catch { finish(); throw; }
			if (done) return;
			if (!more) { finish(); return; }
			frame = Time.frameCount;
			resumeAt = 0;
			object current = routine.Current;
			if (current is IEnumerator e) current = owner.StartCoroutine(e);
			if (current is WaitForSeconds w) resumeAt = Time.clock + w.seconds;
			else if (current is Coroutine c && !c.done) { waitingFor = c; c.waiter = this; }
		}

		internal void finish() {
			if (done) return;
			stop();
			Coroutine w = waiter;
			waiter = null;
			if (w != null && w.waitingFor == this) w.advance();
		}

		internal void stop() { done = true; EngineHost.coroutines.Remove(this); }
	}
}
