/*
 * Keeps the player's progress, settings, store unlocks and jigsaw state in static fields that
 * other scripts read and write directly, with one kept GameController object to host the work.
 * Awake loads all of it from PlayerPrefs. Each Save* method writes only its own group of keys, so
 * a change survives a restart only after the matching save. Start reads a remote text file once.
 * The LoadLevel and LoadMenu coroutines show the loading screen and wait a frame before switching
 * scenes.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Lives on "GameController" and is kept across scene loads; a second copy destroys itself. Holds
/// the whole progress and the settings, saves them to PlayerPrefs through the Save* methods and
/// reads them back in Awake. It also loads the scenes and reads the online file at start.
/// </summary>
public class GameControler_Script : MonoBehaviour {

	public static GameControler_Script instance;

	public enum purchaseIndex {zone2, zone3, zoneHard1, unlockAll};

	//settings
	public static bool musicEnabled = true;
	public static bool soundEnabled = true;
	public static int qualitySetting = 3; //1 low, 2 medium, 3 high
	public static language currentLanugage = language.English;
	public static bool firsttimeGameOpened = true;
	public static bool isTablet;

	//build
	public static androidBuildType currentAndroidBuildType = androidBuildType.GooglePlayStore;
	public static string adColonyUnlockZoneID = "vz_unlock_level";

	//online file: html lines first (htmlPading of them), then data line 0 the category, data line 2 the rating url
	public static string onlineFileURL = "http://data.example/online_file.txt";
	/// <summary>
	/// Set only after a read that found a category line; it is cleared again each time a read
	/// starts.
	/// </summary>
	public static bool onlineFileRead;
	public static string webData = "";
	public static int htmlPading;
	public static string categoryNumber = "";

	//scenes: level scenes are named levelScenePrefix_zone_level
	public static string levelScenePrefix = "Level";
	public static string menuSceneName = "Menu";

	//progress
	public static int numberOfLevelsZone1 = 11;
	public static int numberOfLevelsZone2 = 11;
	public static int numberOfLevelsZone3 = 11;
	public static int numberOfLevelsZoneHard1 = 11;
	/// <summary>
	/// These read the counts above, which static initialisation in text order has already set to
	/// 11. If the counts were moved below, they would still be 0 here and NewZone would fail on
	/// levels[0].
	/// </summary>
	public static Level[] levelsZone1 = NewZone(numberOfLevelsZone1, true);
	public static Level[] levelsZone2 = NewZone(numberOfLevelsZone2, false);
	public static Level[] levelsZone3 = NewZone(numberOfLevelsZone3, false);
	public static Level[] levelsZoneHard1 = NewZone(numberOfLevelsZoneHard1, false);

	//store
	public static bool globalUnlock;
	public static bool zone2Unlock;
	public static bool zone3Unlock;
	public static bool hardZone1Unlock;

	//rate dialog
	public static int rateNumber;
	public static bool showRateDialog = true;

	//jigsaw
	public static bool jigsawSolvedZone1, jigsawSolvedZone2, jigsawSolvedZone3, jigsawSolvedHardZone1;
	public static bool jigsawRandomizedZone1, jigsawRandomizedZone2, jigsawRandomizedZone3, jigsawRandomizedHardZone1;
	public static int[] jigsawSequenceZone1 = new int[12];
	public static int[] jigsawSequenceZone2 = new int[12];
	public static int[] jigsawSequenceZone3 = new int[12];
	public static int[] jigsawSequenceHardZone1 = new int[12];

	public GameObject whiteAlphaFlash;
	public AudioSource tapSound;

	void Awake () {
		// A second GameController, for example one in a reloaded scene, switches off and destroys
		// itself before touching instance or loading data, so the first copy's progress in memory
		// stays the one in use.
		if(instance && instance != this){
			enabled = false;
			Destroy(gameObject);
			return;
		}
		instance = this;
		DontDestroyOnLoad(gameObject);
		LoadData();
		// Screen diagonal in inches, from pixels and dpi: 1280x800 at 213 dpi gives about 1509
		// pixels, or 7.1 inches, so a tablet. A device that reports dpi 0 is never taken as one.
		isTablet = Screen.dpi > 0 && Mathf.Sqrt(Screen.width*Screen.width + Screen.height*Screen.height)/Screen.dpi >= 6.5f;
		SetGraphics();
	}

	void Start () {
		if(instance == this){
			StartCoroutine(ReadOnlineFile());
		}
	}

	IEnumerator ReadOnlineFile(){
		onlineFileRead = false;
		WWW www = new WWW(onlineFileURL);
		yield return www;
		// On a network error the coroutine stops with onlineFileRead false and categoryNumber left
		// as it was.
		if(www.error != null){
			print("Online file not read : " + www.error);
			yield break;
		}
		webData = www.text;
		string[] lines = webData.Split(new char[]{'\n'});
		htmlPading = 0;
		// Skips leading lines that are blank or start with "<", counting them in htmlPading. For
		// the lines "<html>", "", "7" the count is 2 and the category becomes "7". If every line
		// is skipped, nothing is read.
		while(htmlPading < lines.Length && (lines[htmlPading].Trim() == "" || lines[htmlPading].Trim().StartsWith("<"))){
			htmlPading++;
		}
		if(htmlPading < lines.Length){
			categoryNumber = lines[htmlPading].Trim();
			onlineFileRead = true;
		}
	}

	static Level[] NewZone(int numberOfLevels, bool firstUnlocked){
		Level[] levels = new Level[numberOfLevels];
		for(int i = 0; i < numberOfLevels; i++){
			levels[i] = new Level();
		}
		// Expects at least one level, since levels[0] is set. Only the first level of a zone can
		// start unlocked; the rest are left as new Level() makes them.
		levels[0].unlockedFlag = firstUnlocked;
		return levels;
	}

	//************* saving and loading *************//
	static void SaveLevels(string key, Level[] levels){
		for(int i = 0; i < levels.Length; i++){
			Level l = levels[i];
			// One string per level, stored under the key plus the level index, with five fields in
			// this order: unlocked, cleared, star count, started, picture. For example,
			// "levelsZone2_0" may hold "1,1,3,1,0".
			PlayerPrefs.SetString(key + i, B(l.unlockedFlag) + "," + B(l.clearedFlag) + "," + l.starsCollected + "," + B(l.levelStartedFlag) + "," + B(l.imageCollected));
		}
	}

	static Level[] LoadLevels(string key, int numberOfLevels, bool firstUnlocked){
		Level[] levels = NewZone(numberOfLevels, firstUnlocked);
		for(int i = 0; i < numberOfLevels; i++){
			string[] v = PlayerPrefs.GetString(key + i, "").Split(',');
			// A value that does not split into five fields, such as a missing key, keeps the fresh
			// level from NewZone, so the first level of zone 1 is unlocked even on a first run.
			if(v.Length == 5){
				levels[i] = new Level(v[0] == "1", v[1] == "1", int.Parse(v[2]), v[3] == "1", v[4] == "1", false);
			}
		}
		return levels;
	}

	static string B(bool b){ return b ? "1" : "0"; }

	static void SaveSequence(string key, int[] sequence){
		PlayerPrefs.SetString(key, string.Join(",", System.Array.ConvertAll(sequence, x => x.ToString())));
	}

	static int[] LoadSequence(string key){
		string v = PlayerPrefs.GetString(key, "");
		// With nothing saved under the key the sequence is twelve zeros; otherwise it has as many
		// entries as were saved.
		return v == "" ? new int[12] : System.Array.ConvertAll(v.Split(','), int.Parse);
	}

	/// <summary>
	/// Awake calls this before SetGraphics, so the saved qualitySetting is the one applied.
	/// </summary>
	public void LoadData(){
		levelsZone1 = LoadLevels("levelsZone1_", numberOfLevelsZone1, true);
		levelsZone2 = LoadLevels("levelsZone2_", numberOfLevelsZone2, false);
		levelsZone3 = LoadLevels("levelsZone3_", numberOfLevelsZone3, false);
		levelsZoneHard1 = LoadLevels("levelsZoneHard1_", numberOfLevelsZoneHard1, false);

		// Missing keys give these defaults: music and sound on, quality 3, the language with value
		// 0, first run, rate dialog shown. Further down they give nothing bought and no jigsaw
		// solved.
		musicEnabled = PlayerPrefs.GetInt("musicEnabled", 1) == 1;
		soundEnabled = PlayerPrefs.GetInt("soundEnabled", 1) == 1;
		qualitySetting = PlayerPrefs.GetInt("qualitySetting", 3);
		currentLanugage = (language)PlayerPrefs.GetInt("currentLanugage", 0);
		firsttimeGameOpened = PlayerPrefs.GetInt("firsttimeGameOpened", 1) == 1;
		rateNumber = PlayerPrefs.GetInt("rateNumber", 0);
		showRateDialog = PlayerPrefs.GetInt("showRateDialog", 1) == 1;

		globalUnlock = PlayerPrefs.GetInt("globalUnlock", 0) == 1;
		zone2Unlock = PlayerPrefs.GetInt("zone2Unlock", 0) == 1;
		zone3Unlock = PlayerPrefs.GetInt("zone3Unlock", 0) == 1;
		hardZone1Unlock = PlayerPrefs.GetInt("hardZone1Unlock", 0) == 1;

		jigsawSolvedZone1 = PlayerPrefs.GetInt("jigsawSolvedZone1", 0) == 1;
		jigsawSolvedZone2 = PlayerPrefs.GetInt("jigsawSolvedZone2", 0) == 1;
		jigsawSolvedZone3 = PlayerPrefs.GetInt("jigsawSolvedZone3", 0) == 1;
		jigsawSolvedHardZone1 = PlayerPrefs.GetInt("jigsawSolvedHardZone1", 0) == 1;
		jigsawRandomizedZone1 = PlayerPrefs.GetInt("jigsawRandomizedZone1", 0) == 1;
		jigsawRandomizedZone2 = PlayerPrefs.GetInt("jigsawRandomizedZone2", 0) == 1;
		jigsawRandomizedZone3 = PlayerPrefs.GetInt("jigsawRandomizedZone3", 0) == 1;
		jigsawRandomizedHardZone1 = PlayerPrefs.GetInt("jigsawRandomizedHardZone1", 0) == 1;
		jigsawSequenceZone1 = LoadSequence("jigsawSequenceZone1");
		jigsawSequenceZone2 = LoadSequence("jigsawSequenceZone2");
		jigsawSequenceZone3 = LoadSequence("jigsawSequenceZone3");
		jigsawSequenceHardZone1 = LoadSequence("jigsawSequenceHardZone1");

		// Restores the achievement flags, so Ach_Script.UnlockAchievement does not report again an
		// achievement that is already saved.
		for(int i = 0; i < Ach_Script.achUnlocked.Length; i++){
			Ach_Script.achUnlocked[i] = PlayerPrefs.GetInt("ach" + i, 0) == 1;
		}
	}

	/// <summary>
	/// Progress and the choices made in the menus (the levels themselves through SaveStats).
	/// </summary>
	public void SaveData(){
		PlayerPrefs.SetInt("currentLanugage", (int)currentLanugage);
		PlayerPrefs.SetInt("firsttimeGameOpened", firsttimeGameOpened ? 1 : 0);
		SaveStats();
	}

	/// <summary>
	/// Sound, music, the rate dialog's counters and the collected pictures.
	/// </summary>
	public void SaveStats(){
		SaveLevels("levelsZone1_", levelsZone1);
		SaveLevels("levelsZone2_", levelsZone2);
		SaveLevels("levelsZone3_", levelsZone3);
		SaveLevels("levelsZoneHard1_", levelsZoneHard1);
		PlayerPrefs.SetInt("musicEnabled", musicEnabled ? 1 : 0);
		PlayerPrefs.SetInt("soundEnabled", soundEnabled ? 1 : 0);
		PlayerPrefs.SetInt("rateNumber", rateNumber);
		PlayerPrefs.SetInt("showRateDialog", showRateDialog ? 1 : 0);
		PlayerPrefs.Save();
	}

	public void SaveQualitySettings(){
		PlayerPrefs.SetInt("qualitySetting", qualitySetting);
		PlayerPrefs.Save();
	}

	public void SaveStore(){
		PlayerPrefs.SetInt("globalUnlock", globalUnlock ? 1 : 0);
		PlayerPrefs.SetInt("zone2Unlock", zone2Unlock ? 1 : 0);
		PlayerPrefs.SetInt("zone3Unlock", zone3Unlock ? 1 : 0);
		PlayerPrefs.SetInt("hardZone1Unlock", hardZone1Unlock ? 1 : 0);
		PlayerPrefs.Save();
	}

	public void SaveJigsaw(){
		PlayerPrefs.SetInt("jigsawSolvedZone1", jigsawSolvedZone1 ? 1 : 0);
		PlayerPrefs.SetInt("jigsawSolvedZone2", jigsawSolvedZone2 ? 1 : 0);
		PlayerPrefs.SetInt("jigsawSolvedZone3", jigsawSolvedZone3 ? 1 : 0);
		PlayerPrefs.SetInt("jigsawSolvedHardZone1", jigsawSolvedHardZone1 ? 1 : 0);
		PlayerPrefs.SetInt("jigsawRandomizedZone1", jigsawRandomizedZone1 ? 1 : 0);
		PlayerPrefs.SetInt("jigsawRandomizedZone2", jigsawRandomizedZone2 ? 1 : 0);
		PlayerPrefs.SetInt("jigsawRandomizedZone3", jigsawRandomizedZone3 ? 1 : 0);
		PlayerPrefs.SetInt("jigsawRandomizedHardZone1", jigsawRandomizedHardZone1 ? 1 : 0);
		SaveSequence("jigsawSequenceZone1", jigsawSequenceZone1);
		SaveSequence("jigsawSequenceZone2", jigsawSequenceZone2);
		SaveSequence("jigsawSequenceZone3", jigsawSequenceZone3);
		SaveSequence("jigsawSequenceHardZone1", jigsawSequenceHardZone1);
		PlayerPrefs.Save();
	}

	//************* store *************//
	public void PurchaseItem(purchaseIndex item){
		// unlockAll passes each of these checks, opening all three zones and their first levels,
		// and then also sets globalUnlock.
		if(item == purchaseIndex.zone2 || item == purchaseIndex.unlockAll){
			zone2Unlock = true;
			levelsZone2[0].unlockedFlag = true;
		}
		if(item == purchaseIndex.zone3 || item == purchaseIndex.unlockAll){
			zone3Unlock = true;
			levelsZone3[0].unlockedFlag = true;
		}
		if(item == purchaseIndex.zoneHard1 || item == purchaseIndex.unlockAll){
			hardZone1Unlock = true;
			levelsZoneHard1[0].unlockedFlag = true;
		}
		if(item == purchaseIndex.unlockAll){
			globalUnlock = true;
		}
		// SaveStore writes the unlock flags. SaveData writes the opened first levels through
		// SaveStats.
		SaveStore();
		SaveData();
	}

	/// <summary>
	/// The cast follows declaration order: 0 zone2, 1 zone3, 2 zoneHard1, 3 unlockAll. Any other
	/// value opens nothing but still saves.
	/// </summary>
	public void PurchaseItem(int index){
		PurchaseItem((purchaseIndex)index);
	}

	public static int GetTotalStarsCollected(){
		int total = 0;
		// Sums the stars over all four zones; Ach_Script reports this total to the stars
		// leaderboard.
		foreach(Level[] zone in new Level[][]{levelsZone1, levelsZone2, levelsZone3, levelsZoneHard1}){
			foreach(Level l in zone){
				total += l.starsCollected;
			}
		}
		return total;
	}

	public static void SetGraphics(){
		// qualitySetting is used as the quality level index; true also applies the costly changes
		// such as anti-aliasing.
		QualitySettings.SetQualityLevel(qualitySetting, true);
	}

	public void PlayTapSound(){
		// Plays nothing when sound is off or no source is assigned.
		if(soundEnabled && tapSound){
			tapSound.Play();
		}
	}

	//************* scenes *************//
	public IEnumerator LoadLevel(int zone, int level){
		// Builds names such as "Level_2_5" for zone 2, level 5. Like the other loaders, it does
		// nothing unless it is run with StartCoroutine.
		return LoadScene(levelScenePrefix + "_" + zone + "_" + level);
	}

	public IEnumerator LoadLevel(int sceneIndex){
		ShowLoadingScreen();
		yield return null;
		Application.LoadLevel(sceneIndex);
	}

	public IEnumerator LoadMenu(){
		return LoadScene(menuSceneName);
	}

	IEnumerator LoadScene(string sceneName){
		ShowLoadingScreen();
		// Waiting one frame lets the loading screen be drawn before the scene switch.
		yield return null;
		Application.LoadLevel(sceneName);
	}

	void ShowLoadingScreen(){
		GameObject loadingScreen = GameObject.Find("LoadingScreen");
		// With no LoadingScreen object in the scene, the load goes ahead without it.
		if(loadingScreen){
			loadingScreen.renderer.enabled = true;
		}
	}
}
