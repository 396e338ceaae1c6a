/*
 * Plays levels through the GameTest helpers and checks what Ach_Script unlocks, keeps across a
 * restart and sends to Social.
 */
using UnityEngine;
using Xunit;

public class AchievementTests : GameTest
{
	[Fact]
	public void AnAchievementIsSavedAndReportedOnce()
	{
		StartMenu();
		StartLevel(1, 1);
		PutAt("Crate", "Spikes", -6f);
		Engine.RunFor(2f);
		PutAt("Crate", "Spikes", -6f);
		Ach_Script.instance.UnlockAchievement(17);
		Assert.Equal(new[] { "achievement_17" }, Social.achievements);
		// After the restart, a fresh GameController must see 17 unlocked and 16 still locked, so
		// the unlock has to outlive the restart.
		Restart();
		new GameObject("GameController").AddComponent<GameControler_Script>();
		Assert.True(Ach_Script.achUnlocked[17]);
		Assert.False(Ach_Script.achUnlocked[16]);
	}

	[Fact]
	public void LevelEndUnlocksZoneAchievementsAndReportsLeaderboards()
	{
		StartMenu();
		// Ten levels are cleared in each zone, so the expected totals are 10 + 10 + 1 = 21 levels
		// and 30 + 29 + 3 = 62 stars.
		for (int i = 0; i < 10; i++)
		{
			GameControler_Script.levelsZone3[i].clearedFlag = GameControler_Script.levelsZoneHard1[i].clearedFlag = true;
			GameControler_Script.levelsZone3[i].starsCollected = 3;
			GameControler_Script.levelsZoneHard1[i].starsCollected = i == 0 ? 2 : 3;
		}
		StartLevel(3, 11);
		InGame_Script.starsCollected = 3;
		ReachGate();
		Assert.True(Ach_Script.achUnlocked[12] && Ach_Script.achUnlocked[13]);
		Assert.Contains("levelscompleted=21", Social.scores);
		Assert.Contains("starscollected=62", Social.scores);
		StartLevel(4, 11);
		InGame_Script.starsCollected = 3;
		ReachGate();
		Assert.True(Ach_Script.achUnlocked[8]);
		Assert.False(Ach_Script.achUnlocked[9] || Ach_Script.achUnlocked[0] || Ach_Script.achUnlocked[4]);
		Assert.Contains("levelscompleted=22", Social.scores);
	}
}
