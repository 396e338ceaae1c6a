/*
 * Checks the menu's jigsaw screen, a sliding puzzle on a 12-cell board that is 4 cells wide, where
 * 0 marks the empty cell and 1 to 11 are the pieces. Each check first opens the screen through
 * OpenJigsaw. It reads the board through reflection on the private sequenceArray, and moves pieces
 * with Drag, Tap and Key, running engine frames in between. The checks cover placeholders for
 * uncollected pictures, the kept shuffle order, moving by drag and by arrow keys, solving, the
 * wallpaper download and its size, and the private RandomMove and CheckIfJigsawComplete methods.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using UnityEngine;
using Xunit;

public class JigsawTests : GameTest
{
	/// <summary>
	/// The open screen's component, set by OpenJigsaw, which every check calls first.
	/// </summary>
	Jigsaw_Script jigsaw;

	/// <summary>
	/// Marks the first `pictures` levels of the zone as having their image collected before the
	/// screen is shown. Zone 3 uses levelsZone3 and every other zone uses levelsZone1. The two
	/// frames after changeScreen let the screen build itself before its component is looked up.
	/// </summary>
	void OpenJigsaw(int zone, int pictures)
	{
		StartMenu();
		Level[] levels = zone == 3 ? GameControler_Script.levelsZone3 : GameControler_Script.levelsZone1;
		for (int i = 0; i < pictures; i++) levels[i].imageCollected = true;
		Jigsaw_Script.zoneNumber = zone;
		Get<MenuSelect_Script>("MenuGroup").changeScreen(Screens.JigsawScreen);
		Engine.Frames(2);
		jigsaw = Get<Jigsaw_Script>("MenuGroup/JigsawScreen");
	}

	/// <summary>
	/// A copy of the saved zone 1 order, so the expected order stays fixed even if the static
	/// array's contents change later.
	/// </summary>
	static int[] Sequence() { return (int[])GameControler_Script.jigsawSequenceZone1.Clone(); }
	/// <summary>
	/// Returns the screen's own array, not a copy, so a caller that needs the board as it was
	/// before a move must clone it first.
	/// </summary>
	static int[] Board(Jigsaw_Script j) { return (int[])typeof(Jigsaw_Script).GetField("sequenceArray", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(j); }

	/// <summary>Drags the piece in slot from toward the empty slot to by the given share of a piece.</summary>
	static void Drag(int[] board, int from, int to, float share)
	{
		// Presses on the piece that sits in slot `from`; board[from] is that piece's number, which
		// names its group g<number>.
		Vector3 p = Find("Main Camera").camera.WorldToScreenPoint(Find("JigsawGroup/g" + board[from] + "/piece").transform.position);
		Input.MouseDown(p);
		Engine.Frame();
		// One piece is taken as 5 world units scaled by Screen.height / 20 pixels. For example, a
		// 640-pixel-high screen and share 0.9 give 0.9 * 5 * 640 / 20 = 144 pixels.
		float px = share * 5f * Screen.height / 20f;
		// A target one to the right moves right and one to the left moves left. A smaller index,
		// the row above, moves up (+y), and anything else moves down.
		p += to == from + 1 ? new Vector3(px, 0, 0) : to == from - 1 ? new Vector3(-px, 0, 0) : to < from ? new Vector3(0, px, 0) : new Vector3(0, -px, 0);
		// The pointer is moved for one frame while held, so the screen sees a drag before the
		// release.
		Input.mousePosition = p;
		Engine.Frame();
		Input.MouseUp(p);
		// Thirty frames let the piece finish sliding into place or back.
		Engine.Frames(30);
	}

	[Fact]
	public void MissingPiecesShowPlaceholdersAndTakeNoInput()
	{
		// Ten of the eleven pictures are collected, so piece 11 (allPieces[10]) has no picture.
		OpenJigsaw(1, 10);
		Assert.Equal("zone1", Find("JigsawGroup/g1/piece").renderer.material.mainTexture.name);
		Piece last = jigsaw.allPieces[10];
		// The placeholder alternates like a checkerboard by the parity of the piece's block
		// coordinates.
		string placeholder = (last.blockX + last.blockY) % 2 == 0 ? "missingA" : "missingB";
		Assert.Equal(placeholder, last.myTransform.renderer.material.mainTexture.name);
		// With a picture missing, the shuffle button stays parked at y 1000 and the collect-all
		// text is shown at y 0.
		Assert.Equal(1000f, Find("JigsawScreen/JigsawShuffle").transform.localPosition.y);
		Assert.Equal(0f, Find("JigsawScreen/CollectAllText").transform.localPosition.y);
		int[] before = Board(jigsaw);
		// Takes the neighbour left of the empty cell, or the right one when the empty cell is in
		// the first column. For example, empty at 4 gives from = 5.
		int empty = Array.IndexOf(before, 0), from = empty % 4 > 0 ? empty - 1 : empty + 1;
		Drag(before, from, empty, 0.9f);
		// Even a drag of 0.9 of a piece leaves the board as it was.
		Assert.Equal(before, Board(jigsaw));
	}

	[Fact]
	public void ShuffledOrderIsKeptAndPiecesMoveByDragAndKeys()
	{
		OpenJigsaw(1, 11);
		// With every picture collected, opening the screen shuffles the board and saves the order.
		Assert.True(GameControler_Script.jigsawRandomizedZone1);
		int[] first = Sequence();
		// The shuffled order holds each of 0 to 11 exactly once.
		Assert.Equal(Enumerable.Range(0, 12), first.OrderBy(x => x));
		// Leaving and reopening the screen shows the saved order instead of shuffling again.
		Tap("JigsawBack/JigsawBackButton");
		Get<MenuSelect_Script>("MenuGroup").changeScreen(Screens.JigsawScreen);
		Engine.Frames(2);
		Assert.Equal(first, Board(jigsaw));

		int empty = Array.IndexOf(first, 0), from = empty % 4 > 0 ? empty - 1 : empty + 1;
		// A drag of 0.3 of a piece is too short, so the piece snaps back.
		Drag(first, from, empty, 0.3f);
		Assert.Equal(first, Board(jigsaw));
		// allPieces is indexed by piece number minus one; this records where the piece's slot was
		// before a successful move.
		Vector3 slot = jigsaw.allPieces[first[from] - 1].myTransform.parent.localPosition;
		// A drag of 0.8 of a piece is long enough, so the piece lands in the empty cell and its
		// slot moves.
		Drag(first, from, empty, 0.8f);
		Assert.Equal(first[from], Board(jigsaw)[empty]);
		Assert.NotEqual(slot, jigsaw.allPieces[first[from] - 1].myTransform.parent.localPosition);

		// The key highlighter starts on the back button.
		Assert.Equal(Find("JigsawBack/highlighter_transform").transform.position, MenuSelect_Script.highlighterTransform.position);
		float bob = MenuSelect_Script.highlighterTransform.Find("visual").localPosition.y;
		int[] board = (int[])Board(jigsaw).Clone();
		empty = Array.IndexOf(board, 0);
		// RightArrow moves the highlighter to the puzzle group, and the extra frame lets its
		// visual bob.
		Key(KeyCode.RightArrow);
		Engine.Frame();
		Assert.Equal(Find("JigsawGroup/highlighter_transform").transform.position, MenuSelect_Script.highlighterTransform.position);
		Assert.NotEqual(bob, MenuSelect_Script.highlighterTransform.Find("visual").localPosition.y);
		// LeftArrow slides the piece right of the empty cell into it. When the empty cell is in
		// the last column, RightArrow slides the left neighbour instead. For example, empty at 7
		// expects board[6] to end up at 7.
		Key(empty % 4 < 3 ? KeyCode.LeftArrow : KeyCode.RightArrow);
		Engine.Frames(2);
		Assert.Equal(board[empty % 4 < 3 ? empty + 1 : empty - 1], Board(jigsaw)[empty]);
	}

	[Fact]
	public void SolvingThenHelpShuffleAndBack()
	{
		// The statics and the save both hold a board one move from solved: the empty cell at index
		// 10 and piece 11 at index 11.
		GameControler_Script.jigsawRandomizedZone1 = true;
		GameControler_Script.jigsawSequenceZone1 = new[] { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 0, 11 };
		PlayerPrefs.SetInt("jigsawRandomizedZone1", 1);
		PlayerPrefs.SetString("jigsawSequenceZone1", "1,2,3,4,5,6,7,8,9,10,0,11");
		OpenJigsaw(1, 11);
		// The save button stays parked off screen until the puzzle is solved.
		Assert.Equal(1000f, Find("JigsawScreen/JigsawSave").transform.localPosition.y);
		// Dragging the piece in slot 11 left into slot 10 solves the puzzle.
		Drag(Board(jigsaw), 11, 10, 0.9f);
		// Solving sets the solved flag and unlocks achievement 3, which is reported to Social.
		Assert.True(GameControler_Script.jigsawSolvedZone1 && Ach_Script.achUnlocked[3]);
		Assert.Contains("achievement_3", Social.achievements);
		// The full picture is shown opaque, and the save button moves on screen to y 6.
		Assert.Equal(1f, Find("JigsawGroup/main").renderer.material.GetColor("_Color").a);
		Assert.Equal(6f, Find("JigsawScreen/JigsawSave").transform.localPosition.y);
		// Reloading from the file shows that the solved flag was written to disk.
		PlayerPrefs.Reload();
		Assert.Equal(1, PlayerPrefs.GetInt("jigsawSolvedZone1", 0));

		// Help shows at y 0; Escape hides it and stays on the jigsaw screen.
		Tap("JigsawHelp/JigsawHelpButton");
		Assert.Equal(0f, Find("JigsawScreen/helpFG").transform.localPosition.y);
		Key(KeyCode.Escape);
		Assert.Equal(1000f, Find("JigsawScreen/helpFG").transform.localPosition.y);
		Assert.Equal(Screens.JigsawScreen, MenuSelect_Script.screenToLoad);
		// Shuffle hides the full picture and reorders the board away from solved.
		Tap("JigsawShuffle/ShuffleButton");
		Assert.False(Find("JigsawGroup/main").renderer.enabled);
		int[] shuffled = Board(jigsaw);
		Assert.NotEqual(new[] { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 0 }, shuffled);
		// Back stores the shuffled board in the static and returns to level select.
		Tap("JigsawBack/JigsawBackButton");
		Assert.Equal(shuffled, GameControler_Script.jigsawSequenceZone1);
		Assert.Equal(Screens.levelSelectScreen, MenuSelect_Script.screenToLoad);
	}

	[Fact]
	public void WallpaperIsDownloadedToTheGalleryOrFailsOrIsCancelled()
	{
		// A temporary folder is served by FileServer, and the gallery folder lies inside it.
		string served = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;
		AndroidDialogAndToastBinding.galleryFolder = Path.Combine(served, "gallery");
		// Zone 3 is set up as already solved, so its save button is available.
		GameControler_Script.jigsawSolvedZone3 = GameControler_Script.jigsawRandomizedZone3 = true;
		GameControler_Script.jigsawSequenceZone3 = new[] { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 0 };
		using (FileServer server = new FileServer(served))
		{
			// HTTP_PROXY points the game's requests at the local server; the finally clears it
			// again.
			Environment.SetEnvironmentVariable("HTTP_PROXY", server.Url);
			try
			{
				OpenJigsaw(3, 11);
				Tap("JigsawSave/SaveButton");
				string url = Debug.logs.Last(l => l.StartsWith("http://"));
				Assert.EndsWith("wallpaper_640x960_4", url);
				// On the first try the file is not served yet. This waits up to 400 frames, with 5
				// ms sleeps, while the busy label still ends in "..." and then expects
				// menuStrings[55].
				for (int i = 0; i < 400 && Get<UILabel>("Busy_Group/text").text.EndsWith("..."); i++) { Thread.Sleep(5); Engine.Frame(); }
				Assert.Equal(Localization_Script.instance.menuStrings[55], Get<UILabel>("Busy_Group/text").text);
				// The busy group leaves the screen after about 3 seconds.
				Engine.RunFor(3.1f);
				Assert.Equal(1000f, Find("JigsawScreen/Busy_Group").transform.localPosition.y);

				// Serves a few bytes at the URL's path, then saves again and waits while the busy
				// group is at y 0.
				string file = Path.Combine(served, new Uri(url).AbsolutePath.TrimStart('/'));
				Directory.CreateDirectory(Path.GetDirectoryName(file));
				File.WriteAllBytes(file, new byte[] { 137, 80, 78, 71, 1, 2, 3 });
				Tap("JigsawSave/SaveButton");
				for (int i = 0; i < 400 && Find("JigsawScreen/Busy_Group").transform.localPosition.y == 0f; i++) { Thread.Sleep(5); Engine.Frame(); }
				// Exactly one file ending in _4.png reaches the gallery, holding the served bytes.
				string[] saved = Directory.GetFiles(AndroidDialogAndToastBinding.galleryFolder, "*_4.png", SearchOption.AllDirectories);
				Assert.Equal(File.ReadAllBytes(file), File.ReadAllBytes(Assert.Single(saved)));

				// On the third try, Escape during the save cancels it, so nothing is written and
				// the busy group leaves.
				File.Delete(saved[0]);
				Tap("JigsawSave/SaveButton");
				Key(KeyCode.Escape);
				Engine.RunFor(3f);
				Assert.Empty(Directory.GetFiles(AndroidDialogAndToastBinding.galleryFolder, "*.png", SearchOption.AllDirectories));
				Assert.Equal(1000f, Find("JigsawScreen/Busy_Group").transform.localPosition.y);
			}
			finally { Environment.SetEnvironmentVariable("HTTP_PROXY", null); }
		}
	}

	[Fact]
	public void WallpaperSizeFollowsTheScreenAndZonesThreeAndFourSwap()
	{
		// With no pictures collected, only the private URL builder is exercised.
		OpenJigsaw(1, 0);
		MethodInfo getURL = typeof(Jigsaw_Script).GetMethod("GetURL", BindingFlags.Instance | BindingFlags.NonPublic);
		// Each case is width, height, zone and expected wallpaper number. Zones 3 and 4 swap their
		// numbers, while zones 1 and 2 keep theirs.
		foreach (int[] c in new[] { new[] { 2048, 1536, 1, 1 }, new[] { 960, 640, 3, 4 }, new[] { 1024, 768, 4, 3 }, new[] { 1136, 640, 2, 2 } })
		{
			Screen.width = c[0];
			Screen.height = c[1];
			MenuSelect_Script.aspectRatio = c[0] * 1f / c[1];
			Jigsaw_Script.zoneNumber = c[2];
			// The expected size is the portrait form of the screen. For example, 960x640 gives
			// 640x960, and any width over 1280 gives 1536x2048.
			string res = c[0] > 1280 ? "1536x2048" : c[0] == 960 ? "640x960" : c[0] == 1024 ? "768x1024" : "640x1136";
			Assert.EndsWith("wallpaper_" + res + "_" + c[3], (string)getURL.Invoke(jigsaw, null));
		}
	}

	[Fact]
	public void RandomMovesOnlySlideANeighbourAndOnlyTheSolvedOrderCompletes()
	{
		OpenJigsaw(1, 11);
		MethodInfo randomMove = typeof(Jigsaw_Script).GetMethod("RandomMove", BindingFlags.Instance | BindingFlags.NonPublic);
		// Each of 200 RandomMove calls is compared with a clone of the board taken before it.
		for (int n = 0; n < 200; n++)
		{
			int[] before = (int[])Board(jigsaw).Clone();
			randomMove.Invoke(jigsaw, null);
			int[] after = Board(jigsaw);
			int[] changed = Enumerable.Range(0, 12).Where(i => before[i] != after[i]).ToArray();
			// Exactly two cells change, and one of them held the empty cell.
			Assert.Equal(2, changed.Length);
			int a = changed[0], b = changed[1];
			Assert.True(before[a] == 0 || before[b] == 0);
			// The indexes come out ascending, so b > a. The two cells lie 4 apart in the same
			// column, or 1 apart in the same row; b % 4 != 0 rules out a wrap such as 3 and 4.
			Assert.True(b - a == 4 || (b - a == 1 && b % 4 != 0));
		}
		// After all the moves, the board still holds each of 0 to 11 once.
		Assert.Equal(Enumerable.Range(0, 12), Board(jigsaw).OrderBy(x => x));
		MethodInfo complete = typeof(Jigsaw_Script).GetMethod("CheckIfJigsawComplete", BindingFlags.Instance | BindingFlags.NonPublic);
		// Candidate orders are written straight into the live board, because Board returns the
		// screen's own array.
		int[] board = Board(jigsaw);
		int[][] orders = { new[] { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 0 }, new[] { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 0, 11 }, new[] { 2, 1, 3, 4, 5, 6, 7, 8, 9, 10, 11, 0 } };
		for (int i = 0; i < orders.Length; i++)
		{
			orders[i].CopyTo(board, 0);
			// Only orders[0], with 1 to 11 in order and the empty cell last, counts as complete.
			// The empty cell at 10, or pieces 1 and 2 swapped, does not.
			Assert.Equal(i == 0, (bool)complete.Invoke(jigsaw, null));
		}
	}
}
