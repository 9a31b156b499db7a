/*
 * Walks the three tutorial levels: the yes/no prompt from the menu, each level's screen texts, the
 * free hints on level two, and leaving for the menu through its confirm prompt.
 */
using UnityEngine;
using Xunit;

public class TutorialTests : Driver
{
	[Fact]
	public void TheTutorialAsksThenLoadsTheGame()
	{
		Start();
		Do("click tutorial", "click no");
		Assert.Equal("Menu", Application.loadedLevelName);

		Do("click tutorial", "click yes");
		Assert.Equal("Game", Application.loadedLevelName);
		Assert.True(SHARED.TUTORIAL);
		// Level 1 is a single row, with gem A on tile 10 and its spark a on tile 14.
		Assert.Equal("XXXXXXXXXXA000aXXXXXXXXXX", Board);
		Assert.Contains("level: 1    /    3\n", Screen);
		Assert.DoesNotContain("[Next Level]", Screen);
	}

	[Fact]
	public void TheThreeLevelsArePlayedWithTheirTexts()
	{
		Start();
		Do("click tutorial", "click yes");
		Solve(CORE.TUTORIAL.LEVELS[0]);
		Assert.Contains("result: level  1  of  3 / completed\n", Screen);

		Do("click next");
		Assert.Equal("XXXXX1000aXXXXX1000AXXXXX", Board);
		Assert.Contains("tip: drag  the  gem  to  the / portal  then  to  the  spark\n", Screen);
		Solve(CORE.TUTORIAL.LEVELS[1]);
		Assert.Contains("result: level  2  of  3 / completed\n", Screen);

		// While the got it button shows, drag 3 8 leaves the board as it was.
		Do("click next", "drag 3 8");
		Assert.Equal("20bAaCXX010XX00000c0200B1", Board);
		Assert.Contains("[got it]", Screen);
		Assert.Contains("pack: tutorial    -    3   of   3\n", Screen);

		Do("click got it");
		Solve(CORE.TUTORIAL.LEVELS[2]);
		Assert.Contains("result: level  3  of  3 / completed\n", Screen);
		Assert.Contains("[next]  (off)\n", Screen);
	}

	[Fact]
	public void TheHintOnLevelTwoFollowsThePortal()
	{
		Start();
		Do("click tutorial", "click yes");
		Solve(CORE.TUTORIAL.LEVELS[0]);
		Do("click next", "click hints");
		Assert.Contains("hints left: free in tutorial\n", Screen);

		Do("click use hint");
		// The first hint leads A from 19 to the portal on 15. After that stroke, the next hint
		// starts at the twin portal on 5 and ends at spark a on 9, and HINTS stays 10.
		Assert.Equal(new[] { 19, 18, 17, 16, 15 }, CORE.GAME.PATH);
		Assert.True(CORE.GAME.HINT_ACTIVE);
		Do("drag 19 18 17 16 15", "click hints", "click use hint");
		Assert.Equal(new[] { 5, 6, 7, 8, 9 }, CORE.GAME.PATH);
		Assert.Equal(10, (int)SHARED.HINTS);
	}

	[Fact]
	public void BackToMenuAsksThenFades()
	{
		Start();
		Do("click tutorial", "click yes", "click Back To Menu", "click menu no");
		Assert.Equal("Game", Application.loadedLevelName);

		Do("click Back To Menu", "click menu yes");
		Assert.Equal("Menu", Application.loadedLevelName);
		Assert.False(SHARED.TUTORIAL);
		Assert.Contains("[tutorial]", Screen);
	}
}
