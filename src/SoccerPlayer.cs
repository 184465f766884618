/*
 * Moves the defender model built from the team config. setPosition places it on the ground 10
 * units behind a given point, and playWinAnimation runs it forward until it crosses z = 0, then
 * stops it and fires onRunEnded.
 */
using System;
using UnityEngine;

public class SoccerPlayer : MonoBehaviour
{
    public System.Action onRunEnded;

    private Transform cachedTransform;

    private const float speed = 7.5f;

    private SoccerPlayerAnimator animator;

    private PlayerBuilder playerBuilder;

    private bool isRunning;

    // Use this for initialization
    public void init(TeamConfig teamConfig)
    {
        isRunning = false;
        cachedTransform = transform;

        animator = GetComponent<SoccerPlayerAnimator>();
        animator.init();

        playerBuilder = GetComponent<PlayerBuilder>();
        playerBuilder.createDefender(teamConfig);
    }

    public void setPosition(Vector3 position)
    {
        // Needs init first for cachedTransform; y is forced to 0 and z is 10 units short of the
        // given point.
        cachedTransform.position = new Vector3(position.x, 0, position.z - 10);
    }

    public void playWinAnimation()
    {
        animator.run();
        isRunning = true;
    }

    public void startRun()
    {
    }

    // Update is called once per frame
    void Update()
    {
        if (isRunning)
        {
            // At 7.5 units per second, starting from z = -10 reaches the goal line at z = 0 in
            // about 1.33 s.
            cachedTransform.position += Vector3.forward * speed * Time.deltaTime;
            // Crossing z = 0 ends the run just once, since isRunning is cleared before the
            // callback fires.
            if(cachedTransform.position.z > 0f)
            {
                isRunning = false;
                animator.stop();
                if (onRunEnded != null)
                    onRunEnded();
            }
        }
    }
}
