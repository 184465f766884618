/*
 * Drives the game's camera through four timed modes, one at a time: a move to a set pose, a short
 * pan that follows the ball, a return to the pose the move ended on, and a win sequence that ends
 * by orbiting the player. Each start method fills the shared start/end pose, the progress value
 * and the step rate, and sets its mode flag. Update then advances the matching update method each
 * frame until it clears the flag. startCamera must run before the other start methods, because it
 * is the one that caches the transform they use.
 */
using System;
using System.Collections;
using UnityEngine;

public class GameCamera : MonoBehaviour
{
    /// <summary>
    /// Set only in startCamera; the pan and win methods read it without setting it.
    /// </summary>
    private Transform cachedTransform;
    /// <summary>
    /// Start and end poses are shared by the move, pan-back and win tweens; each start method
    /// overwrites the ones its tween uses.
    /// </summary>
    private Vector3 startPosition;
    private Vector3 endPosition;
    private Quaternion startRotation;
    private Quaternion endRotation;
    /// <summary>
    /// Progress gained per second; a tween lasts 1 / timeStep seconds.
    /// </summary>
    private float timeStep;
    /// <summary>
    /// Normalized tween progress from 0 to 1.
    /// </summary>
    private float realLerpPos = 1;
    private bool isMoving;

    private bool isPanning;
    private bool isPanningBack;
    private bool isWinAnimation;

    private Transform ballTransform;

    /// <summary>
    /// Pose reached at the end of the startCamera move, and the target that pan-back returns to.
    /// </summary>
    private Quaternion initialRotation;

    /// <summary>
    /// Euler angles that the pan eases toward the ball, kept in -180..180 while panning.
    /// </summary>
    private float currentRotationX;
    private float currentRotationY;

    private float panTimeCounter;

    public Action onWinAnimationEnd;

    public Action onComplete;

    public Action onPanEnd;

    private GameObject handler;

    private Transform playerTransform;


    void Update()
    {
        // Flags are tested in this order, so if more than one is set, only the first set one
        // advances this frame.
        if (isMoving)
        {
            updateCamera();
        }
        else if (isPanning)
        {
            updatePan();
        }
        else if (isPanningBack)
        {
            updatePanBack();
        }
        else if (isWinAnimation)
        {
            updateWinAnimation();
        }
    }

    public void startCamera(Vector3 endPosition, Quaternion endRotation)
    {
        cachedTransform = transform;
        isMoving = true;
        realLerpPos = 0;
        startPosition = cachedTransform.position;
        startRotation = cachedTransform.rotation;
        this.endPosition = endPosition;
        this.endRotation = endRotation;

        float distance = (endPosition - startPosition).magnitude;
        // Duration grows with the log base 8 of the distance: 64 units gives log 2, timeStep 0.5,
        // so a two-second move.
        timeStep = 1f / Mathf.Log(distance, 8f);
    }

    public void updateCamera()
    {
        realLerpPos += Time.deltaTime * timeStep;

        if (realLerpPos >= 1)
        {
            cachedTransform.position = endPosition;
            cachedTransform.rotation = endRotation;
            // Pan-back later returns the camera to this pose.
            initialRotation = endRotation;
            isMoving = false;
            if (onComplete != null)
                onComplete();
        }
        else
        {
            // Quadratic ease-in-out: 0.25 maps to 0.5*0.5*0.5 = 0.125 and 0.75 maps to 1 - 0.125 =
            // 0.875, giving a slow start and a slow finish.
            float value = realLerpPos;
            if (realLerpPos < 0.5f)
            {
                value = realLerpPos * 2 * (realLerpPos * 2) * 0.5f;
            }
            else
            {
                value = 1 - (2 - realLerpPos * 2) * (2 - realLerpPos * 2) * 0.5f;
            }

            cachedTransform.position = Vector3.Slerp(startPosition, endPosition, value);
            cachedTransform.rotation = Quaternion.Slerp(startRotation, endRotation, value);
        }
    }

    public void startPan(Transform ballTransform)
    {
        isPanning = true;
        // The pan lasts 0.75 s before it hands over to pan-back.
        panTimeCounter = .75f;
        // Needs cachedTransform, so startCamera must have been called first.
        currentRotationX = cachedTransform.rotation.eulerAngles.x;
        currentRotationY = cachedTransform.rotation.eulerAngles.y;
        this.ballTransform = ballTransform;
    }

    public void startPanBack()
    {
        isPanningBack = true;
        startRotation = cachedTransform.rotation;
        // Slerps from wherever the pan left the camera back to the pose saved at the end of the
        // last move.
        endRotation = initialRotation;

        float initialRotationXEuler = initialRotation.eulerAngles.x;
        float initialRotationYEuler = initialRotation.eulerAngles.y;

        if (Mathf.Abs(currentRotationX) > 180f)
            currentRotationX -= 360f;

        if (Mathf.Abs(initialRotationXEuler) > 180f)
            initialRotationXEuler -= 360f;

        if (Mathf.Abs(currentRotationY) > 180f)
            currentRotationY -= 360f;

        if (Mathf.Abs(initialRotationYEuler) > 180f)
            initialRotationYEuler -= 360f;

        realLerpPos = 0;
        // 1.5 progress per second makes the return take about 0.67 s.
        timeStep = 1.5f;
    }

