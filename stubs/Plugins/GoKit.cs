// Stand-in for the GoKit tween plug-in: a flow of position tweens, each starting at its time in the
// flow, played over the engine's frames by a hidden runner object.
using System.Collections.Generic;
using UnityEngine;

public enum GoTweenState {
	Paused,
	Running,
	Complete,
	Destroyed
}

/// <summary>
/// Moves a transform's world position to a target over a duration, easing out.
/// </summary>
public class GoTween {
	private Transform target;
	private float duration;
	private Vector3 from;
	private Vector3 to;
	private bool started;

	public GoTween(Transform target, float duration, Vector3 position) {
		this.target = target;
		this.duration = duration;
		to = position;
	}

	public float totalDuration { get { return duration; } }

	/// <summary>
	/// Places the target for the given seconds since the tween began.
	/// </summary>
	public void update(float elapsed) {
		if (target == null) {
			return;
		}
		if (!started) {
			from = target.position;
			started = true;
		}
		float t = duration <= 0 ? 1 : Mathf.Clamp(elapsed / duration, 0, 1);
		t = 1 - (1 - t) * (1 - t);
		target.position = from + (to - from) * t;
	}
}

public class GoTweenFlow {
	private List<KeyValuePair<float, GoTween>> tweens = new List<KeyValuePair<float, GoTween>>();
	private float elapsed;

	public GoTweenState state = GoTweenState.Paused;

	public GoTweenFlow insert(float startTime, GoTween tween) {
		tweens.Add(new KeyValuePair<float, GoTween>(startTime, tween));
		return this;
	}

	public void play() {
		if (state == GoTweenState.Paused) {
			state = GoTweenState.Running;
			GoKitRunner.add(this);
		}
	}

	public void destroy() {
		state = GoTweenState.Destroyed;
	}

	/// <summary>
	/// Advances the flow by a frame; the flow is complete when its last tween has ended.
	/// </summary>
	public void update(float deltaTime) {
		elapsed += deltaTime;
		bool done = true;
		foreach (KeyValuePair<float, GoTween> entry in tweens) {
			if (elapsed >= entry.Key) {
				entry.Value.update(elapsed - entry.Key);
			}
			done &= elapsed >= entry.Key + entry.Value.totalDuration;
		}
		if (done) {
			state = GoTweenState.Complete;
		}
	}
}

/// <summary>
/// The hidden object whose Update drives the running flows; made again after a scene load.
/// </summary>
public class GoKitRunner : MonoBehaviour {
	private static GoKitRunner runner;
	private List<GoTweenFlow> flows = new List<GoTweenFlow>();

	public static void add(GoTweenFlow flow) {
		if (runner == null) {
			runner = new GameObject("GoKit").AddComponent<GoKitRunner>();
		}
		runner.flows.Add(flow);
	}

	void Update() {
		foreach (GoTweenFlow flow in flows.ToArray()) {
			if (flow.state == GoTweenState.Running) {
				flow.update(Time.deltaTime);
			}
			if (flow.state != GoTweenState.Running) {
				flows.Remove(flow);
			}
		}
	}
}
