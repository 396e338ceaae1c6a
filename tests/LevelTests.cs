/*
 * Checks core level play: the pause at the start until the help slides are tapped, the HUD
 * buttons, pause and resume, retry, switching characters, walking and jumping, zooming out and
 * sliding rooms, stars, and finishing a level at the gate.
 */
using UnityEngine;
using Xunit;

public class LevelTests : GameTest
{
	/// <summary>
	/// The path prefix shared by the HUD buttons and groups.
	/// </summary>
	const string Hud = "HUD_Main_Group/HUD_Group/";

	/// <summary>
	/// Looked up again on each use, because scenes are reloaded between steps.
	/// </summary>
	static CharacterMovement_Script Boy { get { return Get<CharacterMovement_Script>("Boy"); } }
	static Animation BoyAnim { get { return Find("Boy/boy_anim").animation; } }

	[Fact]
	public void LevelStartsPausedUntilTheHelpSlidesAreTapped()
	{
		StartMenu();
		// The width is set before loading, so the HUD's left group is placed at x -22.
		Screen.width = 1136;
		Engine.LoadScene("Level_2_5");
		Engine.Frames(2);
		Assert.Equal(2, InGame_Script.currentZoneNumber);
		Assert.Equal(5, InGame_Script.currentLevelNumber);
		Assert.True(InGame_Script.gamePaused);
		Assert.Equal(1.7f, Find(Hud + "LeftSide_HUD_Group/HUD_Stars_Group/HUD_Star_3").transform.localScale.x);
		Assert.Equal("starOff", Find(Hud + "LeftSide_HUD_Group/HUD_Stars_Group/HUD_Star_1").renderer.material.name);
		Assert.Equal(-22f, Find(Hud + "LeftSide_HUD_Group").transform.localPosition.x, 0);
		// Loading the level already sets its started flag.
		Assert.True(GameControler_Script.levelsZone2[4].levelStartedFlag);
		// The first tap leaves the level paused and the second unpauses it, starting a fade that
		// is gone after 2 seconds.
		Input.MouseUp(Vector3.zero);
		Engine.Frame();
		Assert.True(InGame_Script.gamePaused);
		Input.MouseUp(Vector3.zero);
		Engine.Frame();
		Assert.False(InGame_Script.gamePaused);
		Assert.NotNull(Find("LevelStart_Fade"));
		Engine.RunFor(2f);
		Assert.Null(Find("LevelStart_Fade"));
		// Music track 1 plays once, and reloading the same level neither replays it nor logs the
		// started event again.
		Assert.Equal(1, Get<Music_Manager_Script>("Music_Manager").musicList[1].timesPlayed);
		Engine.LoadScene("Level_2_5");
		Engine.Frames(2);
		Assert.Single(AnalyticsManager.events.FindAll(e => e == "Level 10 Started"));
		Assert.Equal(1, Get<Music_Manager_Script>("Music_Manager").musicList[1].timesPlayed);
	}

