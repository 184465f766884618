using System;
using UnityEngine;

/// <summary>
/// Raises onComplete once after the given seconds of game time, then removes itself.
/// </summary>
public class CountDownToAction : MonoBehaviour {

	public event Action onComplete;

	private float remaining;

	public static CountDownToAction createCountdown (float seconds) {
		CountDownToAction countDown = new GameObject("countDown").AddComponent<CountDownToAction>();
		countDown.remaining = seconds;
		return countDown;
	}

	void Update () {
		remaining -= Time.deltaTime;
		if (remaining <= 0) {
			if (onComplete != null) {
				onComplete();
			}
			Destroy(gameObject);
		}
	}
}
