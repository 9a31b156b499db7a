// The game's three scenes, Loader, Menu and Game, built in code with the objects that the scripts find or hold,
// set as the Unity scenes set them.
using System;
using System.Linq;
using Exploder;
using Thinksquirrel.Utilities;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds each scene in code. Register ties a scene name to a builder, and Host runs that builder
/// when the scene loads, after the previous scene's roots that are not kept are destroyed. Builders
/// only create objects and set fields and button callbacks; the scripts' Start methods run in a
/// later frame, so every field set here is already in place when they first run.
/// </summary>
public static class Scenes
{
	/// <summary>
	/// Passing this among an object's types makes the stub constructor give the object a
	/// RectTransform in place of a plain Transform. GemPack relies on it when it casts
	/// button.transform.
	/// </summary>
	static readonly Type UI = typeof(RectTransform);

	/// <summary>
	/// Host keeps one builder per name, so registering a name again replaces the earlier builder.
	/// </summary>
	public static void Register()
	{
		Host.Register("Loader", BuildLoader);
		Host.Register("Menu", BuildMenu);
		Host.Register("Game", BuildGame);
	}

	static void BuildLoader()
	{
		var loader = Obj("Loader").AddComponent<Loader>();
		var overlay = Overlay();
		loader.SHADOW = overlay.GetComponent<Shadow>();
		loader.OUTLINE = overlay.GetComponent<Outline>();
		// Unlike Core's SHARED_PREFAB, this Shared stays a live scene object, so the frame loop
		// gives its Web and Audio components Start and Update.
		loader.SHARED = MakeShared(Obj("! SHARED !"));
	}

	static void BuildMenu()
	{
		// The tag is set after construction because the stub constructor always starts a
		// GameObject as Untagged.
		Obj("Main Camera", null, typeof(Camera)).tag = "MainCamera";
		var core = MakeCore(Obj("! CORE !"));
		Obj("Logo").AddComponent<LogoRotation>();
		Obj("Gem").AddComponent<Rotator>().speedY = 20f;

		var changer = Obj("Menu Color Changer", null, typeof(Light)).AddComponent<MenuColorChanger>();
		changer.LIGHT = changer.GetComponent<Light>();
		changer.SHIELD = Obj("Shield", null, typeof(MeshRenderer));
		changer.SHIELD.GetComponent<Renderer>().material = new Material { name = "Shield" };
		changer.MAT = new[] { new Material { name = "Background" }, null };
		changer.FOG = Obj("Fog", null, typeof(ParticleSystem)).GetComponent<ParticleSystem>();
		changer.CP = Particles(Obj("Sparkles"));
		// TEXT holds the label's GameObject, not its Text component.
		changer.TEXT = new[] { Label("title", null, "skyspark").gameObject };
		core.MENUCOLORCHANGER = changer;

		var play = PlayLevelsPanel();
		var stats = StatsPanel();
		var options = OptionsPanel();
		// Panel creates the object inactive, so the question and both buttons stay outside
		// activeInHierarchy until the panel is activated.
		var tutorial = Panel("Load Tutorial").AddComponent<LoadTutorial>();
		Label("question", tutorial.transform, "play  the  tutorial ?");
		Btn("yes", tutorial.transform, _ => tutorial.LOAD_TUTORIAL());
		Btn("no", tutorial.transform, _ => tutorial.CLOSE());

		// These buttons have no parent, so they are scene roots and are destroyed at the next
		// scene load unless something keeps them.
		Btn("play", null, _ => play.OPEN());
		Btn("stats", null, _ => stats.OPEN());
		Btn("options", null, _ => options.OPEN());
		Btn("tutorial", null, _ => tutorial.OPEN());
	}

