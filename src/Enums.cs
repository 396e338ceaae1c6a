/*
 * Shared enums for the game: quality steps, sound names, purchase item kinds, leaderboards,
 * tutorial lines, screens, languages, text keys, video ad zone kinds, tween settings and build
 * targets. None of them holds logic; other code uses them by name or by integer value. Where
 * members take default numbering, each value is its declaration position, so inserting or
 * reordering a member shifts the value of every member after it.
 */
using UnityEngine;

using System.Security.Cryptography;

/// <summary>
/// Five steps from VeryLow (0) to VeryGood (4), so a higher ordinal is always a better setting.
/// </summary>
public enum Quality {VeryLow, Low, Moderate, Good, VeryGood};

/// <summary>
/// Names of sound effects handed to the sound manager, as the zone unlocked popup does with
/// buttonClick.
/// </summary>
public enum soundsList
{
	footsteps,
	jump,
	jumpLand,
	starCollection,
	cratePush,
	pressurePlate,
	shuffleStart,
	starsEffect,
	buttonClick,
	levelCleared,
	shuffleEnd,
	pressurePlateReverse
}

/// <summary>
/// Numbering starts at 1, so a default value of 0 matches no member.
/// </summary>
public enum ItemType
{
	CONSUMABLE = 1,
	ENTITLED = 2,
	SUBSCRIPTION = 3
}

public enum LeaderboardNames
{
	levelscompleted, starscollected, imagescollected
}

public enum tutKeys
{
	BoyWhatHappened,
	BoyWhereIsAbi,
	GirlOverHere,
	GirlThatGate,
	GirlBenNeededForGate,
	BoyCantGotoGate,
	BoyYayBothInGate,
	MorganUsingControls,
	MorganCharSwitchButton,
	MorganCollectStar,
	MorganGotoGate,
	MorganCharSwitchButtonAgain,
	MorganShuffleButton,
	MorganSlideBox,
	MorganMatchCompleteSides,
	MorganTapHiddenImage,
	MorganGateLevelComplete,
	MorganNowGateLevelComplete
}

public enum Screens
{
	mainScreen,
	levelSelectScreen,
	CreditScreen,
	HelpScreen,
	ZoneSelectScreen,
	JigsawScreen,
}

//************* language translator enums *************//
public enum language
{
	English, French, German, Spanish, Chinese, Japanese, Korean, Arabic
}
/// <summary>
/// Keys for menu and HUD text; each member's value is its position, so a key added anywhere but the
/// end renumbers every key after it.
/// </summary>
public enum menuKeys
{
	LostTwins, Loading, MoreGames, Exit, Settings, Music, Sound, Quality, Low, Medium, High,
	HelpDoorTitle, HelpDoorText, HelpControlsTitle, HelpControlsTextStarsCollected, 
	HelpControlsTextShuffle, HelpControlsTextSwitchCharacter, HelpControlsTextJump, HelpControlsTextMoveCharacter,
	HelpShuffleTitle, HelpShuffleText, HelpCratesTitle, HelpCratesText, HelpGatesTitle, HelpGatesText, HelpBalloonsTitle, HelpBalloonsText,
	ShopConnecting, ShopConnectingFailed, ShopProcessingRequest, ShopPurchaseSuccessful, ShopPurchaseFailed, ShopRestoreSuccess, ShopRestoreFailed,
	ShopAllUnlockIcon, ShopAllUnlockTitle, ShopAllUnlockDesc, ShopAtticIcon, ShopAtticTitle, ShopAtticDesc, ShopMysteryTitle, ShopMysteryDesc,
	Room1, ShopRoom2Title, ShopRoom2Desc,
	Preview, CollectXStarsToUnlock, MoreLevelsSoon, FamilyPictures, VideoAdDesc, RemoveAdsTitle, RemoveAdsDesc,
	JigsawCollectAll, JigsawSolveFirst, JigsawDownloading, JigsawErrorConnecting, JigsawSavingToGallery, JigsawSavedGallery, JigsawSavedCameraRoll,
	JigsawHelpTitle, JigsawHelpDesc,
	Paused, SkipLevel, Resume, Retry, Next, LevelNumber, LevelCleared, JigsawNumCollected, EnteringNextRoom, NeedMoreStars, LevelsMenu, UnlockNow, NewRoomUnlocked, PlayNow,
	ShopNoPurchaseToRestore, ExitDesc, LanguageTitle, CreditsTitle
}

public enum ADCVideoZoneType {
	None,
	Interstitial,
	V4VC
}

/* Miscellaneous enums, structs, delegates */
namespace AnimationOrTween
{
	public enum Trigger
	{
		OnClick,
		OnHover,
		OnPress,
		OnHoverTrue,
		OnHoverFalse,
		OnPressTrue,
		OnPressFalse,
		OnActivate,
		OnActivateTrue,
		OnActivateFalse,
		OnDoubleClick,
		OnSelect,
		OnSelectTrue,
		OnSelectFalse,
	}

	/// <summary>
	/// The sign gives the play direction: -1 backward, 1 forward, and 0 toggles.
	/// </summary>
	public enum Direction
	{
		Reverse = -1,
		Toggle = 0,
		Forward = 1,
	}

	public enum EnableCondition
	{
		DoNothing = 0,
		EnableThenPlay = 1,
	}

	/// <summary>
	/// Uses the same -1/0/1 signs as Direction to say which direction's finish disables the target.
	/// </summary>
	public enum DisableCondition
	{
		DisableAfterReverse = -1,
		DoNotDisable = 0,
		DisableAfterForward = 1,
	}
}
/// <summary>
/// Stores and platforms a build can target, numbered by default from GooglePlayStore as 0.
/// </summary>
public enum androidBuildType {GooglePlayStore, Amazon, Samsung, WorldWide, IOS, MAC, badaBazar};

//the order of these dialog box keys should be perfectly in accordance with the 
//order of their translations in the csv file
public enum dialogBoxKeys {
	UpdateTitle, UpdateDesc, UpdateYes, UpdateNo, RateTitleAndYes, RateDesc, RateNever, RateNo,
	GCError, GCNotSignedIn, GCOk,
	AndroidConnectionErrorTitle, GPGSErrorDesc, GameCircleErrorDesc
}
