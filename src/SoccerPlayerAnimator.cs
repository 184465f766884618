/*
 * Drives the defender's Animator, found on a child object: idle at init, a faster-playing run, and
 * a stop that sets a jump parameter.
 */
using UnityEngine;

public class SoccerPlayerAnimator : MonoBehaviour
{
    private class AnimationNames
    {
        public static string PlayerIdle = "Idle_Anim";
        public static string PlayerRun = "Run_Anim";
    }

    private class AnimationParameters
    {
        public static string HasToJump = "HasToJump";
    }

    private Animator animator;

    public void init()
    {
        animator = GetComponentInChildren<Animator>();

        animator.Play(AnimationNames.PlayerIdle);
    }

    public void run()
    {
        // The run clip plays at 1.2 times its normal speed.
        animator.speed = 1.2f;
        animator.Play(AnimationNames.PlayerRun);
    }

    public void stop()
    {
        animator.speed = 1f;
        // Sets a bool instead of playing a clip by name, so the move that follows depends on the
        // controller's transitions.
        animator.SetBool(AnimationParameters.HasToJump, true);
    }
}