	static void BuildGame()
	{
		var camera = Obj("Main Camera", null, typeof(Camera));
		camera.tag = "MainCamera";
		// Core, Game and Drag share this one object, and Drag finds Core again at run time by the
		// name "! CORE !".
		var g = Obj("! CORE !");
		var core = MakeCore(g);
		var game = g.AddComponent<Game>();
		var drag = g.AddComponent<Drag>();
		core.GAME = game;
		core.DRAG = drag;
		core.CAMERA_SHAKE = camera.AddComponent<CameraShake>();
		core.EXPLODER = Obj("Exploder").AddComponent<ExploderObject>();
		// Host.Asset takes the object out of the scene list, so GameObject.Find and the frame loop
		// skip it; it only comes to life through Instantiate.
		core.LINE = Host.Asset(Obj("Line", null, typeof(LineRenderer))).GetComponent<LineRenderer>();

		var tile = Host.Asset(Obj("Tile", null, typeof(Rigidbody))).GetComponent<Rigidbody>();
		tile.useGravity = false;
		tile.isKinematic = true;
		// TILE is the template tile; the board's tiles come from copies of it.
		game.TILE = tile.gameObject;
		// Particles gives back the ColorParticles component, so .gameObject is needed to hand the
		// whole object to Host.Asset.
		game.SPARK = Host.Asset(Particles(Obj("Spark")).gameObject);
		game.GEM_SPARK = Host.Asset(Particles(Obj("Gem Spark")).gameObject);
		game.PORTAL = Host.Asset(Particles(Obj("Portal")).gameObject);
		drag.FIREWORKS = Host.Asset(Obj("Fireworks", null, typeof(ParticleSystem)));
		game.GEM_MATERIAL = new Material { name = "Gem" };
		// The hint and portal animations stay as scene objects, so they are moved and replayed in
		// place and never instantiated.
		game.HINT_ANIM1 = Particles(Obj("Hint Anim 1")).GetComponent<ParticleSystem>();
		game.HINT_ANIM2 = Particles(Obj("Hint Anim 2")).GetComponent<ParticleSystem>();
		game.PORTAL_ANIM1 = Obj("Portal Anim 1", null, typeof(ParticleSystem)).GetComponent<ParticleSystem>();
		game.PORTAL_ANIM2 = Obj("Portal Anim 2", null, typeof(ParticleSystem)).GetComponent<ParticleSystem>();
		game.TOUCH_EFFECT = Obj("Touch Effect", null, typeof(ParticleSystem)).GetComponent<ParticleSystem>();
		game.GEMPLOSION = Obj("Gemplosion", null, typeof(ParticleSystem)).GetComponent<ParticleSystem>();

		game.LEVEL_TEXT = Label("level", null);
		game.BOTTOM_TEXT = Label("pack", null);
		core.MESSAGE_TEXT = Label("message", null);
		// The message text and the white background start hidden.
		core.MESSAGE_TEXT.gameObject.SetActive(false);
		core.WHITEBG = Obj("White BG", null, UI, typeof(Image)).GetComponent<Image>();
		core.WHITEBG.gameObject.SetActive(false);
		// Panel already leaves Connecting inactive, so its label is hidden along with it.
		core.CONNECTING_GO = Panel("Connecting").gameObject;
		core.CONNECTING_TEXT = Label("connecting", core.CONNECTING_GO.transform);

		var reset = Panel("Reset Dialog").AddComponent<ResetGame>();
		Label("question", reset.transform, "reset  the  board ?");
		Btn("reset yes", reset.transform, _ => reset.YES());
		Btn("reset no", reset.transform, _ => reset.CLOSE(true));

		var menu = Panel("Menu Dialog").AddComponent<BackToMenu>();
		Label("question", menu.transform, "back  to  menu ?");
		Btn("menu yes", menu.transform, _ => menu.BACK_TO_MENU());
		Btn("menu no", menu.transform, _ => menu.CLOSE());

		var hints = Panel("Hints").AddComponent<Hints>();
		hints.HINTS_TEXT = Label("hints left", hints.transform);
		hints.USE_HINT_BUTTON = Btn("use hint", hints.transform, _ => hints.USE_HINT());
		hints.SHOW_LAST_HINT = Btn("last hint", hints.transform, _ => hints.LAST_HINT()).gameObject;
		Btn("get hints", hints.transform, _ => hints.GET_HINTS());
		Btn("hints close", hints.transform, _ => hints.CLOSE(true));

		var next = Panel("Load Level").AddComponent<NextLevel>();
		next.PACK_TEXT = Label("pack", next.transform);
		next.TEXT = Label("question", next.transform);
		Btn("load yes", next.transform, _ => next.LOAD_LEVEL());
		Btn("load no", next.transform, _ => next.CLOSE(true));
		core.NEXT_LEVEL = next;

		var complete = Panel("Level Complete").AddComponent<LevelComplete>();
		complete.PACK_TEXT = Label("pack", complete.transform);
		complete.TEXT = Label("result", complete.transform);
		complete.NEXT_BUTTON = Btn("next", complete.transform, _ => complete.NEXT_LEVEL());
		Btn("menu", complete.transform, _ => complete.BACK_TO_MENU());
		// LevelComplete and Core hold the same NextLevel instance.
		complete.NL = next;
		core.LEVEL_COMPLETE = complete;

		// This is a separate Options panel from the Menu's, since each scene load builds its
		// objects again.
		var options = OptionsPanel();

		Btn("undo", null, _ => game.UNDO_TAP());
		var resetButton = Btn("Reset Game", null, _ => reset.OPEN());
		var menuButton = Btn("Back To Menu", null, _ => menu.OPEN());
		Btn("hints", null, _ => hints.OPEN());
		Btn("options", null, _ => options.OPEN());
		// The two level arrows are stored on NextLevel and handed to Tutorial below as their
		// GameObjects, so both scripts control the same buttons.
		next.ARROW1 = Btn("previous level", null, _ => next.PREV_LEVEL());
		next.ARROW2 = Btn("Next Level", null, _ => next.NEXT_LEVEL());

		var tutorial = Panel("Tutorial").AddComponent<Tutorial>();
		tutorial.TEXT = Label("tip", tutorial.transform, "drag  the  gem  to  the  spark");
		tutorial.CENTER = Obj("center", tutorial.transform, UI);
		Label("tip", tutorial.CENTER.transform, "undo,  reset  and  hints  are  below");
		Btn("got it", tutorial.CENTER.transform, _ => tutorial.GOT_IT());
		// CENTER and BUTTON_LABELS start inactive inside a panel that is itself inactive.
		tutorial.CENTER.SetActive(false);
		tutorial.BUTTON_LABELS = Obj("button labels", tutorial.transform, UI);
		Label("labels", tutorial.BUTTON_LABELS.transform, "undo    reset    hints");
		tutorial.BUTTON_LABELS.SetActive(false);
		tutorial.ARROW1 = next.ARROW1.gameObject;
		tutorial.ARROW2 = next.ARROW2.gameObject;
		core.TUTORIAL = tutorial;

		var colours = Obj("Game Color Changer", null, typeof(Light)).AddComponent<GameColorChanger>();
		colours.LIGHT = colours.GetComponent<Light>();
		// The order is the menu button, the reset button, the next-level arrow and the white
		// background; every button from Btn has an Image to colour.
		colours.IMAGES = new[] { menuButton.GetComponent<Image>(), resetButton.GetComponent<Image>(), next.ARROW2.GetComponent<Image>(), core.WHITEBG };
		colours.TEXT = new[] { game.LEVEL_TEXT, game.BOTTOM_TEXT };
		core.GAMECOLORCHANGER = colours;
	}

