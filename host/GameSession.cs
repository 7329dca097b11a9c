using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;

/// <summary>
/// Stands in for the Unity player: builds the scene, runs frames of 1/60 s and plays device lines.
/// Screen coordinates are Unity's: pixels, x from the left, y from the bottom.
/// </summary>
public class GameSession {
	public const float FrameTime = 1f / 60;
	public const int DragFrames = 10;
	bool quit;

	public GameSession(string prefsFile, int width, int height, int seed) {
		EngineHost.Reset();
		EngineHost.SetScreen(width, height);
		EngineHost.SetPrefsFile(prefsFile);
		UnityEngine.Random.InitState(seed);
		SceneBuilder.Build();
		Frame();
	}

	/// <summary>True once the game asked to quit (Application.Quit) or Quit() ran.</summary>
	public bool Ended { get { return quit || EngineHost.QuitRequested; } }

	static Device Dev { get { return EngineHost.Device; } }

	/// <summary>One frame; an opened URL leaves the app and the player comes back after it.</summary>
	public void Frame() {
		if (Ended) return;
		EngineHost.RunFrame(FrameTime);
		if (!EngineHost.UrlOpened) return;
		EngineHost.UrlOpened = false;
		EngineHost.SetPause(true);
		EngineHost.SetFocus(false);
		EngineHost.SetPause(false);
		EngineHost.SetFocus(true);
	}

	public void Wait(float seconds) {
		for (int i = (int)Math.Round(seconds * 60); i > 0 && !Ended; i--) Frame();
	}

	/// <summary>Runs one device line; look prints, others play the device and run frames.</summary>
	public void Run(string line) {
		line = line.Trim();
		if (line.Length == 0 || line.StartsWith("#") || Ended) return;
		string[] a = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
		try {
			switch (a[0]) {
				case "wait": Wait(F(a[1])); break;
				case "key": Key((KeyCode)Enum.Parse(typeof(KeyCode), a[1], true)); break;
				case "axis": Dev.horizontal = F(a[1]); break;
				case "tap": Tap(F(a[1]), F(a[2])); break;
				case "drag": Drag(F(a[1]), F(a[2]), F(a[3]), F(a[4])); break;
				case "press": Press(a[1]); break;
				case "look": Console.Write(Look()); break;
				case "quit": Quit(); break;
				default: Console.WriteLine("bad line: " + line); break;
			}
		} catch (Exception e) when (e is FormatException || e is ArgumentException || e is IndexOutOfRangeException) {
			Console.WriteLine("bad line: " + line);
		}
	}

	static float F(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

	/// <summary>The key is held for one frame and released the next. Space and Escape also drive
	/// the "Jump" and "Cancel" buttons, as in Unity's default input settings, where JoystickButton1
	/// (the TV remote's Menu) is Cancel's alternate.</summary>
	public void Key(KeyCode k) {
		Dev.keys.Add(k);
		Dev.jump = k == KeyCode.Space;
		Dev.cancel = k == KeyCode.Escape || k == KeyCode.JoystickButton1;
		Frame();
		Dev.keys.Remove(k);
		Dev.jump = Dev.cancel = false;
		Frame();
	}

	/// <summary>A finger (touch 0) and mouse button 0 go down at the point for one frame and up the next.</summary>
	public void Tap(float x, float y) { Drag(x, y, x, y, 0); }

	/// <summary>Down at the first point, moved over DragFrames frames to the second, up there.</summary>
	public void Drag(float x1, float y1, float x2, float y2, int steps = DragFrames) {
		Vector2 from = new Vector2(x1, y1), to = new Vector2(x2, y2), prev = from;
		Pointer(from, Vector2.zero, TouchPhase.Began, true);
		for (int i = 1; i <= steps; i++) {
			Vector2 p = Vector2.Lerp(from, to, (float)i / steps);
			Pointer(p, p - prev, TouchPhase.Moved, true);
			prev = p;
		}
		Pointer(to, Vector2.zero, TouchPhase.Ended, false);
		Dev.touches.Clear();
	}

	void Pointer(Vector2 p, Vector2 delta, TouchPhase phase, bool down) {
		Dev.mousePosition = new Vector3(p.x, p.y, 0);
		Dev.mouseButtons[0] = down;
		Dev.touches.Clear();
		Dev.touches.Add(new Touch { fingerId = 0, position = p, deltaPosition = delta, phase = phase, tapCount = 1 });
		Frame();
	}

	/// <summary>Presses the first active EZGUI button named so, then runs a frame.</summary>
	public void Press(string name) {
		foreach (GameObject go in ActiveObjects()) {
			if (go.name != name) continue;
			UIButton b = go.GetComponent<UIButton>();
			UIButton3D b3 = go.GetComponent<UIButton3D>();
			if (b == null && b3 == null) continue;
			if (b != null) b.Press(); else b3.Press();
			Frame();
			return;
		}
		Console.WriteLine("press: no active button " + name);
	}

	/// <summary>"screen: NAME", then "objectName: text" for every active SpriteText with text,
	/// in hierarchy order; line breaks in texts are shown as \n.</summary>
	public string Look() {
		StringBuilder sb = new StringBuilder();
		GameEngine ge = GameEngine.instance;
		sb.Append("screen: ").Append(ge != null && ge.guiController != null ? ge.guiController.getCurrentScreen().ToString() : "none").Append('\n');
		foreach (GameObject go in ActiveObjects()) {
			SpriteText t = go.GetComponent<SpriteText>();
			if (t != null && !string.IsNullOrEmpty(t.Text))
				sb.Append(go.name).Append(": ").Append(t.Text.Replace("\n", "\\n")).Append('\n');
		}
		return sb.ToString();
	}

	/// <summary>Active scene objects in hierarchy order: roots in creation order, children depth first.</summary>
	static IEnumerable<GameObject> ActiveObjects() {
		List<GameObject> all = new List<GameObject>();
		foreach (GameObject root in Roots())
			if (root.activeInHierarchy) Collect(root.transform, all);
		return all;
	}

	static void Collect(Transform t, List<GameObject> all) {
		all.Add(t.gameObject);
		for (int i = 0; i < t.childCount; i++)
			if (t.GetChild(i).gameObject.activeSelf) Collect(t.GetChild(i), all);
	}

	static IEnumerable<GameObject> Roots() {
		return UnityEngine.SceneManagement.SceneManager.GetActiveScene().GetRootGameObjects();
	}

	/// <summary>Quits as the app does: OnApplicationQuit, then the prefs are saved. Runs once.</summary>
	public void Quit() {
		if (quit) return;
		quit = true;
		EngineHost.Quit();
	}
}
