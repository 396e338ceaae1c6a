/*
 * Checks the objects in level 1-1, and the hidden picture in 1-11: the crate on spikes, the
 * balloon stand, riding balloons, pressure plates and their gates, the hidden picture and the
 * teddy. Objects and characters are mostly moved into place with PutAt, and frames are then run so
 * the engine delivers trigger and collision messages.
 */
using UnityEngine;
using Xunit;

public class LevelObjectTests : GameTest
{
	[Fact]
	public void CrateSinksOnSpikesAndComesBackAtTheOlderSpotOfItsPart()
	{
		StartMenu();
		StartLevel(1, 1);
		Transform crate = Find("Crate").transform;
		// The crate starts resting at y -4.45.
		Assert.Equal(-4.45f, crate.position.y, 3);
		// The crate is moved to x 14.5 and then to x 18, with a frame each, before Part2 is raised
		// by 1 and the crate meets the spikes.
		crate.position = new Vector3(14.5f, crate.position.y, 0);
		Engine.Frame();
		crate.position = new Vector3(18, crate.position.y, 0);
		Engine.Frame();
		Find("Part2").transform.position += new Vector3(0, 1, 0);
		PutAt("Crate", "Spikes", Find("Spikes").transform.position.y);
		// The crate on the spikes counts as a death and unlocks achievement 17. While dead, C does
		// not switch characters.
		Assert.True(Input_Script.someoneIsDead && Ach_Script.achUnlocked[17]);
		Key(KeyCode.C);
		Assert.Equal(Find("Boy").transform, InGame_Script.currentCharacter);
		Engine.RunFor(0.4f);
		// After 0.4 seconds of sinking, pausing holds the crate at scale 0.01.
		InGame_Script.gamePaused = true;
		Engine.RunFor(2f);
		Assert.Equal(0.01f, crate.localScale.x);
		InGame_Script.gamePaused = false;
		Engine.RunFor(1.5f);
		// The crate returns at the earlier x 14.5, lifted with Part2: -4.45 + 1 = -3.45. It is
		// back at full scale and the death is cleared.
		Assert.Equal(new Vector3(14.5f, -3.45f, 0), crate.position);
		Assert.Equal(1f, crate.localScale.x);
		Assert.False(Input_Script.someoneIsDead);
	}

	[Fact]
	public void StandSpawnsBalloonsInTurnWhenNoneIsNear()
	{
		StartLevel(1, 1);
		// A character at the stand spawns a red balloon at (-14, -1.3) under Objects_Group.
		PutAt("Boy", "Balloon_Stand");
		GameObject first = Find("Balloon(Clone)");
		Assert.Equal(new Vector3(-14, -1.3f, 0), first.transform.position);
		Assert.Equal("Objects_Group", first.transform.parent.name);
		Assert.Equal("red", first.transform.Find("visual_group/visual").renderer.material.mainTexture.name);
		// Another character at the stand spawns nothing while the first balloon is near. Once that
		// balloon is 20 units away, a blue one appears.
		PutAt("Girl", "Balloon_Stand");
		Engine.Frames(5);
		Assert.Single(GameObject.FindGameObjectsWithTag("balloons"));
		first.transform.position += new Vector3(0, 20, 0);
		Engine.Frames(2);
		GameObject[] balloons = GameObject.FindGameObjectsWithTag("balloons");
		Assert.Equal(2, balloons.Length);
		Assert.Equal("blue", balloons[1].transform.Find("visual_group/visual").renderer.material.mainTexture.name);
	}

	[Fact]
	public void RidersLiftAndSteerAndAnEmptyBalloonPops()
	{
		StartLevel(1, 1);
		PutAt("Boy", "Balloon_Stand");
		// A green balloon with no rider pops within 5.2 seconds and leaves particles whose green
		// channel is 0.87.
		Find("Balloon(Clone)").GetComponent<Balloon_Script>().textureNumber = (int)Balloon_Stand_Script.balloonTextue.GREEN;
		Engine.RunFor(5.2f);
		Assert.Null(Find("Balloon(Clone)"));
		Assert.Equal(0.87f, Find("BalloonParticles(Clone)/balloonParticles").renderer.material.GetColor("_Color").g, 2);

		// Moving away and coming back spawns a new balloon.
		PutAt("Boy", "Girl");
		PutAt("Boy", "Balloon_Stand");
		Rigidbody balloon = Find("Balloon(Clone)").rigidbody;
		Engine.Frame();
		// An empty balloon is pushed up by 4. With the boy riding and right input held, the force
		// is (6, 3).
		Assert.Equal(new Vector3(0, 4, 0), balloon.lastForce);
		PutAt("Balloon(Clone)", "Boy", -4.2f);
		Input.SetHorizontal(1f);
		Engine.Frame();
		Assert.Equal(new Vector3(6, 3, 0), balloon.lastForce);
		// With the girl also aboard, the vertical force is -2, and the balloon survives 6 seconds.
		PutAt("Girl", "Balloon(Clone)");
		Engine.Frame();
		Assert.Equal(-2f, balloon.lastForce.y);
		Input.SetHorizontal(0f);
		Engine.RunFor(6f);
		Assert.NotNull(Find("Balloon(Clone)"));
	}