	/// <summary>
	/// Menu and Game both use this. Each call makes a new overlay and load background, plus a
	/// Shared prefab that Host.Asset takes out of the scene. MakeShared runs after Asset, so the
	/// Web and Audio components added then live only on the asset.
	/// </summary>
	static Core MakeCore(GameObject g)
	{
		var core = g.AddComponent<Core>();
		var overlay = Overlay();
		core.SHADOW = overlay.GetComponent<Shadow>();
		core.OUTLINE = overlay.GetComponent<Outline>();
		core.LOADBG = Obj("Load BG", null, UI, typeof(Image)).GetComponent<Image>();
		core.SHARED_PREFAB = Host.Asset(Obj("Shared"));
		MakeShared(core.SHARED_PREFAB);
		return core;
	}

	static Shared MakeShared(GameObject g)
	{
		var shared = g.AddComponent<Shared>();
		shared.WEB = g.AddComponent<Web>();
		shared.AUDIO = g.AddComponent<Audio>();
		return shared;
	}

	// The text over the screen while a scene loads; the fades tween its Shadow and Outline.
	static GameObject Overlay()
	{
		var g = Obj("Loading", null, UI, typeof(Text), typeof(Shadow), typeof(Outline));
		g.GetComponent<Text>().text = "loading";
		return g;
	}

