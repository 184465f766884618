/*
 * Tells any Ball that enters this trigger that it went over the crossbar.
 */
using UnityEngine;

public class OverTheCrossbarTrigger : MonoBehaviour
{
    void OnTriggerEnter(Collider other)
    {
        Ball ball = other.GetComponent<Ball>();

        if(ball != null)
        {
            ball.overCrossbar();
        }
    }
}
