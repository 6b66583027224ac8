// The host's part: starts the game, runs frames and turns typed commands into input, as the Unity player does.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public static class Host
{
	public static void Start(string prefsFile)
	{
		if (prefsFile != null) PlayerPrefs.Load(prefsFile);
		Scenes.Register();
		Engine.LoadFirstScene("StartScene");
	}

	// Runs one typed command; false once the game has ended.
	public static bool Run(string line)
	{
		Console.WriteLine("> " + line);
		string[] w = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0) return !Application.quit;
		try
		{
			switch (w[0])
			{
				case "wait": Wait(Number(w[1])); break;
				case "click": Click(w[1]); break;
				case "tap": Tap(w[1]); break;
				case "swipe": Swipe((int)Number(w[1]), (int)Number(w[2]), w[3]); break;
				case "drag": Drag(Number(w[1]), Number(w[2])); break;
				case "pinch": Pinch(Number(w[1])); break;
				case "key": Key(w[1]); break;
				case "answer": Answer(w[1]); break;
				case "look": Console.Write(Look()); break;
				case "quit": Application.Quit(); break;
				default: Console.WriteLine("[host] unknown command: " + w[0]); break;
			}
		}
		catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException || e is ArgumentException)
		{
			Console.WriteLine("[host] " + e.Message);
		}
		return !Application.quit;
	}

	static float Number(string text) { return float.Parse(text, CultureInfo.InvariantCulture); }

	// A scene object by name or "Root/Child" path; the newest root of that name, or of that name plus "(Clone)".
	public static GameObject Find(string path)
	{
		string[] parts = path.Split('/', 2);
		GameObject root = null;
		foreach (GameObject go in Engine.Objects)
		{
			if (go.transform.parent == null && (go.name == parts[0] || go.name == parts[0] + "(Clone)")) root = go;
		}
		if (root == null || parts.Length == 1) return root;
		Transform child = root.transform.Find(parts[1]);
		return child == null ? null : child.gameObject;
	}

	public static void Wait(float seconds) { Engine.RunSeconds(seconds); }

	// Calls the one public handler of the button script on the object (or the nearest parent that has one).
	public static void Click(string path)
	{
		GameObject go = OnScreen(path);
		if (go == null) return;
		for (Transform t = go.transform; t != null; t = t.parent)
		{
			foreach (MonoBehaviour mb in t.gameObject.GetComponents<MonoBehaviour>())
			{
				MethodInfo[] handlers = mb.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly);
				if (handlers.Length == 1 && handlers[0].GetParameters().Length == 0)
				{
					Engine.Call(mb, handlers[0].Name);
					Engine.Frame();
					return;
				}
			}
		}
		Console.WriteLine("[host] no button script on " + path);
	}

	// A touch held at the object's screen point, OnMouseDown, a frame, OnMouseUp, a frame.
	public static void Tap(string path)
	{
		GameObject go = OnScreen(path);
		if (go == null) return;
		Vector2 point = Camera.main.WorldToScreenPoint(go.transform.position);
		Input.SetTouches(new Touch { position = point, phase = TouchPhase.Began });
		Send(go, "OnMouseDown");
		Engine.Frame();
		Input.SetTouches(new Touch { position = point, phase = TouchPhase.Ended });
		Send(go, "OnMouseUp");
		Engine.Frame();
	}

	static void Send(GameObject go, string message)
	{
		foreach (MonoBehaviour mb in go.GetComponents<MonoBehaviour>()) Engine.Call(mb, message);
	}

	// Presses the board at world cell (x, y) and releases one cell towards the direction.
	public static void Swipe(int x, int y, string direction)
	{
		Vector3 to = new Vector3(x, y, 0f);
		switch (direction)
		{
			case "up": to.y += 1; break;
			case "down": to.y -= 1; break;
			case "left": to.x -= 1; break;
			case "right": to.x += 1; break;
			default: throw new ArgumentException("direction is up, down, left or right");
		}
		Input.SetMouse(Camera.main.WorldToScreenPoint(new Vector3(x, y, 0f)), true, false);
		Engine.Frame();
		Input.SetMouse(Camera.main.WorldToScreenPoint(to), false, true);
		Engine.Frame();
	}

	public static void Drag(float dx, float dy)
	{
		Vector2 start = new Vector2(Screen.width / 2f, Screen.height / 2f);
		Vector2 delta = new Vector2(dx, dy);
		Input.SetTouches(new Touch { position = start, phase = TouchPhase.Began });
		Engine.Frame();
		Input.SetTouches(new Touch { position = start + delta, deltaPosition = delta, phase = TouchPhase.Moved });
		Engine.Frame();
		Input.SetTouches(new Touch { position = start + delta, phase = TouchPhase.Ended });
		Engine.Frame();
		Engine.Frame();
	}

	// Two fingers 400 px apart close by d pixels (a negative d spreads them).
	public static void Pinch(float d)
	{
		float x = Screen.width / 2f, y = Screen.height / 2f, half = 200f - d / 2f;
		Input.SetTouches(
			new Touch { position = new Vector2(x - half, y), deltaPosition = new Vector2(d / 2f, 0f), phase = TouchPhase.Moved, fingerId = 0 },
			new Touch { position = new Vector2(x + half, y), deltaPosition = new Vector2(-d / 2f, 0f), phase = TouchPhase.Moved, fingerId = 1 });
		Engine.Frame();
		Engine.Frame();
	}

	public static void Key(string name)
	{
		if (name != "escape") throw new ArgumentException("the only key is escape");
		Input.PressKey(KeyCode.Escape);
		Engine.Frame();
	}

	public static void Answer(string word)
	{
		if (!NativeDialogs.IsOpen)
		{
			Console.WriteLine("[host] no dialog is open");
			return;
		}
		NativeDialogs.Answer((MNDialogResult)Enum.Parse(typeof(MNDialogResult), word.ToUpperInvariant()));
		Engine.Frame();
	}

	static GameObject OnScreen(string path)
	{
		GameObject go = Find(path);
		if (go == null || !go.activeInHierarchy || !Visible(go))
		{
			Console.WriteLine("[host] " + path + " is not on screen");
			return null;
		}
		return go;
	}

	// Hidden when the nearest canvas above it is disabled.
	static bool Visible(GameObject go)
	{
		for (Transform t = go.transform; t != null; t = t.parent)
		{
			Canvas canvas = t.gameObject.GetComponent<Canvas>();
			if (canvas != null) return canvas.enabled;
		}
		return true;
	}

	static string PathOf(GameObject go)
	{
		return go.transform.parent == null ? go.name : PathOf(go.transform.parent.gameObject) + "/" + go.name;
	}

	// The scene, the enabled canvases, the active texts, and the active sprites with position and animator state.
	public static string Look()
	{
		StringBuilder sb = new StringBuilder("scene " + Application.loadedLevelName + "\n");
		int tiles = 0;
		foreach (GameObject go in Engine.Objects)
		{
			if (!go.activeInHierarchy || !Visible(go)) continue;
			Animator animator = go.GetComponent<Animator>();
			string state = animator == null || animator.state == "" ? "" : " " + animator.state;
			if (go.GetComponent<Canvas>() != null) sb.Append("canvas " + PathOf(go) + "\n");
			if (go.GetComponent<Text>() != null) sb.Append("text " + PathOf(go) + ": " + go.GetComponent<Text>().text + "\n");
			if (go.GetComponent<Image>() != null) sb.Append("image " + PathOf(go) + state + "\n");
			SpriteRenderer sprite = go.GetComponent<SpriteRenderer>();
			if (sprite == null || !sprite.enabled) continue;
			if (go.name.StartsWith("Tile")) tiles++;
			else sb.Append("sprite " + PathOf(go) + " " + go.transform.position + state + (sprite.color.r < 1f ? " grey" : "") + "\n");
		}
		if (tiles > 0) sb.Append(tiles + " tiles\n");
		return sb.ToString();
	}
}
