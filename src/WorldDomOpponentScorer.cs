/*
 * Releases opponent goals on a linear schedule capped at targetScore, at most one goal per call;
 * stopScoring freezes the total.
 */
using UnityEngine;

public class WorldDomOpponentScorer
{
	private int targetScore;
	private int currentScore;
	private float totalTime;
	
	private bool canScore = true;
	
	public WorldDomOpponentScorer(int targetScore, float totalTime)
	{
		this.targetScore = targetScore;
		this.totalTime = totalTime;
		
		currentScore = 0;
	}
	
	public int getScore(float currentTime)
	{
		if (!canScore)
		{
			return currentScore;
		}
		
		// With target 3 and totalTime 120, goals become due at 30, 60 and 90 seconds.
		int goal = Mathf.FloorToInt((targetScore + 1) * currentTime / totalTime);
		
		if (goal > targetScore)
		{
			goal = targetScore;
		}
		
		if (goal > currentScore)
		{
			currentScore++;
		}
		return currentScore;
	}
	
	public void stopScoring()
	{
		canScore = false;
	}
}
