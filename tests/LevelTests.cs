/*
 * Plays real levels through the menus: opening a pack slot, solving it by its hints, and checking
 * that saved progress survives a restart. It also covers next and previous level loading inside
 * the Game scene, hint use and refusals, and the store link. It checks that scores are submitted
 * only after the Kongregate API message, and that every shipped level file is solved by its own
 * hints.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class LevelTests : Driver
{
	[Fact]
	public void AChosenLevelIsPlayedToTheEndAndItsProgressKept()
	{
		Start();
		OpenLevel("beginner", "1 gem", 1);
		var level = Level("beginner1", 1);
		Assert.Equal("Game", Application.loadedLevelName);
		Assert.Equal(level.Split(" | ")[0], Board);
		Assert.Contains("pack: beginner  -  1  gem\n", Screen);

		Solve(level);
		Assert.True(CORE.LEVEL_COMPLETE.gameObject.activeSelf);
		Assert.Contains("result: level 1 / completed\n", Screen);
		Assert.Equal(2, Load("B1"));

		// A second Start resets Host and boots on the same save folder, so SHARED reads B1 back
		// from disk.
		Start();
		Assert.Equal(2, (int)SHARED.B1);
		Do("click stats");
		Assert.Contains("beginner: 1\n", Screen);
		Assert.Contains("total: 1\n", Screen);

		Do("click stats close");
		OpenLevel("beginner", "1 gem", 1);
		Solve(level);
		Assert.True(CORE.LEVEL_COMPLETE.gameObject.activeSelf);
		// Replaying level 1 leaves B1 at 2 instead of raising it.
		Assert.Equal(2, Load("B1"));

		Do("click menu");
		Assert.Equal("Menu", Application.loadedLevelName);
	}

	[Fact]
	public void NextAndPreviousLoadLevelsInPlace()
	{
		Start();
		OpenLevel("beginner", "2 gems", 1);
		Assert.Contains("[previous level]  (off)\n", Screen);
		Assert.Contains("[Next Level]  (off)\n", Screen);
		var core = CORE;

		Solve(Level("beginner2", 1));
		Do("click next");
		// next loads level 2 in place, and the same Core object stays.
		Assert.Same(core, CORE);
		Assert.Equal(Level("beginner2", 2).Split(" | ")[0], Board);
		Assert.Contains("level: 2\n", Screen);
		Assert.Contains("[previous level]\n", Screen);
		Assert.Contains("[Next Level]  (off)\n", Screen);

		Do("click previous level");
		Assert.Contains("question: load level 1 ?\n", Screen);
		Assert.Contains("pack: beginner - 2 gem\n", Screen);
		Do("click load no");
		Assert.Equal(Level("beginner2", 2).Split(" | ")[0], Board);

		Do("click previous level", "click load yes");
		Assert.Equal(Level("beginner2", 1).Split(" | ")[0], Board);
		Assert.Contains("[Next Level]\n", Screen);
		Assert.Equal(Color.white, CORE.GAMECOLORCHANGER.LIGHT.color);
	}

	[Fact]
	public void HintsAreTakenSavedAndRefusedWhenTheyCannotHelp()
	{
		Start();
		OpenLevel("beginner", "1 gem", 1);
		var hint = Level("beginner1", 1).Split(" | ")[1];
		Do("click hints");
		Assert.Contains("hints left: 10\n", Screen);

		Do("click use hint");
		Assert.True(CORE.GAME.HINT_ACTIVE);
		Assert.StartsWith(string.Concat(CORE.GAME.PATH.Select(t => t.ToString("00"))), hint);
		// One hint moves HINTS from 10 to 9 and HINTS_USED to 1 in the save file.
		Assert.Equal(9, Load("HINTS"));
		Assert.Equal(1, Load("HINTS_USED"));

		Do("click hints", "click use hint");
		// A second hint while one is active is refused with a message and costs nothing.
		Assert.Equal("a  hint  is\ncurrently active", CORE.MESSAGE_TEXT.text);
		Assert.Equal(9, (int)SHARED.HINTS);

		Do("drag 10 5");
		Assert.False(CORE.GAME.HINT_ACTIVE);
		Do("click hints", "click last hint");
		Assert.True(CORE.GAME.HINT_ACTIVE);

		// After undo and a different first move, no hint is given: PATH is null and HINTS stays 9.
		Do("click undo", "drag 10 11", "click hints", "click use hint");
		Assert.Equal("undo or reset\nthe board", CORE.MESSAGE_TEXT.text);
		Assert.Null(CORE.GAME.PATH);
		Assert.Equal(9, (int)SHARED.HINTS);
	}

	[Fact]
	public void GetHintsOpensTheStorePage()
	{
		Start();
		Do("click tutorial", "click yes", "click hints", "click get hints");
		Assert.Contains("page: window.open('https://itunes.apple.com/us/app/skyspark/idAPP_STORE_ID','Skyspark')", Host.printed);
	}

	[Fact]
	public void ScoresGoToKongregateOnlyOnceItsApiHasLoaded()
	{
		Start();
		OpenLevel("beginner", "1 gem", 1);
		Solve(Level("beginner1", 1));
		Assert.DoesNotContain(Host.printed, l => l.Contains("kongregate.stats.submit"));

		// Without a METHOD part, send falls back to printing the usage line.
		Do("send ! SHARED !");
		Assert.Contains(Host.printed, l => l.StartsWith("commands:"));
		// Each value is split on '|': the signed-in message's 8 and bob become userId and
		// username.
		Do("send ! SHARED !,OnKongregateAPILoaded,7|ann|t0k", "send ! SHARED !,OnKongregateUserSignedIn,8|bob|t1k");
		Assert.Equal("bob", SHARED.WEB.username);
		Assert.Equal(8, SHARED.WEB.userId);
		Do("click next");
		Solve(Level("beginner1", 2));
		// A score is submitted only for the level solved after the API-loaded message.
		Assert.Contains("page: kongregate.stats.submit('Score', 28)", Host.printed);
	}

	[Fact]
	public void EveryShippedLevelIsSolvedByItsOwnHints()
	{
		Start();
		Do("click tutorial", "click yes");
		// Each file under Resources/Levels holds levels separated by ",\n". Each level is built,
		// solved and closed in turn.
		foreach (var file in Directory.GetFiles(Path.Combine(System.AppContext.BaseDirectory, "Resources", "Levels")))
			foreach (var level in File.ReadAllText(file).Split(",\n"))
			{
				CORE.GAME.BUILD(level);
				Solve(level);
				Assert.True(CORE.LEVEL_COMPLETE.gameObject.activeSelf, file + ": " + level);
				CORE.LEVEL_COMPLETE.CLOSE();
				Host.Run(1f);
			}
	}
}
