/*
 * Checks the menu scene. A boot reads saved progress and starts the music and the Kongregate API.
 * Options toggles act at once and persist across a restart. Stats sum the saved counts, and the
 * level browser shows pack counts and pages. Progress is planted with Saved before Start.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests : Driver
{
	[Fact]
	public void BootReadsSavedProgressThenTheMenuComesAlive()
	{
		Saved("B1", 7);
		Start();

		Assert.Equal("Menu", Application.loadedLevelName);
		Assert.Equal(7, (int)SHARED.B1);
		Assert.Contains(Host.printed, l => l.Contains("kongregateUnitySupport.initAPI('! SHARED !', 'OnKongregateAPILoaded')"));
		Assert.Contains("play music1", Host.printed);

		var colour = CORE.MENUCOLORCHANGER.LIGHT.color;
		Do("wait 3");
		// After three seconds the load backdrop is gone, and the menu's light colour, logo and gem
		// have moved.
		Assert.False(CORE.LOADBG.gameObject.activeSelf);
		Assert.NotEqual(colour, CORE.MENUCOLORCHANGER.LIGHT.color);
		Assert.NotEqual(0f, GameObject.Find("Logo").transform.eulerAngles.x);
		Assert.True(GameObject.Find("Gem").transform.eulerAngles.y > 100f);
	}

	[Fact]
	public void OptionsTogglesChangeTheGameAtOnce()
	{
		Start();
		Do("click options", "click sounds");
		Assert.False(SHARED.SOUNDS_ON);

		Host.printed.Clear();
		Do("click music");
		Assert.False(SHARED.MUSIC_ON);
		Assert.Equal(new[] { "pause music1" }, Host.printed.Where(l => l.StartsWith("p")));
		Do("click music");
		Assert.Equal("play music1", Host.printed.Last());

		// COLOR_CHANGE starts on, so this click turns it off, and the light colour then holds over
		// six more seconds.
		Do("click colour change", "wait 6");
		var colour = CORE.MENUCOLORCHANGER.LIGHT.color;
		Do("wait 6");
		Assert.Equal(colour, CORE.MENUCOLORCHANGER.LIGHT.color);
	}

	[Fact]
	public void ClosedOptionsComeBackOnTheNextStart()
	{
		Start();
		Do("click options", "click sounds", "click music", "click options close");
		Start();

		Assert.False(SHARED.SOUNDS_ON);
		Assert.False(SHARED.MUSIC_ON);
		Assert.True(SHARED.COLOR_CHANGE);
		Assert.Equal("pause music1", Host.printed.Last(l => l.EndsWith("music1")));
		Do("click options");
		Assert.Contains("[sounds: off]", Screen);
		Assert.Contains("[music: off]", Screen);
		Assert.Contains("[colour change: on]", Screen);
	}

	[Fact]
	public void StatsCountLevelsAndHints()
	{
		Saved("N2", 4);
		Saved("M6", 2);
		Saved("HINTS_USED", 2);
		Start();
		Do("click stats");

		// Each saved count is one above the levels done: N2 4 shows novice 3, M6 2 shows master 1,
		// and the total is 4.
		Assert.Contains("novice: 3\n", Screen);
		Assert.Contains("master: 1\n", Screen);
		Assert.Contains("total: 4\n", Screen);
		Assert.Contains("hints: 10\n", Screen);
		Assert.Contains("hints used: 2\n", Screen);
	}

	[Fact]
	public void PlayLevelsShowsPacksAndPagesOfLevels()
	{
		Saved("B2", 30);
		Start();
		Do("click play", "click beginner");
		// B2 30 shows 29 of 5000 done for 2 gems, while 3 gems starts at 0.
		Assert.Contains("[2 gems]  29  /  5000\n", Screen);
		Assert.Contains("[3 gems]  0  /  5000\n", Screen);
		Assert.DoesNotContain("[4 gems]", Screen);

		Do("click 2 gems");
		// Pages hold 25 levels, so 5000 make 200 pages and page 2 starts at 26. With 29 done, 26
		// shows a tick, 30 is open and 31 is off.
		Assert.Contains("page: 2 / 200\n", Screen);
		Assert.Contains("[slot 1]  26  ✓\n", Screen);
		Assert.Contains("[slot 5]  30\n", Screen);
		Assert.Contains("[slot 6]  31  (off)\n", Screen);
		// Going back twice from page 2 wraps from page 1 to 200, and next wraps from 200 to 1.
		Do("click previous page", "click previous page");
		Assert.Contains("page: 200 / 200\n", Screen);
		Assert.Contains("[slot 25]  5000  (off)\n", Screen);
		Do("click next page");
		Assert.Contains("page: 1 / 200\n", Screen);

		Do("click back", "click back", "click intermediate");
		Assert.Contains("[5 gems]", Screen);
		Assert.DoesNotContain("[6 gems]", Screen);
		Do("click back", "click master");
		Assert.Contains("[6 gems]", Screen);
		Assert.Contains("[back]  master", Screen);
	}
}
