using System;
using UnityEngine;

/// <summary>
/// Raises animationEnd when the clip that the Animator beside it plays reaches its end.
/// </summary>
public class AnimationHandler : MonoBehaviour
{
	public Action<string> animationEnd;

	private Animator animator;
	private float lastTime;

	void Awake()
	{
		animator = GetComponent<Animator>();
	}

	void Update()
	{
		AnimatorStateInfo info = animator.GetCurrentAnimatorStateInfo(0);
		// A clip that is played anew starts from 0 again.
		if (lastTime < 1f && info.normalizedTime >= 1f && animationEnd != null)
			animationEnd(null);
		lastTime = info.normalizedTime;
	}
}