	[Fact]
	public void PlatesOpenGatesWhileHeldAndTwoPeopleUnlockAnAchievement()
	{
		StartMenu();
		StartLevel(1, 1);
		// A copy of the plate group is placed at x -12 beside the original.
		Object.Instantiate(Find("Plate_Group"), new Vector3(-12, -4.5f, 0), Quaternion.identity);
		Engine.Frame();
		AudioSource push = Find("Sound_Manager/pressurePlate").GetComponent<AudioSource>();
		float crateY = Find("Crate").transform.position.y;
		// The crate on the plate opens the gate by disabling its collider and plays the push sound
		// once.
		PutAt("Crate", "Plate_Group/Plate/Button_Trigger", crateY);
		Assert.False(Find("Plate_Group/Gate_Main_Group/gate_collider").collider.enabled);
		Assert.Equal(1, push.timesPlayed);
		Engine.RunFor(0.6f);
		// After 0.6 seconds the button is pressed to scale 0.3 and the gate has faded.
		Assert.Equal(0.3f, Find("Plate_Group/Plate/Button_Group").transform.localScale.y, 2);
		Assert.True(Find("Plate_Group/Gate_Main_Group/Gate_Scale_Group/Main_Gate").renderer.material.GetColor("_Color").r < 0.05f);
		// Taking the crate off closes the gate and plays the reverse sound.
		PutAt("Crate", "Star_2", crateY);
		Assert.True(Find("Plate_Group/Gate_Main_Group/gate_collider").collider.enabled);
		Assert.Equal(1, Find("Sound_Manager/pressurePlateReverse").GetComponent<AudioSource>().timesPlayed);
		PutAt("Crate", "Plate_Group/Plate/Button_Trigger", crateY);
		// The crate and the girl on the two plates do not unlock achievement 21; the boy and the
		// girl do.
		PutAt("Girl", "Plate_Group(Clone)/Plate/Button_Trigger");
		Assert.False(Ach_Script.achUnlocked[21]);
		PutAt("Crate", "Star_2", crateY);
		PutAt("Boy", "Plate_Group/Plate/Button_Trigger");
		Assert.True(Ach_Script.achUnlocked[21]);
		// While the camera is at state 30, the girl leaving the copied plate does not close its
		// gate.
		Camera_Script.cameraState = 30;
		PutAt("Girl", "Teddy");
		Assert.False(Find("Plate_Group(Clone)/Gate_Main_Group/gate_collider").collider.enabled);
	}

	[Fact]
	public void HiddenPictureIsCollectedByATapOrWasAlready()
	{
		StartMenu();
		// The first ten pictures are collected, so 1-1 has no hidden picture and the full icon is
		// shown.
		for (int i = 0; i < 10; i++) GameControler_Script.levelsZone1[i].imageCollected = true;
		StartLevel(1, 1);
		Assert.Null(Find("Hidden_Picture"));
		Assert.True(Find("HUD_ImageFull").renderer.enabled);
		StartLevel(1, 11);
		Assert.False(Find("HUD_ImageFull").renderer.enabled);
		// Tapping the picture in 1-11 collects it and saves ",1" at the end of its entry. It shows
		// 11/11, unlocks achievement 2 and reports a score of 11.
		Tap("Hidden_Picture", "Camera");
		Assert.True(GameControler_Script.levelsZone1[10].imageCollected);
		PlayerPrefs.Reload();
		Assert.EndsWith(",1", PlayerPrefs.GetString("levelsZone1_10", ""));
		Assert.Equal("11/11 collected", Get<UILabel>("ImageCollection_Group/scaleGroup/text").text);
		Assert.True(Ach_Script.achUnlocked[2]);
		Assert.Contains("imagescollected=11", Social.scores);
		// After 6 seconds the picture is gone and the full icon is shown.
		Engine.RunFor(6f);
		Assert.Null(Find("Hidden_Picture"));
		Assert.True(Find("HUD_ImageFull").renderer.enabled);
	}

	[Fact]
	public void TeddyRewardsStayingUntilTheLongIdle()
	{
		StartMenu();
		StartLevel(1, 1);
		// Touching the teddy and then walking away gives nothing. Staying at it for 6 seconds
		// unlocks achievement 30 and removes the teddy.
		PutAt("Boy", "Teddy");
		PutAt("Boy", "Balloon_Stand");
		Engine.RunFor(6f);
		Assert.False(Ach_Script.achUnlocked[30]);
		PutAt("Boy", "Teddy");
		Engine.RunFor(6f);
		Assert.True(Ach_Script.achUnlocked[30]);
		Assert.Null(Find("Teddy"));
	}
}
