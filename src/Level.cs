/*
 * Holds one level's progress: unlocked, cleared, stars, started, image and min-moves badge. Both
 * constructors set minMovesNumber to 10. The parameterless one leaves everything false or zero.
 */
using UnityEngine;

public class Level
{
	public bool unlockedFlag;
	public bool clearedFlag;
	public int starsCollected;
	public bool levelStartedFlag;
	public bool imageCollected;
	public bool minMovesBadgeCollected;

	public int minMovesNumber;
	
	public Level()
	{
		unlockedFlag = false;
		clearedFlag = false;
		levelStartedFlag = false;
		starsCollected = 0;
		imageCollected = false;
		minMovesBadgeCollected = false;
		minMovesNumber = 10;
	}
	
	public Level(bool unlocked, bool cleared, int starsNum, bool levelStarted, bool imageC, bool movesBadge)
	{
		unlockedFlag = unlocked;
		clearedFlag = cleared;
		starsCollected = starsNum;
		levelStartedFlag = levelStarted;
		imageCollected = imageC;
		minMovesBadgeCollected = movesBadge;
		minMovesNumber = 10;
	}
}
