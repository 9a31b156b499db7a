/*
 * Drives drag strokes on the tutorial's third board, which each test builds right after opening
 * the tutorial. Board reads the tiles back one character each, in row order, so asserts compare
 * whole layouts.
 */
using UnityEngine;
using Xunit;

// Drag's rules on the tutorial's third board:
//   2 0 b A a
//   C X X 0 1
//   0 X X 0 0
//   0 0 0 c 0
//   2 0 0 B 1
public class DragTests : Driver
{
	/// <summary>
	/// The index is row times 5 plus column: tile 3 is A in the top row, and tile 8 is the 0 under
	/// it.
	/// </summary>
	const string BOARD = "20bAaCXX010XX00000c0200B1";

	public DragTests()
	{
		Start();
		Do("click tutorial", "click yes");
		CORE.GAME.BUILD(CORE.TUTORIAL.LEVELS[2]);
	}

	[Fact]
	public void AGemMovesOneTileAndTheTileBehindFalls()
	{
		Host.printed.Clear();
		Do("drag 3 8");

		// Tile 3 turns X and tile 8 shows A. The gem's TABLE_ID {1,3} is tile 8's row and column.
		Assert.Equal("20bXaCXXA10XX00000c0200B1", Board);
		Assert.Contains("play chimesLoop", Host.printed);
		Assert.False(CORE.DRAG.PRESSED);
		Tile left = CORE.GAME.TILES[3], reached = CORE.GAME.TILES[8];
		Assert.True(left.DROPPED);
		Assert.True(left.transform.position.y < -1f);
		Assert.Equal("A", reached.GEM.ID);
		Assert.Equal(new[] { 1, 3 }, reached.GEM.TABLE_ID);
		Assert.Equal(reached.origTilePosition.x, reached.GEM.transform.position.x);
	}

	[Fact]
	public void MovesOffTheRulesAreRefused()
	{
		Do("drag 3 2", "drag 5 6", "drag 3 9", "drag 23 18", "drag 8 13");
		Assert.Equal(BOARD, Board);

		// drag 23 24 puts B on 9. After that, drag 9 8 onto A and drag 9 4 onto a change nothing.
		Do("drag 3 8", "drag 23 24", "drag 9 8", "drag 9 4");
		Assert.Equal("20bXaCXXAB0XX00000c0200XX", Board);
	}

	[Fact]
	public void APortalSendsTheGemToItsTwinAndColoursTheGame()
	{
		Do("drag 23 24");

		// Entering portal 24 lands B on twin tile 9. Both portals go inactive, and 23 and 24 read
		// X.
		Assert.Equal("20bAaCXX0B0XX00000c0200XX", Board);
		var entry = CORE.GAME.TILES[24].PORTAL;
		Assert.False(entry.gameObject.activeSelf);
		Assert.False(CORE.GAME.TILES[9].PORTAL.gameObject.activeSelf);
		Assert.Equal(entry.GetComponent<ParticleSystem>().startColor, CORE.GAMECOLORCHANGER.LIGHT.color);

		Do("click options", "click colour change");
		Assert.Equal(Color.white, CORE.GAMECOLORCHANGER.LIGHT.color);
	}

	[Fact]
	public void ArrivalsEndTheLevelWhenEveryGemIsHome()
	{
		Host.printed.Clear();
		// C ends on 18, the c tile, whose spark and gem are hidden. The final step to 13 leaves it
		// 0.
		Do("drag 5 10 15 16 17 18 13");

		Assert.Equal('C', Board[18]);
		Assert.Equal('0', Board[13]);
		Assert.False(CORE.GAME.TILES[18].SPARK.gameObject.activeSelf);
		Assert.False(CORE.GAME.TILES[18].GEM.gameObject.activeSelf);
		Assert.Contains(Host.printed, l => l.StartsWith("play explosion"));
		Assert.False(CORE.LEVEL_COMPLETE.gameObject.activeSelf);

		Do("drag 3 4", "drag 23 22 21 20 1 2");
		Assert.True(CORE.LEVEL_COMPLETE.gameObject.activeSelf);
		Assert.NotNull(CORE.FIREWORKS);
		Assert.Contains("play fireworks", Host.printed);
	}

	[Fact]
	public void UndoAndResetStepBackByStrokes()
	{
		Do("click hints", "click use hint");
		Assert.True(CORE.GAME.HINT_ACTIVE);
		Do("drag 3 8 13");
		Assert.False(CORE.GAME.HINT_ACTIVE);

		Do("drag 23 24", "drag 5 10 15 16 17 18");
		Do("click undo");
		Assert.Equal("20bXaCXXXB0XXA0000c0200XX", Board);
		Assert.True(CORE.GAME.TILES[5].GEM.gameObject.activeSelf);

		Do("click Reset Game", "click reset yes");
		Assert.Equal(BOARD, Board);
		Assert.True(CORE.GAME.TILES[18].SPARK.gameObject.activeSelf);
	}
}
