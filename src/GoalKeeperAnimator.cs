/*
 * Plays the goalkeeper's clips by state name on the Animator found on the same object, and pauses
 * them by setting the playback speed to zero. The animation-end callback is stored on an
 * AnimationHandler component, so init must run before it is read or set.
 */
using System;
using UnityEngine;

public class GoalKeeperAnimator : MonoBehaviour
{
    private Animator animator;

    private AnimationHandler animationHandler;

    public class AnimationNames
    {
        /// <summary>
        /// These strings must match state names in the Animator controller, or Play finds no state.
        /// </summary>
        public static string GoalKeeperIdle = "Idle_Anim";
        public static string GoalKeeperStepJump = "StepJump_Anim";
        public static string GoalKeeperStandUp = "StandUp_Anim";

        public static string GoalKeeperHighCatch = "HighCatch_Anim";
        public static string GoalKeeperMidCatch = "MidCatch_Anim";
        public static string GoalKeeperLowCatch = "LowCatch_Anim";

        public static string GoalKeeperHighDive = "HighDive_Anim";
        public static string GoalKeeperMidDive = "MidDive_Anim";
        public static string GoalKeeperLowDive = "LowDive_Anim";
    }

    public void init()
    {
        animator = GetComponent<Animator>();

        // Starts in the idle state as soon as it is set up.
        animator.Play(AnimationNames.GoalKeeperIdle);

        animationHandler = GetComponent<AnimationHandler>();
    }

    public void pause(bool isPause)
    {
        if (isPause)
        {
            // Speed 0 freezes the current clip in place; speed 1 resumes it from the same frame.
            animator.speed = 0;
        }
        else
        {
            animator.speed = 1;
        }
    }

    public void idle()
    {
        animator.Play(AnimationNames.GoalKeeperIdle);
    }

    public void standUp()
    {
        animator.Play(AnimationNames.GoalKeeperStandUp);
    }

    public void step()
    {
        animator.Play(AnimationNames.GoalKeeperStepJump);
    }

    public void lowCatch()
    {
        animator.Play(AnimationNames.GoalKeeperLowCatch);
    }

    public void midCatch()
    {
        animator.Play(AnimationNames.GoalKeeperMidCatch);
    }

    public void highCatch()
    {
        animator.Play(AnimationNames.GoalKeeperHighCatch);
    }

    public void lowDive()
    {
        animator.Play(AnimationNames.GoalKeeperLowDive);
    }

    public void midDive()
    {
        animator.Play(AnimationNames.GoalKeeperMidDive);
    }

    public void highDive()
    {
        animator.Play(AnimationNames.GoalKeeperHighDive);
    }

    /// <summary>
    /// Reads and writes the callback on the AnimationHandler instead of storing it here.
    /// </summary>
    public System.Action<string> onAnimationEnd
    {
        get
        {
            return animationHandler.animationEnd;
        }
        set
        {
            animationHandler.animationEnd = value;
        }
    }
}
