// Example host: does the Unity player's part for this game on the stand-ins in stubs/. It builds the
// title (level 0) and game (level 1) scenes, runs frames, feeds the commands typed on standard input
// (tap, click, wait, key) and prints the screen as text after each. Art and sound are blank
// placeholders: empty sprites, and AudioClips that have only a name.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using static System.FormattableString;

public class Host {

	//ボタン: 押し始めにコライダーの下にあるもの、離した時にクリック
	readonly List<(BoxCollider collider, Action click)> buttons = new List<(BoxCollider, Action)>();
	/// <summary>
	/// The AudioSources of the two sound controllers; Screen reads the music clip's name and the
	/// effects' one-shots from them.
	/// </summary>
	readonly AudioSource music, effects;
	public bool quit;

	static void Main()
	{
		var host = new Host();
		Console.WriteLine(host.Screen());
		// Reading stops at end of input or once quit is set by Application.quitting; quit is
		// tested first, so no line is read after quitting.
		for (string line; !host.quit && (line = Console.ReadLine()) != null; ) Console.WriteLine(host.Run(line));
		if (host.quit) Console.WriteLine("quit");
	}

	/// <summary>
	/// BuildLevel must be set before Engine.Load(0), which calls it. The two controllers are made
	/// first, outside a build, so their Awake runs at once and marks them DontDestroyOnLoad, and
	/// Load keeps them while it clears the scene.
	/// </summary>
	public Host()
	{
		Engine.BuildLevel = Build;
		Application.quitting += () => quit = true;
		music = Controller<BackgroundMusicController>("music");
		effects = Controller<EffectMusicController>("effects");
		Engine.Load(0);
	}

	/// <summary>
	/// The AudioSource goes on before T because AddComponent wakes T at once here, and T's Awake
	/// fetches the source with GetComponent.
	/// </summary>
	static AudioSource Controller<T>(string name) where T : MonoBehaviour, new()
	{
		var go = new GameObject(name);
		var source = go.AddComponent<AudioSource>();
		go.AddComponent<T>();
		return source;
	}

	public string Run(string command)
	{
		// RemoveEmptyEntries lets extra spaces through; an empty line gives null, which falls to
		// the default and returns the usage text instead of a screen.
		var w = command.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		switch (w.FirstOrDefault())
		{
		case "tap":
			// Any other argument count taps the screen centre, (320, 480), which is the world
			// origin.
			if (w.Length == 3) Tap(Number(w[1]), Number(w[2])); else Tap(320, 480);
			break;
		case "click" when w.Length == 2:
			// The first active object with that name; an unknown name gives (-1, -1), off screen,
			// so the tap runs its frames and hits nothing.
			var button = Engine.objects.FirstOrDefault(g => g.name == w[1] && g.activeInHierarchy);
			// Adding half the screen undoes Camera.ScreenToWorldPoint: a button at world (0, -100)
			// is tapped at screen (320, 380).
			var p = button == null ? new Vector3(-1, -1) : button.transform.position + new Vector3(320, 480);
			Tap(p.x, p.y);
			break;
		case "wait" when w.Length == 2:
			// Sixty frames a second, rounded: wait 0.25 runs 15 frames, wait 0.02 runs one. With
			// Time.timeScale 0 the frames still run but game time does not advance.
			for (int i = (int)Math.Round(Number(w[1]) * 60); i > 0; i--) Frame();
			break;
		case "key" when w.Length == 2 && w[1] == "escape":
			// Escape is held for exactly one frame, so GetKeyDown is true in that frame only.
			Input.keysHeld.Add(KeyCode.Escape);
			Frame();
			Input.keysHeld.Clear();
			break;
		default:
			return "commands: tap [X Y] | click NAME | wait SECONDS | key escape";
		}
		return Screen();
	}

	/// <summary>
	/// Invariant culture keeps the decimal point a dot whatever the machine's locale; text that is
	/// not a number throws FormatException.
	/// </summary>
	static float Number(string s) => float.Parse(s, CultureInfo.InvariantCulture);

	void Frame()
	{
		if (!quit) Engine.Frame();
	}

	// 画面外のタップは何にも届かない
	void Tap(float x, float y)
	{
		// A tap off the 640 x 960 screen leaves the pointer where it was and never holds the
		// button, so its three frames pass with no press and no button found.
		bool inside = x >= 0 && x <= 640 && y >= 0 && y <= 960;
		if (inside) Input.mousePosition = new Vector3(x, y);
		// The first frame sees the pointer moved but not held; the next sees it held, where
		// GetMouseButtonDown is true; the last sees it released, where GetMouseButtonUp is true.
		Frame();
		// The button is chosen now, from colliders enabled and active before the press frame; it
		// is clicked after the release frame even if that press changed it.
		var point = Camera.main.ScreenToWorldPoint(Input.mousePosition);
		var pressed = buttons.FirstOrDefault(b => inside && b.collider.enabled && b.collider.gameObject.activeInHierarchy
			&& Engine.Overlaps(b.collider, point, Vector3.zero));
		Input.mouseHeld = inside;
		Frame();
		Input.mouseHeld = false;
		Frame();
		// When nothing was hit, pressed is the default tuple and its null click is skipped.
		pressed.click?.Invoke();
	}

