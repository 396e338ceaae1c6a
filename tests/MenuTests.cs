using UnityEngine;
using Xunit;

public class MenuTests : GameTest
{
	[Fact]
	public void HelpScreenTurnsSlidesAndGoesBack()
	{
		StartMenu();
		Tap("MainDocs/DocsButton");
		Engine.Frames(30);
		Tap("MainHelp/HelpButton");
		Assert.Equal(Screens.HelpScreen, MenuSelect_Script.screenToLoad);
		Assert.Equal(1000f, Find("HelpLeft").transform.localPosition.y);
		Tap("HelpRight/RightButton");
		Assert.Equal(0f, Find("HelpLeft").transform.localPosition.y);
		Assert.Equal(-35.6f, Find("Help_Group").transform.localPosition.x, 3);
		Tap("HelpLeft/LeftButton");
		Tap("HelpLeft/LeftButton");
		Assert.Equal(0f, Find("Help_Group").transform.localPosition.x, 3);
		Tap("HelpBack/BackButton");
		Assert.Equal(Screens.mainScreen, MenuSelect_Script.screenToLoad);
	}
}
