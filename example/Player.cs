// The Unity player's part: starts at the Loader scene, runs the frames, hands clicks, the pointer and the page's
// messages to the scripts, and prints the screen.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class Player
{
	/// <summary>
	/// Creates the save folder and sets it as persistentDataPath before any scene loads. It then
	/// prints the screen after one frame, and again after three seconds of game time.
	/// </summary>
	public static void Start(string saves)
	{
		Host.Reset();
		Directory.CreateDirectory(saves);
		Application.persistentDataPath = saves;
		Scenes.Register();
		Application.LoadLevel("Loader");
		Host.Frame();
		Console.Write(Screen());
		Host.Run(3f);
		Console.Write(Screen());
	}

	public static void Do(string line)
	{
		// Only the first space splits, so rest keeps its spaces, as in "send ! SHARED !,M,V". A
		// lone command gets an empty rest.
		var words = line.Trim().Split(' ', 2);
		var rest = words.Length > 1 ? words[1] : string.Empty;
		switch (words[0])
		{
			case "click":
				// Matches by object name, and the first one found wins. A non-interactable one is
				// skipped without a message, a toggle flips isOn, and anything else is treated as
				// a Button.
				var selectable = Object.FindObjectsOfType<Selectable>().FirstOrDefault(s => s.name == rest);
				if (selectable == null) Host.Print("no button " + rest);
				else if (!selectable.interactable) break;
				else if (selectable is Toggle toggle) toggle.isOn = !toggle.isOn;
				else ((Button)selectable).onClick.Invoke();
				break;
			case "drag":
				var game = Object.FindObjectsOfType<Game>().FirstOrDefault();
				if (game == null || game.TILES.Count == 0)
				{
					Host.Print("no board to drag on");
					break;
				}
				// Each number indexes game.TILES, and a bad or missing number throws, which
				// Program reports. "drag 3 8" sends OnMouseDown to tile 3, OnMouseEnter to tile 8,
				// then OnMouseUp back to tile 3.
				var path = rest.Split(' ', StringSplitOptions.RemoveEmptyEntries).Select(i => game.TILES[int.Parse(i)]).ToList();
				Mouse(path[0], "OnMouseDown");
				foreach (var tile in path.Skip(1)) Mouse(tile, "OnMouseEnter");
				Mouse(path[0], "OnMouseUp");
				break;
			case "send":
				var message = rest.Split(',', 3);
				if (message.Length < 2) goto default;
				// A missing object is skipped, and without VALUE the message carries null.
				GameObject.Find(message[0])?.SendMessage(message[1], message.Length > 2 ? message[2] : null);
				break;
			case "wait":
				Host.Run(float.Parse(rest, CultureInfo.InvariantCulture));
				break;
			case "generate":
				var core = Object.FindObjectsOfType<Core>()[0];
				core.StartCoroutine("GEN");
				Host.Run(float.Parse(rest, CultureInfo.InvariantCulture));
				core.StopCoroutine("GEN");
				Host.Print(core.FINAL);
				break;
			default:
				// Returns early, skipping the three-second run and the screen print below.
				Host.Print("commands: click NAME, drag I J K ..., send OBJECT,METHOD[,VALUE], wait SECONDS, generate SECONDS, quit");
				return;
		}
		Host.Run(3f);
		Console.Write(Screen());
	}

	static void Mouse(Tile tile, string message)
	{
		tile.gameObject.SendMessage(message);
		// A frame after each message lets the tile react before the next one arrives.
		Host.Frame();
	}

	public static string Screen()
	{
		var screen = new StringBuilder("== " + Application.loadedLevelName + " ==\n");
		foreach (var c in Object.FindObjectsOfType<Component>())
		{
			if (c is Text text && text.transform.parent?.GetComponent<Button>() == null)
				screen.AppendLine("  " + text.name + ": " + Plain(text.text));
			else if (c is Toggle toggle)
				screen.AppendLine("  [" + toggle.name + ": " + (toggle.isOn ? "on" : "off") + "]");
			else if (c is Button button)
			{
				var inside = button.transform.Cast<Transform>().Where(k => k.gameObject.activeSelf);
				// The label joins the active children: a Text child's plain text, or a tick for
				// any other child. Text equal to the button's own name is dropped, giving lines
				// like "[slot 1]  26  ✓".
				var label = string.Join("  ", inside.Select(k => k.GetComponent<Text>() != null ? Plain(k.GetComponent<Text>().text) : "✓").Where(l => l != button.name));
				screen.AppendLine(("  [" + button.name + "]  " + label).TrimEnd() + (button.interactable ? "" : "  (off)"));
			}
		}
		var game = Object.FindObjectsOfType<Game>().FirstOrDefault();
		if (game == null || game.TILES.Count == 0) return screen.ToString();
		// Treats the board as square: each line takes rows tiles, starting at r * rows.
		for (int r = 0; r < game.rows; r++)
			screen.AppendLine("  " + string.Join(" ", game.TILES.Skip(r * game.rows).Take(game.rows).Select(t => t.ID)));
		if (game.HINT_ACTIVE) screen.AppendLine("  hint: " + string.Join(" ", game.PATH));
		return screen.ToString();
	}

	/// <summary>
	/// Removes rich-text tags and turns line breaks into " / ".
	/// </summary>
	static string Plain(string text) => Regex.Replace(text, "<.*?>", "").Replace("\n", " / ");
}