	[Fact]
	public void HudButtonsPauseAndRetry()
	{
		StartMenu();
		StartLevel(1, 2);
		// A held jump button reads as down only in its first frame.
		Input.SetTouches(Find("HUD_Camera").camera.WorldToScreenPoint(Find(Hud + "RightSide_HUD_Group/Jump_Group/Jump_Button").transform.position));
		Engine.Frame();
		Assert.True(Input_Script.jumpButtonDown);
		Engine.Frame();
		Assert.False(Input_Script.jumpButtonDown);
		Input.SetTouches();
		Engine.Frame();
		// While stopInputs is set, the switch button is ignored.
		Input_Script.stopInputs = true;
		Touch(Hud + "RightSide_HUD_Group/CharSwitch_Group/CharSwitch_Button");
		Assert.Equal(Find("Boy").transform, InGame_Script.currentCharacter);
		Input_Script.stopInputs = false;

		Rigidbody crate = Find("Crate").rigidbody;
		crate.velocity = new Vector3(1, 0, 0);
		// Pausing makes the moving crate kinematic and stops the boy's animation.
		Key(KeyCode.P);
		Assert.True(InGame_Script.gamePaused && crate.isKinematic);
		Assert.Equal(0f, BoyAnim[BoyAnim.current].speed);
		Engine.RunFor(0.5f);
		Assert.Equal(Vector3.zero, Find("PauseScreen").transform.localPosition - new Vector3(0, 0, 20));
		// Jump is ignored while paused.
		Touch(Hud + "RightSide_HUD_Group/Jump_Group/Jump_Button");
		Assert.False(Input_Script.jumpButtonDown);
		// Escape resumes and restores the crate's velocity of 1; a second Escape pauses again.
		Key(KeyCode.Escape);
		Engine.RunFor(0.5f);
		Assert.False(InGame_Script.gamePaused || crate.isKinematic);
		Assert.Equal(1f, crate.velocity.x);
		Key(KeyCode.Escape);
		Assert.True(InGame_Script.gamePaused);
		Engine.RunFor(0.5f);
		Key(KeyCode.Escape);
		Engine.RunFor(0.5f);
		Touch(Hud + "Pause_Group/Pause_Button");
		Assert.True(InGame_Script.gamePaused);
		Engine.RunFor(0.5f);
		Key(KeyCode.Escape);
		Engine.RunFor(0.5f);

		// Refresh reloads the same level with a new InGame_Script instance.
		InGame_Script before = InGame_Script.instance;
		Touch(Hud + "RightSide_HUD_Group/Refresh_Group/Refresh_Button");
		Engine.Frames(3);
		Assert.Equal("Level_1_2", Application.loadedLevelName);
		Assert.NotSame(before, InGame_Script.instance);
	}

	[Fact]
	public void CharactersSwitchByKeysOrHudButNotWhileDead()
	{
		StartLevel(1, 1);
		// C switches to the girl. It swaps which marker renderer and which collider are active and
		// sets the jump pitch to the girl's.
		Key(KeyCode.C);
		Assert.Equal(Find("Girl").transform, InGame_Script.currentCharacter);
		Assert.True(Find("Boy_Char").renderer.enabled && !Find("Girl_Char").renderer.enabled);
		Assert.True(Find("Girl_Collider").collider.isTrigger && !Find("Boy_Collider").collider.isTrigger);
		Assert.Equal(Get<Sound_Manager_Script>("Sound_Manager").girlJumpPitch, Find("Sound_Manager/jump").GetComponent<AudioSource>().pitch);
		Engine.RunFor(2f);
		// After 2 seconds the camera is centred on the girl.
		Assert.Equal(Find("Girl/centerPosition").transform.position.x, Find("Camera").transform.position.x, 1);
		Touch(Hud + "RightSide_HUD_Group/CharSwitch_Group/CharSwitch_Button");
		Assert.Equal(Find("Boy").transform, InGame_Script.currentCharacter);
		Key(KeyCode.LeftShift);
		// C, the HUD button and LeftShift make three switches, so the counter reads 3.
		Assert.Equal(2, Ach_Script.numCharacterSwitches - 1);
		// The girl dies on the spikes while she is current, so RightShift leaves her selected.
		PutAt("Girl", "Spikes", -6f);
		Key(KeyCode.RightShift);
		Assert.Equal(Find("Girl").transform, InGame_Script.currentCharacter);
		Assert.True(Input_Script.someoneIsDead);
		// The death clears after 1.2 seconds, and camera state 20 then blocks switching.
		Engine.RunFor(1.2f);
		Assert.False(Input_Script.someoneIsDead);
		Camera_Script.cameraState = 20;
		Key(KeyCode.C);
		Assert.Equal(Find("Girl").transform, InGame_Script.currentCharacter);
	}

