/*
 * Runs the goalkeeper, whose GoalKeeperStateMachine is advanced every frame unless the game is
 * paused. init finds and prepares the animator before building the state machine with it, then
 * subscribes to the message bus's pause and ball-hit events and builds the keeper's model from the
 * team config.
 */
using UnityEngine;

public class GoalKeeper : MonoBehaviour
{
    public Transform goalKeeperModel;

    private GoalKeeperStateMachine stateMachine;
    private GoalKeeperAnimator _animator;

    private Ball _ball;

    private Transform cameraTransform;

    private PlayerBuilder playerBuilder;

    private bool isPaused;

    // Update is called once per frame
    private void Update()
    {
        if (!isPaused)
            stateMachine.update();
    }

    public void init(Transform cameraTransform, TeamConfig teamConfig)
    {
        this.cameraTransform = cameraTransform;

        // The animator is looked up on child objects, not only on this one.
        _animator = GetComponentInChildren<GoalKeeperAnimator>();

        // Must run before the state machine is built, since it is handed the animator.
        _animator.init();

        stateMachine = new GoalKeeperStateMachine(this, animator, transform);

        setReady();

        MessageBus.instance.GamePaused += gamePaused;
        MessageBus.instance.BallHit += ballHit;

        playerBuilder = GetComponent<PlayerBuilder>();
        playerBuilder.createGoalKeeper(teamConfig);
    }

    public void setGKPosition(Vector3 cameraPosition, Vector3 position)
    {
        // A keeper that is standing up or reacting is switched back to the idle clip before it is
        // moved.
        if(stateMachine.currentStateID == StateID.StandUp || stateMachine.currentStateID == StateID.React)
        {
            _animator.idle();
        }

        stateMachine.setGKPosition(cameraPosition, position);
    }

    public void setReady()
    {
    }

    void gamePaused(bool isPause)
    {
        // Pausing freezes the state machine and the animation clips together.
        isPaused = isPause;
        _animator.pause(isPause);
    }

    void ballHit(BallHitInfo ballHitInfo)
    {
        // Stores the hit ball for the states to read through the ball property, then fires the
        // BallHit transition.
        stateMachine.hasToReact = true;
        _ball = ballHitInfo.ball;
        stateMachine.performTransition(Transition.BallHit);
    }

    public GoalKeeperAnimator animator
    {
        get
        {
            return _animator;
        }
    }

    public Ball ball
    {
        get
        {
            return _ball;
        }
    }
}