    void updatePan()
    {
        Vector3 direction = (ballTransform.position - cachedTransform.position).normalized;
        // Yaw and pitch toward the ball are taken with StickMath.signedAngle, which compares the
        // forward vector (0,1) with the direction projected onto the y-z plane and onto the x-z
        // plane.
        float angleX = StickMath.signedAngle(new Vector2(0f, 1f), new Vector2(direction.y, direction.z));
        float angleY = StickMath.signedAngle(new Vector2(0f, 1f), new Vector2(direction.x, direction.z));

        // eulerAngles gives 0..360; subtracting 360 above 180 keeps the eased value continuous, so
        // 350 becomes -10.
        if (Mathf.Abs(currentRotationX) > 180f)
            currentRotationX -= 360f;

        if (Mathf.Abs(currentRotationY) > 180f)
            currentRotationY -= 360f;

        // Pitch follows the ball only while it stays within 10 degrees of the saved pose's pitch;
        // yaw always follows.
        if (Mathf.Abs(currentRotationX - initialRotation.eulerAngles.x) < 10f)
        {
            // Closes the fraction Time.deltaTime of the remaining gap each frame, an exponential
            // ease toward the target.
            currentRotationX += ((angleX - currentRotationX) * Time.deltaTime);
        }

        currentRotationY += ((angleY - currentRotationY) * Time.deltaTime);

        // Pitch is negated here when it is turned back into a rotation; roll stays zero.
        cachedTransform.rotation = Quaternion.Euler(-currentRotationX, currentRotationY, 0f);

        panTimeCounter -= Time.deltaTime;

        if (panTimeCounter < 0)
        {
            isPanning = false;
            // Pan-back starts in the same frame that the pan ends.
            startPanBack();
        }
    }

    void updatePanBack()
    {
        realLerpPos += Time.deltaTime * timeStep;

        if (realLerpPos >= 1)
        {
            // Unlike the other tweens, no callback fires when pan-back finishes.
            cachedTransform.rotation = endRotation;
            isPanningBack = false;
        }
        else
        {
            float value = realLerpPos;
            if (realLerpPos < 0.5f)
            {
                value = realLerpPos * 2 * (realLerpPos * 2) * 0.5f;
            }
            else
            {
                value = 1 - (2 - realLerpPos * 2) * (2 - realLerpPos * 2) * 0.5f;
            }

            cachedTransform.rotation = Quaternion.Slerp(startRotation, endRotation, value);
        }
    }

    public void startWinAnimation(Transform playerTransform)
    {
        isWinAnimation = true;
        this.playerTransform = playerTransform;
        startPosition = cachedTransform.position;
        // Target is 1.5 units up and 7.5 units back in world space, reached with zero rotation
        // over 1 / 0.75 ≈ 1.33 s.
        endPosition = cachedTransform.position + Vector3.up * 1.5f + Vector3.back * 7.5f;
        startRotation = cachedTransform.rotation;
        endRotation = Quaternion.identity;
        realLerpPos = 0;
        timeStep = .75f;
    }

    void updateWinAnimation()
    {
        realLerpPos += Time.deltaTime * timeStep;

        if (realLerpPos >= 1)
        {
            cachedTransform.position = endPosition;
            cachedTransform.rotation = endRotation;
            isWinAnimation = false;
            // Parenting the camera to a new object at the player's origin makes rotating that
            // object swing the camera around the player.
            handler = new GameObject("GameCameraHandler");
            handler.transform.parent = playerTransform;
            handler.transform.localPosition = Vector3.zero;
            cachedTransform.parent = handler.transform;

            // The callback fires before the orbit coroutine starts, so listeners see the camera
            // already parented.
            if (onWinAnimationEnd != null)
                onWinAnimationEnd();

            // The orbit runs as a coroutine, outside the Update flags, so no mode flag is set
            // while it plays.
            StartCoroutine(rotateCameraCoroutine());
        }
        else
        {
            float value = realLerpPos;
            if (realLerpPos < 0.5f)
            {
                value = realLerpPos * 2 * (realLerpPos * 2) * 0.5f;
            }
            else
            {
                value = 1 - (2 - realLerpPos * 2) * (2 - realLerpPos * 2) * 0.5f;
            }

            cachedTransform.position = Vector3.Slerp(startPosition, endPosition, value);
            cachedTransform.rotation = Quaternion.Slerp(startRotation, endRotation, value);
        }
    }

    IEnumerator rotateCameraCoroutine()
    {
        // The parent's yaw is folded into -180..180 on each step so the loop can measure how far
        // it has turned.
        float angle = handler.transform.rotation.eulerAngles.y;
        if (angle > 180)
            angle = 180f;
        while (Mathf.Abs(angle) < 60)
        {
            // Turns the parent -45 degrees per second about the world up axis; going from 0 to -60
            // takes about 1.33 s.
            handler.transform.Rotate(Vector2.up, -45f * Time.fixedDeltaTime);
            angle = handler.transform.rotation.eulerAngles.y;
            if (angle > 180)
                angle -= 360;
            yield return new WaitForSeconds(Time.fixedDeltaTime);
        }

        float time = 1f;

        while (time > 0)
        {
            // Direction to the player on the ground plane only, so the camera stays level while it
            // faces the player.
            Vector3 direction = new Vector3(playerTransform.position.x, 0f, playerTransform.position.z) - new Vector3(cachedTransform.position.x, 0f, cachedTransform.position.z);
            // Backs the camera away along its own forward at 5 units per second.
            cachedTransform.position -= cachedTransform.forward * 5f * Time.fixedDeltaTime;
            cachedTransform.rotation = Quaternion.LookRotation(direction);
            // The countdown uses frame time while each step waits one fixed step, so this phase
            // runs about one second.
            time -= Time.deltaTime;
            yield return new WaitForSeconds(Time.fixedDeltaTime);
        }
    }
}