	[Fact]
	public void CurrentCharacterWalksAndJumpsTheOtherStands()
	{
		StartLevel(1, 1);
		float boyX = Find("Boy").transform.position.x, girlX = Find("Girl").transform.position.x;
		// Half a second of right input carries the boy 2.3 to 2.8 units in the run animation;
		// releasing it returns him to idle.
		Input.SetHorizontal(1f);
		Engine.RunFor(0.5f);
		Assert.InRange(Find("Boy").transform.position.x, boyX + 2.3f, boyX + 2.8f);
		Assert.Equal("run", BoyAnim.current);
		Input.SetHorizontal(0f);
		Engine.Frames(2);
		Assert.Equal("idle1", BoyAnim.current);
		// Holding Left for half a second brings him back near his start, while the girl does not
		// move.
		Input.SetTouches(Find("HUD_Camera").camera.WorldToScreenPoint(Find(Hud + "LeftSide_HUD_Group/LeftRight_Group/Left_Group/Left_Button").transform.position));
		Engine.RunFor(0.5f);
		Input.SetTouches();
		Assert.InRange(Find("Boy").transform.position.x, boyX - 0.3f, boyX + 0.3f);
		Assert.Equal(girlX, Find("Girl").transform.position.x);
		// A jump lifts him off the ground, and both characters are back at y -4.5 after 1.5
		// seconds.
		Touch(Hud + "RightSide_HUD_Group/Jump_Group/Jump_Button");
		Assert.True(Find("Boy").transform.position.y > -4.4f);
		Engine.RunFor(1.5f);
		Assert.Equal(-4.5f, Find("Boy").transform.position.y, 3);
		Assert.Equal(-4.5f, Find("Girl").transform.position.y, 3);
	}

	[Fact]
	public void ZoomOutClampsObjectsIntoPartsAndZoomInWakesBalloons()
	{
		StartLevel(1, 1);
		PutAt("Boy", "Balloon_Stand");
		GameObject balloon = Find("Balloon(Clone)");
		// Zooming out sets camera state 30, counts one zoom-out, moves the crate to x 12 inside
		// Part2 and freezes the balloon.
		Touch(Hud + "LeftSide_HUD_Group/Zoom_Group/Zoom_Button");
		Engine.RunFor(1f);
		Assert.Equal(30, Camera_Script.cameraState);
		Assert.Equal(1, Ach_Script.numZoomOuts);
		Assert.Equal(12f, Find("Crate").transform.position.x, 2);
		Assert.Equal("Part2", Find("Crate").transform.parent.name);
		Assert.True(balloon.rigidbody.isKinematic);
		// Characters can still be switched while zoomed out.
		Key(KeyCode.C);
		Assert.Equal(Find("Girl").transform, InGame_Script.currentCharacter);
		// Zooming in sets state 10 and frees the balloon back to Objects_Group.
		Touch(Hud + "LeftSide_HUD_Group/Zoom_Group/Zoom_Button");
		Engine.RunFor(1f);
		Assert.Equal(10, Camera_Script.cameraState);
		Assert.False(balloon.rigidbody.isKinematic);
		Assert.Equal("Objects_Group", balloon.transform.parent.name);
	}

	[Fact]
	public void ZoomedOutATapSlidesARoomWithWhatItHoldsIntoTheEmptyCell()
	{
		StartLevel(1, 1);
		AudioSource start = Find("Sound_Manager/shuffleStart").GetComponent<AudioSource>(), end = Find("Sound_Manager/shuffleEnd").GetComponent<AudioSource>();
		Touch(Hud + "LeftSide_HUD_Group/Zoom_Group/Zoom_Button");
		Engine.RunFor(1f);
		// The girl is first put on the spikes, away from the parts.
		PutAt("Girl", "Spikes", -6f);
		// Tapping Part1 plays the start sound. Within half a second Part1 is at the origin, and
		// its star and the boy moved with it: star at x 3, boy at x -3.
		Tap("Part1", "Camera");
		Assert.Equal(1, start.timesPlayed);
		Assert.Equal(0, end.timesPlayed);
		Engine.RunFor(0.5f);
		Assert.Equal(Vector3.zero, Find("Part1").transform.position);
		Assert.Equal(1, end.timesPlayed);
		Assert.Equal(3f, Find("Star_1").transform.position.x, 3);
		Assert.Equal(-3f, Find("Boy").transform.position.x, 3);
		Engine.RunFor(1f);
		// One second later the girl is back at (0, -4.5).
		Assert.Equal(new Vector3(0, -4.5f, 0), Find("Girl").transform.position);
		// Tapping Part2 leaves it at x 20 and plays no new start sound.
		Tap("Part2", "Camera");
		Engine.RunFor(0.5f);
		Assert.Equal(20f, Find("Part2").transform.position.x);
		Assert.Equal(1, start.timesPlayed);
		Touch(Hud + "LeftSide_HUD_Group/Zoom_Group/Zoom_Button");
		Engine.RunFor(1f);
		// After zooming in, 3.5 seconds of walking right keep the boy on the ground between x 13.5
		// and 15.5.
		Input.SetHorizontal(1f);
		Engine.RunFor(3.5f);
		Assert.Equal(-4.5f, Find("Boy").transform.position.y, 3);
		Assert.InRange(Find("Boy").transform.position.x, 13.5f, 15.5f);
	}