	public string Screen()
	{
		// GameControl exists only in the game level, so any other level prints as title.
		var state = Application.loadedLevel == 1 ? GameControl.Instance.gameState.ToString() : "title";
		var lines = new List<string> { Invariant($"level {Application.loadedLevel} | {state} | time {Time.timeScale} | volume {AudioListener.volume} | music {music.clip?.name ?? "-"}") };
		if (effects.oneShots.Count > 0) lines.Add("sounds: " + string.Join(" ", effects.oneShots.Select(c => c.name)));
		// One-shots are cleared after printing, so each screen lists the sounds played since the
		// one before.
		effects.oneShots.Clear();
		foreach (var g in Engine.objects.Where(g => g.activeInHierarchy))
		{
			var p = g.transform.position;
			var sprite = g.GetComponent<tk2dSprite>();
			var text = g.GetComponent<tk2dTextMesh>();
			var sliced = g.GetComponent<tk2dSlicedSprite>();
			var anim = g.GetComponent<tk2dSpriteAnimator>();
			// Hidden: objects whose centre lies off screen (such as pauseview at x -1000), objects
			// with no tk2d component, and sprites whose alpha is 0 or less, such as a fade not yet
			// started. With no tk2dSprite the alpha test is null and hides nothing.
			if (Math.Abs(p.x) > 320 || Math.Abs(p.y) > 480 || sprite == null && text == null && sliced == null && anim == null || sprite?.color.a <= 0) continue;
			var line = Invariant($"{g.name} ({(int)Math.Round(p.x)}, {(int)Math.Round(p.y)})");
			if (text != null) line += " \"" + text.text + "\"";
			if (sliced != null) line += " sprite " + sliced.spriteName;
			if (anim?.clipName != null) line += " anim " + anim.clipName;
			// Partly faded sprites show alpha to one decimal, e.g. 0.1 early in a fade.
			if (sprite?.color.a < 1) line += Invariant($" alpha {Math.Round(sprite.color.a, 1)}");
			lines.Add(line);
		}
		return string.Join("\n", lines);
	}

	void Build(int level)
	{
		// The previous level's objects are gone by now, so their buttons must not stay tappable.
		buttons.Clear();
		if (level == 0) Title(); else Game();
	}

	static GameObject Make(string name, float x, float y, Transform parent = null)
	{
		var go = new GameObject(name);
		// Parent is set before localPosition, so x and y are relative to the parent.
		go.transform.parent = parent;
		go.transform.localPosition = new Vector3(x, y);
		return go;
	}

	static GameObject Sprite(string name, float x, float y, Transform parent = null)
	{
		var go = Make(name, x, y, parent);
		go.AddComponent<tk2dSprite>();
		return go;
	}

	static tk2dTextMesh Text(string name, float x, float y, Transform parent, string text = "")
	{
		var mesh = Make(name, x, y, parent).AddComponent<tk2dTextMesh>();
		mesh.text = text;
		return mesh;
	}

	BoxCollider Button(GameObject go, float width, float height, Action click)
	{
		var collider = go.AddComponent<BoxCollider>();
		collider.size = new Vector3(width, height);
		// Tap takes the first overlapping entry, so where boxes overlap, the one registered first
		// wins.
		buttons.Add((collider, click));
		return collider;
	}

	/// <summary>
	/// Unlike Button, this adds no entry to buttons, so taps never reach it; the box only meets
	/// other triggers.
	/// </summary>
	static void Trigger(GameObject go, float width, float height, string tag)
	{
		go.tag = tag;
		go.AddComponent<BoxCollider2D>().size = new Vector3(width, height);
	}

	static AudioClip Clip(string name) => new AudioClip { name = name };

	static tk2dSprite Fade()
	{
		var fade = Sprite("fade", 0, 0).GetComponent<tk2dSprite>();
		// Black at alpha 0, so Screen hides it until a script raises the alpha.
		fade.color = new Color(0, 0, 0, 0);
		return fade;
	}

	//タイトル
	void Title()
	{
		// Build runs while Engine is building, so no Awake or OnEnable fires until it returns;
		// fields set after AddComponent, here and in Game, are already in place when the scripts
		// wake.
		var coin = Clip("SE_Coin");
		Sprite("logo", 0, 250).AddComponent<ChangeScale>().BGM_Title = Clip("BGM_Title");
		var start = Sprite("start", 0, -100).AddComponent<StartGame>();
		var help = Sprite("help", 0, -220).AddComponent<Help>();
		var sound = Make("sound", 260, 420).AddComponent<SoundControl>();
		var howto = Sprite("howto", 0, 0);
		howto.AddComponent<tk2dTextMesh>().text = "HOW TO PLAY: tap to stop the falling platform, never above the last one";
		// Inactive from the start, so Load does not wake it and Screen does not print it.
		howto.SetActive(false);
		start.View = Fade();
		start.SE_Coin = coin;
		help.HelpView = howto.transform;
		help.SE_Coin = coin;
		// Help gets the colliders of the start and sound buttons as well as its own button.
		help.start = Button(start.gameObject, 240, 80, start.StartClick);
		help.sound = Button(sound.gameObject, 80, 80, sound.SoundOnOff);
		Button(help.gameObject, 240, 80, help.NeedHelp);
		sound.sound = sound.gameObject.AddComponent<tk2dSlicedSprite>();
	}

