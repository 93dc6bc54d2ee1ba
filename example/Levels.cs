// The start's part of the engine: builds each level's objects as its scene would, with the
// inspector fields set, and turns commands into a frame's input.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;

public static class Levels
{
	/// <summary>
	/// Show relies on these names sharing index order with values.colors, so a particle colour or a
	/// lantern's currentColor reads as a word; index 4 prints "dark".
	/// </summary>
	static readonly string[] colourNames = { "red", "green", "blue", "yellow", "dark" };
	// The digit glyphs' atlas rects, as ui.cs has them.
	public static readonly float[] glyphLeft = { 0, 122, 178, 293, 391, 494, 603, 708, 822, 940 };
	/// <summary>
	/// Each width pairs with the glyphLeft entry of the same digit. For example, digit 3 is the
	/// rect that starts at 293 and is 84 wide, and Game gives every glyph bottom 750 and height
	/// 140.
	/// </summary>
	static readonly float[] glyphWidth = { 110, 46, 102, 84, 92, 99, 96, 101, 107, 82 };

	/// <summary>
	/// Must run before the first LoadLevel, because Frame looks the level up in Engine.levels by
	/// name and a name with no entry throws there. The text prefab goes into Engine.resources, so
	/// Resources.Load("text") returns it.
	/// </summary>
	public static void Register()
	{
		var text = Prefab("text");
		text.AddComponent<TextMesh>();
		Engine.resources["text"] = text;
		Engine.levels["loader"] = Loader;
		Engine.levels["menu"] = Menu;
		Engine.levels["main"] = Game;
		Engine.levels["leaderboard"] = Leaderboard;
		Engine.levels["howtoplay"] = () => { };
	}

	// An object kept for Instantiate, not part of the level.
	static GameObject Prefab(string name)
	{
		var go = new GameObject(name);
		// The constructor listed it in Engine.objects. Taking it out hides it from lookups and
		// Show, and Frame skips starting any script whose object is not listed, so a prefab's
		// scripts never run. Copies made by Instantiate are listed and do start.
		Engine.objects.Remove(go);
		return go;
	}

	static void Loader()
	{
		new GameObject("loader").AddComponent<loader>().logo = new GameObject("logo").transform;
	}

	static void Menu()
	{
		var go = new GameObject("menu");
		go.AddComponent<SpriteManager>();
		go.AddComponent<menu>().BaxterLogo = new GameObject("logo");
	}

	static void Leaderboard()
	{
		var go = new GameObject("leaderboard");
		go.AddComponent<SpriteManager>();
		var board = go.AddComponent<leaderboard>();
		board.leftStyle = new GUIStyle();
		board.rightStyle = new GUIStyle();
		board.centerStyle = new GUIStyle();
	}

	// World units: the camera shows 24 x 40 of them, 20 pixels each, centred on the origin.
	static void Game()
	{
		// Scale works out as 800 / (2 * 20) = 20 pixels a unit. The camera sits at x, y 0, so
		// world point (-6, 8) shows at 240 - 120, 400 + 160 = 120,560.
		var camera = new GameObject("Main Camera");
		camera.AddComponent<Camera>().orthographicSize = 20;
		camera.transform.position = new Vector3(0, 0, -10);

		var sprites = new GameObject("sprites").AddComponent<LinkedSpriteManager>();
		var playerObject = new GameObject("player") { tag = "Player" };
		playerObject.AddComponent<TrailRenderer>().enabled = false;
		var lantern = new GameObject("lantern").AddComponent<spriteFollow>();
		lantern.sm = sprites;
		lantern.target = playerObject.transform;
		var hero = playerObject.AddComponent<player>();
		hero.animator = playerObject.AddComponent<Animator>();
		hero.go = new GameObject("model").transform;
		hero.scoreText = new GameObject("score").AddComponent<TextMesh>();
		hero.currentColor = 4;
		hero.lanternSprite = lantern;
		hero.sm = sprites;

		var chaser = Prefab("chaser");
		chaser.AddComponent<chaserSprite>();
		hero.sc = new GameObject("spriteController").AddComponent<spriteController>();
		hero.sc.prefab = chaser;
		hero.sc.sm = sprites;
		foreach (int x in new[] { -11, 11 })
			new GameObject("emitter") { tag = "emitter" }.transform.position = new Vector3(x, 0, 0);

		// x, y, colour, bugs
		foreach (int[] l in new[] { new[] { -6, 8, 0, 2 }, new[] { 6, 8, 1, 2 }, new[] { -6, -8, 2, 2 }, new[] { 6, -8, 3, 2 }, new[] { 0, 13, 0, 1 }, new[] { 0, -13, 4, 0 } })
		{
			// Rows are x, y, colour, bugs. The first row makes a lamp of colour 0 (shown as red)
			// at (-6, 8) with 2 bugs; the last makes a dark lamp with none.
			var lamp = new GameObject("lamp");
			lamp.transform.position = new Vector3(l[0], l[1], 0);
			// ScreenPointToRay maps click 120 560 to (-6, 8), so that lamp can be hit by a click
			// within 1.5 units of its centre, which is 30 pixels at 20 pixels a unit.
			lamp.AddComponent<SphereCollider>().radius = 1.5f;
			var b = lamp.AddComponent<beacon>();
			b.lampColor = l[2];
			b.bugCount = l[3];
		}
		var particles = new GameObject("particles");
		particles.AddComponent<ParticleSystem>();
		particles.AddComponent<particleRender>();

		var uiObject = new GameObject("ui");
		uiObject.AddComponent<ui>().sm = uiObject.AddComponent<SpriteManager>();
		var digits = new GameObject("spriteText2d");
		// Each UV is a pixel rect of left, bottom, width and height; "1" gets (122, 750, 46, 140).
		digits.AddComponent<SpriteText>().UVCoords = Enumerable.Range(0, 10).Select(i => new SpriteTextUV { character = i.ToString(), UV = new Vector4(glyphLeft[i], 750, glyphWidth[i], 140) }).ToArray();
		digits.AddComponent<UIText>();

		var sound = new GameObject("sfx");
		sound.AddComponent<AudioSource>();
		sound.AddComponent<sfx>().sounds = new[] { "caught", "delivered", "wrong" }.Select(n => new AudioClip { name = n }).ToArray();
	}