	/// <summary>
	/// Builds three sub-panels. Only the difficulty list starts active; the gem packs and the level
	/// grid start hidden.
	/// </summary>
	static PlayLevels PlayLevelsPanel()
	{
		var play = Panel("Play Levels").AddComponent<PlayLevels>();
		var panel = play.transform;
		play.PUZZLE_PACKS = Obj("Puzzle Packs", panel, UI);
		// The handler receives the button's own caption, whose text is the difficulty name, so
		// PACK_CHOSEN can tell which button was pressed.
		foreach (var difficulty in new[] { "beginner", "novice", "intermediate", "advanced", "expert", "master" })
			Btn(difficulty, play.PUZZLE_PACKS.transform, t => play.PACK_CHOSEN(t));

		play.GEM_PACKS = Obj("Gem Packs", panel, UI);
		play.GEM_PACKS.SetActive(false);
		var large = Obj("Large Packs", play.GEM_PACKS.transform, UI).transform;
		var small = Obj("Small Packs", play.GEM_PACKS.transform, UI).transform;
		// Both lists run from most gems to fewest, so index 0 holds the largest pack: large holds
		// 4 down to 1, and small holds 6 down to 1.
		play.largeButtons = new[] { 4, 3, 2, 1 }.Select(n => GemPack(n, large, play)).ToArray();
		play.smallButtons = new[] { 6, 5, 4, 3, 2, 1 }.Select(n => GemPack(n, small, play)).ToArray();
		// Both back buttons lead to BACK_TO_PACK; only their captions are kept.
		play.backLarge = Caption(Btn("back", play.GEM_PACKS.transform, _ => play.BACK_TO_PACK()));
		play.backSmall = Caption(Btn("back", play.GEM_PACKS.transform, _ => play.BACK_TO_PACK()));

		play.LEVELS_5x5 = Obj("Levels", panel, UI);
		play.LEVELS_5x5.SetActive(false);
		var levels = play.LEVELS_5x5.transform;
		play.back5x5 = Caption(Btn("back", levels, _ => play.BACK_TO_GEMS()));
		play.pageText = Label("page", levels);
		Btn("previous page", levels, _ => play.PREV_PAGE());
		Btn("next page", levels, _ => play.NEXT_PAGE());
		play.LB = play.LEVELS_5x5.AddComponent<LevelButtons>();
		// There are 25 slots for the 5x5 grid, and index i holds slot i + 1.
		play.LB.BUTTON = new Button[25];
		play.LB.TEXT = new Text[25];
		play.LB.CHECK = new Image[25];
		for (int i = 0; i < 25; i++)
		{
			play.LB.BUTTON[i] = Btn("slot " + (i + 1), levels, t => play.LEVEL_CHOSEN(t));
			// TEXT[i] is the same Text object the slot's click passes to LEVEL_CHOSEN, so the
			// handler reads whatever caption the slot shows at that moment, not "slot N".
			play.LB.TEXT[i] = Caption(play.LB.BUTTON[i]);
			play.LB.CHECK[i] = Obj("check", play.LB.BUTTON[i].transform, UI, typeof(Image)).GetComponent<Image>();
		}
		Btn("play close", panel, _ => play.CLOSE(true));
		return play;
	}

