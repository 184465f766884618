/*
 * Keeps the Game scene's prefab references and, through the static instance set in Awake, lets
 * other code ask for a new copy of any of them; each call clones the prefab with Instantiate, and
 * the caller places and initialises the copy, as Game does for defenders.
 */
using UnityEngine;

/// <summary>
/// Holds the Game scene's prefabs and makes the copies the match shows.
/// </summary>
public class EntityManager : MonoBehaviour
{
	/// <summary>
	/// Set in Awake, so it is null before then; if several managers awake, the last one wins.
	/// </summary>
	public static EntityManager instance;

	public WorldDomHUD worldDomHUD;
	public HowToPlayOverlay howToPlayOverlay;
	public WorldDomPauseOverlay worldDomPauseOverlay;
	public WorldDomDrawOverlay worldDomTieOverlay;
	public WorldDomHalfTimeOverlay worldDomHalfTimeOverlay;
	public WorldDomEndGameOverlay worldDomEndGameOverlay;
	public PostMatchUpsellOverlay postMatchUpsellOverlay;
	public WorldDomPostMatchOverlay worldDomPostMatchOverlay;
	public SoccerPlayer defender;

	void Awake()
	{
		instance = this;
	}

	public WorldDomHUD instantiateWorldDomHUD()
	{
		return (WorldDomHUD)Instantiate(worldDomHUD);
	}

	public HowToPlayOverlay instantiateHowToPlayOverlay()
	{
		return (HowToPlayOverlay)Instantiate(howToPlayOverlay);
	}

	public WorldDomPauseOverlay instantiateWorldDomPauseOverlay()
	{
		return (WorldDomPauseOverlay)Instantiate(worldDomPauseOverlay);
	}

	public WorldDomDrawOverlay instantiateWorldDomTieOverlay()
	{
		return (WorldDomDrawOverlay)Instantiate(worldDomTieOverlay);
	}

	public WorldDomHalfTimeOverlay instantiateWorldDomHalfTimeOverlay()
	{
		return (WorldDomHalfTimeOverlay)Instantiate(worldDomHalfTimeOverlay);
	}

	public WorldDomEndGameOverlay instantiateWorldDomEndGameOverlay()
	{
		return (WorldDomEndGameOverlay)Instantiate(worldDomEndGameOverlay);
	}

	public PostMatchUpsellOverlay instantiatePostMatchUpsellOverlay()
	{
		return (PostMatchUpsellOverlay)Instantiate(postMatchUpsellOverlay);
	}

	public WorldDomPostMatchOverlay instantiateWorldDomPostMatchOverlay()
	{
		return (WorldDomPostMatchOverlay)Instantiate(worldDomPostMatchOverlay);
	}

	/// <summary>
	/// Each call makes another defender; Game destroys its previous set before building a new
	/// formation.
	/// </summary>
	public SoccerPlayer instantiateDefender()
	{
		return (SoccerPlayer)Instantiate(defender);
	}
}
