using UnityEngine;

/// <summary>
/// Achievements, on the GameController. Four per zone: zone 1 0-3, zone 2 4-7, hard zone 1 8-11,
/// zone 3 12-15; within a zone +0 every level cleared, +1 every star, +2 every picture, +3 the
/// jigsaw solved. 17, 21 and 30 are the crate, two plates and teddy achievements.
/// </summary>
public class Ach_Script : MonoBehaviour {

	public static Ach_Script instance;

	public static bool[] achUnlocked = new bool[31];

	public static int numButtonsPressed;
	public static int numCharacterSwitches;
	public static int numZoomOuts;

	void Awake () {
		instance = this;
	}

	/// <summary>
	/// Sets the flag, saves it and reports it; one already held is not reported again.
	/// </summary>
	public void UnlockAchievement(int id){
		if(achUnlocked[id]){
			return;
		}
		achUnlocked[id] = true;
		PlayerPrefs.SetInt("ach" + id, 1);
		PlayerPrefs.Save();
		AchCommon_Script.ReportAchievement(id);
	}

	public void CheckForAchievementsAtLevelEnd(){
		Level[] levels = GameControler_Script.levelsZone1;
		int firstId = 0;
		if(InGame_Script.currentZoneNumber == 2){
			levels = GameControler_Script.levelsZone2;
			firstId = 4;
		}else if(InGame_Script.currentZoneNumber == 3){
			levels = GameControler_Script.levelsZone3;
			firstId = 12;
		}else if(InGame_Script.currentZoneNumber == 4){
			levels = GameControler_Script.levelsZoneHard1;
			firstId = 8;
		}

		bool allCleared = true;
		bool allStars = true;
		foreach(Level l in levels){
			if(!l.clearedFlag){
				allCleared = false;
			}
			if(l.starsCollected < 3){
				allStars = false;
			}
		}
		if(allCleared){
			UnlockAchievement(firstId);
		}
		if(allStars){
			UnlockAchievement(firstId + 1);
		}

		int levelsCompleted = 0;
		foreach(Level[] zone in new Level[][]{GameControler_Script.levelsZone1, GameControler_Script.levelsZone2, GameControler_Script.levelsZone3, GameControler_Script.levelsZoneHard1}){
			foreach(Level l in zone){
				if(l.clearedFlag){
					levelsCompleted++;
				}
			}
		}
		AchCommon_Script.ReportScore(LeaderboardNames.levelscompleted, levelsCompleted);
		AchCommon_Script.ReportScore(LeaderboardNames.starscollected, GameControler_Script.GetTotalStarsCollected());
	}
}