	// One command, one frame (wait runs many); show prints after its frame.
	public static void Run(string line, TextWriter output)
	{
		// Splits at the first space only, so type keeps the spaces in its text; a bare word gets
		// an empty argument.
		string[] words = line.Split(' ', 2);
		string arg = words.Length > 1 ? words[1] : "";
		int frames = 1;
		switch (words[0])
		{
			case "click":
				string[] xy = arg.Split(' ');
				// A bad number throws FormatException and a missing Y throws
				// IndexOutOfRangeException. Program catches both and prints the message, and no
				// frame runs.
				Input.mousePosition = new Vector3(float.Parse(xy[0]), float.Parse(xy[1]), 0);
				Input.mouseDown = true;
				break;
			case "key": Input.key = Enum.Parse<KeyCode>(arg); break;
			case "type": Input.inputString = arg.Replace("\\b", "\b"); break;
			case "drag": Input.touches = new[] { new Touch { phase = TouchPhase.Moved, deltaPosition = new Vector2(0, float.Parse(arg)) } }; break;
			// Seconds divided by 1/30: wait 2 runs 60 frames, while wait 0.01 rounds 0.3 down to 0
			// and runs none.
			case "wait": frames = (int)Math.Round(float.Parse(arg) / Time.deltaTime); break;
			case "show": break;
			default:
				output.WriteLine("commands: click X Y | key Escape | type TEXT | drag DY | wait SECONDS | show");
				return;
		}
		for (int i = 0; i < frames && !Engine.quit; i++)
			Engine.Frame();
		if (words[0] == "show")
			Show(output);
	}

	// Pixels a unit: UI sprites sit at pixel offsets from the centre, world ones go through the
	// main camera.
	static float Scale(bool world)
	{
		// Camera.main is null on levels without a camera, and UI sprites get 1 either way.
		return world && Camera.main != null ? Screen.height / (2 * Camera.main.orthographicSize) : 1;
	}

	static string ScreenPoint(Vector3 p, bool world)
	{
		// Pixels count from the bottom-left, the same frame ScreenPointToRay takes, so a printed
		// point can be given back to click.
		if (world && Camera.main != null)
			p = p - Camera.main.transform.position;
		return Math.Round(Screen.width / 2f + p.x * Scale(world)) + "," + Math.Round(Screen.height / 2f + p.y * Scale(world));
	}

	static void Show(TextWriter output)
	{
		output.WriteLine("level " + Application.loadedLevelName);
		// Sprites of linked managers are world-placed through the camera, while other offsets are
		// UI pixels. Atlas rects are turned back into pixels by multiplying by 1024.
		foreach (SpriteManager sm in Object.FindObjectsOfType(typeof(SpriteManager)))
			foreach (Sprite s in sm.sprites.Where(s => !s.hidden))
				output.WriteLine("sprite " + s.client.name + " at " + ScreenPoint(s.client.transform.position + s.offset, sm is LinkedSpriteManager)
					+ " size " + Math.Round(s.width * Scale(sm is LinkedSpriteManager), 1) + "x" + Math.Round(s.height * Scale(sm is LinkedSpriteManager), 1)
					+ " atlas " + s.lowerLeftUV.x * 1024 + "," + s.lowerLeftUV.y * 1024 + " " + s.uvDimensions.x * 1024 + "x" + s.uvDimensions.y * 1024);
		var lamps = (beacon[])Object.FindObjectsOfType(typeof(beacon));
		// Particle i is printed with lamps[i]'s counts. FindObjectsOfType lists beacons in
		// creation order, so the order in which Game makes lamps decides which counts sit beside
		// which point.
		foreach (ParticleSystem ps in Object.FindObjectsOfType(typeof(ParticleSystem)))
			for (int i = 0; i < ps.particles.Length; i++)
				output.WriteLine("lamp at " + ScreenPoint(ps.particles[i].position, true) + " " + colourNames[Array.IndexOf(values.colors, ps.particles[i].color)] + " bugs " + lamps[i].bugCount + " circling " + lamps[i].bugsCircling);
		foreach (player p in Object.FindObjectsOfType(typeof(player)))
			output.WriteLine("lantern at " + ScreenPoint(p.transform.position, true) + " " + colourNames[p.currentColor] + " bugs " + p.bugCount);
		foreach (TextMesh t in Object.FindObjectsOfType(typeof(TextMesh)))
			output.WriteLine("text " + t.gameObject.name + " \"" + t.text + "\" at " + Math.Round(t.transform.position.x, 1) + "," + Math.Round(t.transform.position.y, 1));
		// Holds what the last frame's OnGUI pass drew, since Frame clears it just before that
		// pass.
		foreach (string l in Engine.gui)
			output.WriteLine("gui " + l);
	}
}