	static RectTransform GemPack(int gems, Transform parent, PlayLevels play)
	{
		// The caption is the gem count: 1 gives "1 gem" and 3 gives "3 gems". GEMS_CHOSEN receives
		// that caption.
		var button = Btn(gems + (gems == 1 ? " gem" : " gems"), parent, t => play.GEMS_CHOSEN(t));
		// The "Text Right" label becomes the button's second child, after its caption.
		Label("Text Right", button.transform);
		return (RectTransform)button.transform;
	}

	static Stats StatsPanel()
	{
		// One label per difficulty, plus the totals and hint counts, all filled in by Stats.
		var stats = Panel("Stats").AddComponent<Stats>();
		var t = stats.transform;
		stats.BEGINNER = Label("beginner", t);
		stats.NOVICE = Label("novice", t);
		stats.INTERMEDIATE = Label("intermediate", t);
		stats.ADVANCED = Label("advanced", t);
		stats.EXPERT = Label("expert", t);
		stats.MASTER = Label("master", t);
		stats.TOTAL = Label("total", t);
		stats.HINTS = Label("hints", t);
		stats.HINTS_USED = Label("hints used", t);
		Btn("stats close", t, _ => stats.CLOSE(true));
		return stats;
	}

	static Options OptionsPanel()
	{
		var options = Panel("Options").AddComponent<Options>();
		// Each handler receives the Toggle itself, not the new bool value.
		options.SOUNDS_TOGGLE = Switch("sounds", options, t => options.SOUND_CHANGE(t));
		options.MUSIC_TOGGLE = Switch("music", options, t => options.MUSIC_CHANGE(t));
		options.COLOR_TOGGLE = Switch("colour change", options, t => options.COLOR_CHANGE(t));
		options.CLOUD_TOGGLE = Switch("cloud sync", options, t => options.CLOUD_CHANGE(t));
		Btn("options close", options.transform, _ => options.CLOSE(true));
		return options;
	}

	static GameObject Obj(string name, Transform parent = null, params Type[] types)
	{
		// The stub constructor also adds the new object to Host.objects, which puts it in the
		// current scene.
		var g = new GameObject(name, types);
		// This goes through the parent property, which keeps world position. Every object made
		// here still sits at the origin, so no offset arises.
		g.transform.parent = parent;
		return g;
	}

	static GameObject Panel(string name)
	{
		// The result is an inactive root UI object. OPEN on the script attached to it makes it
		// visible.
		var g = Obj(name, null, UI);
		g.SetActive(false);
		return g;
	}

	static Text Label(string name, Transform parent, string text = "")
	{
		var label = Obj(name, parent, UI, typeof(Text)).GetComponent<Text>();
		label.text = text;
		return label;
	}

	static Button Btn(string name, Transform parent, Action<Text> click)
	{
		// Image comes before Button so that the colour changer can read the button's Image.
		var button = Obj(name, parent, UI, typeof(Image), typeof(Button)).GetComponent<Button>();
		var caption = Label("caption", button.transform, name);
		// Clicking passes the caption label, whose initial text is the button's name.
		button.onClick.AddListener(() => click(caption));
		return button;
	}

	/// <summary>
	/// This depends on the child name "caption" that Btn gives. On a button without one, FindChild
	/// returns null and the call throws.
	/// </summary>
	static Text Caption(Button button) => button.transform.FindChild("caption").GetComponent<Text>();

	static Toggle Switch(string name, Options options, Action<Toggle> changed)
	{
		var toggle = Obj(name, options.transform, UI, typeof(Toggle)).GetComponent<Toggle>();
		// The listener drops the bool and passes the toggle, so the handler reads its current
		// state from it.
		toggle.onValueChanged.AddListener(_ => changed(toggle));
		return toggle;
	}

	// A particle effect whose colour ColorParticles sets.
	static ColorParticles Particles(GameObject g)
	{
		var particles = g.AddComponent<ColorParticles>();
		particles.FX = new[] { g.AddComponent<ParticleSystem>() };
		// LIGHTS is empty but never null.
		particles.LIGHTS = new Light[0];
		return particles;
	}
}
