// The start: plays the Unity player's part. It makes the first scene's object (a GameObject carrying
// UIStateManager), steps frames, and takes typed commands on standard input (see README).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;

/// <summary>
/// Commands are read one per input line; each finds a scene object, sends it NGUI-style messages or
/// reads it by reflection, then steps the simulation.
/// </summary>
static class Program
{
	static int Main(string[] args)
	{
		// The path is used only when the first argument is exactly "--save" and a second one
		// follows; otherwise the per-user local application data folder is used.
		string save = args.Length > 1 && args[0] == "--save" ? args[1]
			: Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "DrariTecRunner", "PlayerPrefs.json");
		Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(save)));
		// Set before the start component is added, so any prefs the game touches go to this file.
		PlayerPrefs.FilePath = save;

		Type start = GameType("UIStateManager");
		if (start == null)
		{
			Console.WriteLine("UIStateManager is not in the build yet: the game cannot start.");
			return 1;
		}
		// The half-second run lets the game start before any command is read.
		new GameObject("UIStateManager").AddComponent(start);
		Simulation.Run(0.5f);
		Console.WriteLine("started (save: " + save + ")");

		string line;
		while ((line = Console.ReadLine()) != null)
		{
			line = line.Trim();
			if (line.Length == 0 || line.StartsWith("#")) continue;
			// Splits at the first space only: "click Panel/Ok Button" gives command "click" and
			// argument "Panel/Ok Button".
			string[] words = line.Split(' ', 2);
			string arg = words.Length > 1 ? words[1].Trim() : "";
			try
			{
				switch (words[0])
				{
					// Invariant culture makes "wait 0.5" mean half a second under any locale.
					case "wait": Simulation.Run(float.Parse(arg, System.Globalization.CultureInfo.InvariantCulture)); break;
					case "click": Click(arg); break;
					case "drag": Drag(arg); break;
					case "press": Send(arg, "OnPress", true); break;
					case "release": Send(arg, "OnPress", false); break;
					// Key names ignore case, so "key escape" gives KeyCode.Escape.
					case "key": Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), arg, true)); Simulation.Step(); break;
					case "screen": Console.Write(Screen()); break;
					case "quit": Application.Quit(); return 0;
					default: Console.WriteLine("commands: wait SECONDS | click PATH | drag PATH DX DY | press PATH | release PATH | key KEYCODE | screen | quit"); break;
				}
			}
			catch (Exception e)
			{
				// A failing command, such as a bad number, an unknown key code or a drag with too
				// few words, is reported and the loop goes on to the next line.
				Console.WriteLine("error: " + e.Message);
			}
		}
		Application.Quit();
		return 0;
	}

	static Type GameType(string name)
	{
		// The array holding LoadGame's result is built before the loop, so the "Game" assembly is
		// loaded even when an already loaded one holds the type; the first match wins.
		foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies().Concat(new[] { LoadGame() }))
		{
			if (a == null) continue;
			// Assembly.GetType takes a full name, so the plain name matches only a type in the
			// global namespace.
			Type t = a.GetType(name);
			if (t != null) return t;
		}
		return null;
	}

	static Assembly LoadGame()
	{
		try { return Assembly.Load("Game"); } catch { return null; }
	}

	/// <summary>Finds an active object by path from a root, by a path's tail, or by name; "PATH#2" takes the second match.</summary>
	static GameObject FindObject(string path)
	{
		int nth = 1;
		int hash = path.LastIndexOf('#');
		// "Grid/Slot#3" gives path "Grid/Slot" and nth 3; a leading '#' or a non-number after it
		// keeps the whole text as the name, and the else resets nth because a failed TryParse sets
		// it to 0.
		if (hash > 0 && int.TryParse(path.Substring(hash + 1), out nth)) path = path.Substring(0, hash);
		else nth = 1;
		foreach (GameObject root in Simulation.SceneObjects)
		{
			foreach (Transform t in root.GetComponentsInChildren<Transform>())
			{
				// Matches on full path, own name, or a tail after '/', counted in traversal order
				// across all roots.
				if (t.gameObject.activeInHierarchy && (PathOf(t) == path || t.name == path || PathOf(t).EndsWith("/" + path)) && --nth == 0)
					return t.gameObject;
			}
		}
		return null;
	}

	static string PathOf(Transform t)
	{
		return t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;
	}

	static void Send(string path, string message, object value)
	{
		GameObject go = FindObject(path);
		if (go == null) { Console.WriteLine("no active object " + path); return; }
		go.SendMessage(message, value, SendMessageOptions.DontRequireReceiver);
		Simulation.Step();
	}

	static void Click(string path)
	{
		GameObject go = FindObject(path);
		if (go == null) { Console.WriteLine("no active object " + path); return; }
		Collider hit = go.GetComponent<Collider>();
		// A disabled collider blocks the click; an object with no collider at all is still
		// clicked.
		if (hit != null && !hit.enabled) { Console.WriteLine(path + " does not take touches now"); return; }
		go.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
		go.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
		go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
		Simulation.Step();
	}

	/// <summary>"PATH DX DY": what NGUI's camera sends for a drag on the object, OnPress(true), OnDrag(delta), OnPress(false).</summary>
	static void Drag(string arg)
	{
		string[] words = arg.Split(' ');
		// The last two words are DX and DY and the rest is the path: "List/Scroll View 0 -120"
		// drags "List/Scroll View" by (0, -120).
		string path = string.Join(" ", words, 0, words.Length - 2);
		Vector2 delta = new Vector2(float.Parse(words[words.Length - 2], System.Globalization.CultureInfo.InvariantCulture),
			float.Parse(words[words.Length - 1], System.Globalization.CultureInfo.InvariantCulture));
		GameObject go = FindObject(path);
		if (go == null) { Console.WriteLine("no active object " + path); return; }
		go.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
		go.SendMessage("OnDrag", delta, SendMessageOptions.DontRequireReceiver);
		go.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
		Simulation.Step();
	}

	static bool Is(Component c, string typeName)
	{
		// Compares simple names up the base chain; a generic type's name carries its arity, as in
		// "Immortal`1", hence the backtick test.
		for (Type t = c.GetType(); t != null; t = t.BaseType)
			if (t.Name == typeName || (t.IsGenericType && t.Name.StartsWith(typeName + "`"))) return true;
		return false;
	}

	static object Read(object o, string member)
	{
		// DeclaredOnly at each level lets the walk reach private members of base classes; a
		// property is tried before a field, and null means neither exists.
		for (Type t = o.GetType(); t != null; t = t.BaseType)
		{
			const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
			PropertyInfo p = t.GetProperty(member, flags);
			if (p != null) return p.GetValue(o);
			FieldInfo f = t.GetField(member, flags);
			if (f != null) return f.GetValue(o);
		}
		return null;
	}

	/// <summary>What a player would see: the panels up, and in a run the characters and items.</summary>
	static string Screen()
	{
		StringBuilder sb = new StringBuilder();
		sb.AppendLine(string.Format("-- time {0:0.00}s, timeScale {1}", Time.time, Time.timeScale));
		foreach (GameObject root in Simulation.SceneObjects.ToList())
		{
			if (root == null || !root.activeInHierarchy) continue;
			foreach (Component c in root.GetComponentsInChildren<Component>())
			{
				if (c == null || !c.gameObject.activeInHierarchy) continue;
				// A component is reported by the first branch it matches.
				if (Is(c, "UIStateManager")) sb.AppendLine("UI state " + Read(Read(c, "FSM"), "Current_State"));
				else if (Is(c, "UIPanelBase")) Panel(sb, c);
				else if (Is(c, "CharacterBehavior"))
				{
					tk2dSpriteAnimator anim = c.GetComponentInChildren<tk2dSpriteAnimator>();
					// Read finds GETCurrentState on the CharacterBehavior base; the clip shows "-"
					// when there is no animator or no current clip.
					sb.AppendLine(string.Format("{0} {1} at ({2:0.0},{3:0.0}) state {4} clip {5}", c.GetType().Name, c.name,
						c.transform.position.x, c.transform.position.y, Read(c, "GETCurrentState"),
						anim != null && anim.CurrentClip != null ? anim.CurrentClip.name : "-"));
				}
				else if (Is(c, "ItemBaseStatInfo") || Is(c, "BarricadeBaseInfo"))
				{
					sb.AppendLine(string.Format("{0} {1} at ({2:0.0},{3:0.0})", c.GetType().Name, c.name, c.transform.position.x, c.transform.position.y));
				}
			}
		}
		return sb.ToString();
	}

	static void Panel(StringBuilder sb, Component panel)
	{
		sb.AppendLine("[" + panel.GetType().Name + "] " + panel.name);
		foreach (Transform t in panel.GetComponentsInChildren<Transform>())
		{
			if (!t.gameObject.activeInHierarchy) continue;
			List<string> parts = new List<string>();
			UILabel label = t.GetComponent<UILabel>();
			// Disabled or fully transparent labels and sprites are left out.
			if (label != null && label.enabled && label.alpha > 0f) parts.Add("\"" + label.text + "\"");
			UISprite sprite = t.GetComponent<UISprite>();
			if (sprite != null && sprite.enabled && sprite.alpha > 0f) parts.Add("sprite " + sprite.spriteName);
			UI2DSprite picture = t.GetComponent<UI2DSprite>();
			if (picture != null && picture.enabled && picture.sprite2D != null) parts.Add("picture " + picture.sprite2D.name);
			UIProgressBar bar = t.GetComponent<UIProgressBar>();
			if (bar != null) parts.Add(string.Format("bar {0:0.00}", bar.value));
			UIButton button = t.GetComponent<UIButton>();
			// Without a UIButton, a UIEventListener still marks the object as a button.
			if (button != null) parts.Add(button.isEnabled ? "button" : "button (disabled)");
			else if (t.GetComponent<UIEventListener>() != null) parts.Add("button");
			// Only objects with something to show get a line, listed under their full scene path.
			if (parts.Count > 0) sb.AppendLine("  " + PathOf(t) + ": " + string.Join(", ", parts));
		}
	}
}