	[Fact]
	public void StarsAreCollectedOnce()
	{
		StartLevel(1, 1);
		// With sound off, the plate still opens the gate, but without its sound.
		GameControler_Script.soundEnabled = false;
		PutAt("Boy", "Plate_Group/Plate/Button_Trigger");
		Assert.False(Find("gate_collider").collider.enabled);
		Assert.Equal(0, Find("Sound_Manager/pressurePlate").GetComponent<AudioSource>().timesPlayed);
		GameControler_Script.soundEnabled = true;
		// The extra frame on the star shows it is counted once: the HUD star turns on at scale 2,
		// the star is removed and the sound plays once.
		PutAt("Boy", "Star_1");
		Engine.Frame();
		Assert.Equal(1, InGame_Script.starsCollected);
		Assert.Equal("starOn", Find(Hud + "LeftSide_HUD_Group/HUD_Stars_Group/HUD_Star_1").renderer.material.name);
		Assert.Equal(2f, Find(Hud + "LeftSide_HUD_Group/HUD_Stars_Group/HUD_Star_1").transform.localScale.x);
		Assert.Null(Find("Star_1"));
		Assert.Equal(1, Find("Sound_Manager/starCollection").GetComponent<AudioSource>().timesPlayed);
	}

	[Fact]
	public void BothCharactersAtTheGateFinishTheLevel()
	{
		StartMenu();
		StartLevel(1, 1);
		// The star count is set to 2 so the result can be checked in the saved level and the
		// analytics event.
		InGame_Script.starsCollected = 2;
		PutAt("Boy", "Balloon_Stand");
		// The boy boards a balloon at y -4.2 and is carried to his mark.
		PutAt("Balloon(Clone)", "Boy", -4.2f);
		Assert.True(Boy.balloonRiding);
		PutAt("Balloon(Clone)", "centerPositionForBoy", -3.5f);
		PutAt("Girl", "centerPositionForGirl");
		Engine.Frame();
		// With both characters on their marks, the level succeeds, the boy leaves the balloon and
		// confetti appears.
		Assert.True(InGame_Script.levelSuccess);
		Assert.False(Boy.balloonRiding);
		Assert.NotNull(Find("SuccessConfetti(Clone)"));
		Assert.Contains("Level 1 Completed {Stars Collected=2, Time Completed=0}", AnalyticsManager.events);
		// Level 1 is cleared with 2 stars, and level 2 is unlocked.
		Assert.True(GameControler_Script.levelsZone1[0].clearedFlag && GameControler_Script.levelsZone1[1].unlockedFlag);
		Assert.Equal(2, GameControler_Script.levelsZone1[0].starsCollected);
		// Jump is ignored after success. Five seconds later the HUD is parked at y 1000 and the
		// success menu is past status 5.
		Touch(Hud + "RightSide_HUD_Group/Jump_Group/Jump_Button");
		Assert.False(Input_Script.jumpButtonDown);
		Engine.RunFor(5f);
		Assert.Equal(1000f, Find(Hud.TrimEnd('/')).transform.localPosition.y);
		Assert.True(SuccessMenu_Script.successStatus > 5);
	}
}
