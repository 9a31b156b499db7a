/*
 * Base for the test classes. Each instance gets its own save folder under the temp directory, and
 * Start boots the player on it. Parallel runs are off for the assembly because Player and Host
 * keep static state. The helpers read and plant save values under each tag's password, load
 * shipped level packs, and replay a level's hints as drags.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Drives the game through the example's player, each test on a fresh engine with its own save folder.
public abstract class Driver
{
	protected readonly string saves = Path.Combine(Path.GetTempPath(), "skyspark-tests", Guid.NewGuid().ToString());

	protected void Start() => Player.Start(saves);

	protected static void Do(params string[] lines)
	{
		foreach (var line in lines) Player.Do(line);
	}

	protected static string Screen => Player.Screen();
	protected static Core CORE => GameObject.Find("! CORE !").GetComponent<Core>();
	protected static Shared SHARED => GameObject.Find("! SHARED !").GetComponent<Shared>();
	protected static string Board => string.Concat(CORE.GAME.TILES.Select(t => t.ID));

	protected void Saved(string tag, int value)
	{
		Directory.CreateDirectory(saves);
		Application.persistentDataPath = saves;
		ES2.Save(value, "skyspark.sav?tag=" + tag + "&encrypt=true&password=" + Password(tag));
	}

	protected static int Load(string tag) => ES2.Load<int>("skyspark.sav?tag=" + tag + "&encrypt=true&password=" + Password(tag));

	static string Password(string tag) => tag.Length == 2 ? "6" + tag + "3" + tag[0] + "0" + tag[1] + "9" : tag + "_PASSWORD";

	protected static string Level(string pack, int n) =>
		File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Resources", "Levels", pack + ".txt")).Split(",\n")[n - 1];

	// Drags each gem along its own hint.
	protected static void Solve(string level)
	{
		// The part after " | " holds one hint per gem, split on '-'. Each hint is a run of
		// two-digit tile indices, so "191817" drags 19 18 17.
		foreach (var hint in level.Split(" | ")[1].Split('-'))
			Do("drag " + string.Join(" ", Enumerable.Range(0, hint.Length / 2).Select(i => int.Parse(hint.Substring(i * 2, 2)))));
	}

	protected static void OpenLevel(string difficulty, string gems, int slot) =>
		Do("click play", "click " + difficulty, "click " + gems, "click slot " + slot);
}
