/*
 * Checks level generation by running Core's GEN coroutine from the tutorial until FINAL has text,
 * at most thirty two-second runs. It then builds each generated level and solves it by its hint.
 * Two smaller checks cover Hull2D.ChainHull2D on a point set and the TestVertexColors script on a
 * three-vertex mesh.
 */
using System;
using System.Linq;
using Exploder;
using Exploder.Utils;
using UnityEngine;
using Xunit;

public class GeneratorTests : Driver
{
	[Fact]
	public void GeneratedLevelsBuildAndAreSolvedByTheirHints()
	{
		Start();
		Do("click tutorial", "click yes");
		for (int i = 0; i < 30 && CORE.FINAL == string.Empty; i++) Do("generate 2");
		var levels = CORE.FINAL.Split(",\n", StringSplitOptions.RemoveEmptyEntries).Select(l => l.Trim('"')).ToList();
		Assert.NotEmpty(levels);
		// The third '-' part of each ATT entry must lie between 4 and 9.
		Assert.All(CORE.ATT, a => Assert.InRange(int.Parse(a.Split('-')[2]), 4, 9));
		Assert.Equal(CORE.SUCCESS_COUNT, levels.Count);

		foreach (var level in levels)
		{
			CORE.GAME.BUILD(level);
			Assert.Equal(10, CORE.GAME.rows);
			Assert.Equal(1, CORE.GAME.gemCount);
			Solve(level);
			Assert.True(CORE.LEVEL_COMPLETE.gameObject.activeSelf, level);
			CORE.LEVEL_COMPLETE.CLOSE();
			Host.Run(1f);
		}
	}

	[Fact]
	public void TheHullLeavesOutInnerPoints()
	{
		var points = new[] { new Vector2(1, 1), new Vector2(2, 0), new Vector2(0, 2), new Vector2(0.5f, 1.5f), new Vector2(2, 2), new Vector2(0, 0), new Vector2(1, 0) };
		var hull = Hull2D.ChainHull2D(points);
		// The interior points (1,1) and (0.5,1.5) and the edge point (1,0) are dropped. The hull
		// closes by repeating (0,0).
		Assert.Equal(new[] { (0f, 0f), (2f, 0f), (2f, 2f), (0f, 2f), (0f, 0f) }, hull.Select(v => (v.x, v.y)));
	}

	[Fact]
	public void TestVertexColorsPaintsTheMeshBlue()
	{
		Host.Reset();
		var mesh = new Mesh { vertices = new Vector3[3] };
		var g = new GameObject("mesh", typeof(MeshFilter));
		g.GetComponent<MeshFilter>().mesh = mesh;
		g.AddComponent<TestVertexColors>();
		Host.Frame();
		Assert.Equal(3, mesh.colors32.Length);
		Assert.All(mesh.colors32, c => Assert.Equal((0, 0, 255, 255), (c.r, c.g, c.b, c.a)));
	}
}
