/*
 * Base class for the game modes, holding the match, ball manager, game, goalkeeper and player that
 * init passes in for use by subclasses. After a match, updateAchievements compares the stored game
 * count and goal total with fixed milestones and saves the new goal total.
 */
using UnityEngine;

/// <summary>
/// Base MonoBehaviour of the game modes, added to the Game object; subclasses override the
/// game-flow hooks, which do nothing here.
/// </summary>
public class GameController : MonoBehaviour
{
    protected Match match;
    protected BallManager ballManager;
    protected Game game;
    protected GoalKeeper goalKeeper;
    protected SoccerPlayer player;
    protected Overlay currentOverlay;
    protected bool hasShownGoldenBall = false;

    public bool hasToEnd;
    public float ballTimeCounter = 0f;

    protected bool hasToShowHowToPlay = false;

    public bool hasToShowCountDown;

    protected HowToPlayOverlay howToPlayOverlay;

    public virtual void init(Match match, BallManager ballManager, Game game, GoalKeeper goalKeeper, SoccerPlayer player)
    {
        this.match = match;
        this.ballManager = ballManager;
        this.game = game;
        this.goalKeeper = goalKeeper;
        this.player = player;
    }

    public virtual void updateGame(float time)
    {
    }

    public virtual void gamePaused(bool isPause)
    {

    }

    public virtual void endTime()
    {

    }

    public virtual void ballInGoal(Ball b)
    {
    }

    public virtual void ballMissed()
    {
    }

    public void showHowToPlay()
    {
        // Only raises the flag; nothing in this class reads it.
        hasToShowHowToPlay = true;
    }

    protected void updateAchievements()
    {
        // Compares the stored game count with one less than each milestone, such as 24 for cap25,
        // and also awards cap1 at zero or below.
        if (SettingsStore.retrieveSetting<int>(SettingsIds.numberOfGames) <= 0)
        {
            AchievementManager.instance.updateAchievement(AchievementIds.cap1, 100);
        }
        else if (SettingsStore.retrieveSetting<int>(SettingsIds.numberOfGames) == 24)
        {
            AchievementManager.instance.updateAchievement(AchievementIds.cap25, 100);
        }
        else if (SettingsStore.retrieveSetting<int>(SettingsIds.numberOfGames) == 49)
        {
            AchievementManager.instance.updateAchievement(AchievementIds.cap50, 100);
        }
        else if (SettingsStore.retrieveSetting<int>(SettingsIds.numberOfGames) == 74)
        {
            AchievementManager.instance.updateAchievement(AchievementIds.cap75, 100);
        }
        else if (SettingsStore.retrieveSetting<int>(SettingsIds.numberOfGames) == 99)
        {
            AchievementManager.instance.updateAchievement(AchievementIds.centurion, 100);
        }

        int numberOfGoals = SettingsStore.retrieveSetting<int>(SettingsIds.numberOfGoals);

        // Each goal milestone is awarded only in the match whose goals cross it: 45 stored plus 7
        // scored is 52, which passes 50 and awards wonderKid; later matches that start at 52 do
        // not award it again.
        if (numberOfGoals < 50 && (numberOfGoals + match.playerNumGoals) >= 50)
            AchievementManager.instance.updateAchievement(AchievementIds.wonderKid, 100);

        if (numberOfGoals < 200 && (numberOfGoals + match.playerNumGoals) >= 200)
            AchievementManager.instance.updateAchievement(AchievementIds.seasonedPro, 100);

        if (numberOfGoals < 500 && (numberOfGoals + match.playerNumGoals) >= 500)
            AchievementManager.instance.updateAchievement(AchievementIds.veteran, 100);

        // Saved after the threshold checks, which need the total from before this match.
        SettingsStore.storeSetting(SettingsIds.numberOfGoals, numberOfGoals + match.playerNumGoals);

        // Needs init to have run first, since every goal check reads match.
        if (match.playerNumGoals == 0)
        {
            AchievementManager.instance.updateAchievement(AchievementIds.parkingTheBus, 100);
        }
    }

    public virtual void forfeit()
    {
        // The base version only logs an error; game modes that allow forfeiting must override it.
        Debug.LogError("Shouldn't be calling forfeit on this knd of gamecontroller");
    }
}