	//ゲーム
	void Game()
	{
		var coin = Clip("SE_Coin");
		var control = Make("control", 0, 0).AddComponent<GameControl>();
		var tutorial = Sprite("tutorial", 0, 0);
		tutorial.AddComponent<ChangeHelp>();
		control.MainHelp = tutorial.transform;
		var bg1 = Sprite("bg1", 0, 0).AddComponent<BgMove>();
		var bg2 = Sprite("bg2", 1280, 0).AddComponent<BgMove>();
		Sprite("cloud", 0, 300).AddComponent<CloudMove>();
		Sprite("lava", 0, -440).AddComponent<MagmaBG>();
		Sprite("block", -250, 232).AddComponent<Road2Move>();
		// 116 + 3 * 158 = 590, past the screen's right edge at 320, so it starts unprinted; its 4
		// x 960 trigger spans the whole screen height.
		var goal = Sprite("goal", 116 + 3 * 158, 0);
		goal.AddComponent<Road2Move>();
		Trigger(goal, 4, 960, "Finish");

		var platform = Sprite("platform", 0, 0);
		// A template, kept out of the scene and copied in by Instantiate along with its change
		// child; road and the spawner refer to this template.
		platform.prefab = true;
		var road = platform.AddComponent<Road>();
		Trigger(platform, 120, 40, "Road");
		// A thin trigger 26 above the platform's centre, parented so it moves and is copied with
		// it.
		Trigger(Make("change", 0, 26, platform.transform), 120, 12, "Change");

		var back = Fade().gameObject.AddComponent<BackToTitle>();
		back.View = back.GetComponent<tk2dSprite>();
		back.SE_Coin = coin;
		// Parked at y 1200, off screen; its texts and buttons hang from it as children.
		var result = Sprite("result", 0, 1200);
		var ending = result.AddComponent<Ending>();
		ending.nowScore = Text("now", 0, 200, result.transform);
		ending.top1Score = Text("top1", 0, 100, result.transform);
		ending.top2Score = Text("top2", 0, 40, result.transform);
		ending.top3Score = Text("top3", 0, -20, result.transform);
		ending.NewRecord = Text("newrecord", 0, 300, result.transform, "NEW RECORD").transform;
		Button(Sprite("back", -120, -250, result.transform), 200, 80, back.BackClick);
		Button(Sprite("retry", 120, -250, result.transform), 200, 80, back.TryAgain);

		// 50 above the block at y 232, the same height over a landing that the tests check.
		var runner = Make("runner", -250, 282);
		runner.AddComponent<tk2dSpriteAnimator>();
		Trigger(runner, 40, 40, "Player");
		var player = runner.AddComponent<Player>();
		player.road = road;
		player.bg1 = bg1;
		player.bg2 = bg2;
		player.EndingView = result;
		player.Score = Text("score", 220, 440, null, "0");
		player.SE_Foot_L = Clip("SE_Foot_L");
		player.SE_Foot_R = Clip("SE_Foot_R");
		player.BGM_InGame = Clip("BGM_InGame");
		player.SE_Death = Clip("SE_Death");
		player.SE_Fall = Clip("SE_Fall");
		player.SE_Stop = Clip("SE_Stop");
		player.BGM_Result = Clip("BGM_Result");
		Make("spawner", 0, 0).AddComponent<RoadControl>().roadPrefab = road;

		// Off screen at x 340, just right of the edge.
		var magma = Make("lavaspawn", 340, -420).AddComponent<MagmaControl>();
		magma.magma1Prefab = LavaBall("lava1");
		magma.magma2Prefab = LavaBall("lava2");
		magma.maPos = magma.transform;
		// A 1280-wide trigger along the bottom, tagged like the lava balls.
		Trigger(Make("bottom", 0, -460), 1280, 40, "Magma");

		var pause = Sprite("pause", -270, 430).AddComponent<Pause>();
		pause.PauseButton = Button(pause.gameObject, 80, 80, pause.PauseGame);
		pause.SE_Coin = coin;
		// Parked at x -1000, off screen, with its resume and title buttons as children.
		var view = Sprite("pauseview", -1000, 0);
		pause.PauseView = view.transform;
		Button(Sprite("resume", 0, 80, view.transform), 240, 80, pause.BackToGame);
		// Same handler as the result's back button.
		Button(Sprite("title", 0, -80, view.transform), 240, 80, back.BackClick);
	}

	static Transform LavaBall(string name)
	{
		var ball = Sprite(name, 0, 0);
		// Out of the scene like platform; MagmaControl gets only its transform.
		ball.prefab = true;
		ball.AddComponent<MagmaMove>();
		Trigger(ball, 40, 40, "Magma");
		return ball.transform;
	}
}
