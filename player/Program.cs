// The start: plays the engine's part for the game's scripts. Reads commands from FILE or standard input.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// Drives the game headless from a script of text commands, one per line. Each command becomes an
/// input event, a message sent to a scene object or a reflected call into the game's code, followed
/// by at least one engine frame. Run dispatches each command, and what a command returns is written
/// to the console. Show reports what the game currently displays. Arg turns command words into
/// typed values for Send and Call, and a failing command prints an error without stopping the loop.
/// </summary>
public static class Program
{
	public static int Main(string[] args)
	{
		TextReader input = args.Length > 0 ? new StreamReader(args[0]) : Console.In;
		Scenes.Start();
		string line;
		// The loop ends when the game asks to quit or the input runs out, whichever comes first.
		while (!Engine.QuitRequested && (line = input.ReadLine()) != null)
		{
			line = line.Trim();
			if (line.Length == 0 || line.StartsWith("#"))
				continue;
			try
			{
				Console.Write(Run(line));
			}
			catch (Exception e)
			{
				// Methods run through reflection throw their exception wrapped in another one, so
				// the inner message is the one reported.
				Console.WriteLine("error: " + (e.InnerException ?? e).Message);
			}
		}
		return 0;
	}

	// Runs one command and gives back what it printed.
	public static string Run(string line)
	{
		// Any run of whitespace separates words, so "frames   3" splits into two words.
		string[] w = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
		switch (w[0])
		{
			case "frames": Engine.RunFrames(int.Parse(w[1])); return "";
			case "touch": Finger(w, true); return "";
			// Drag sets the same pressed pointer as touch; moving it while it is held down is what
			// makes it a drag.
			case "drag": Finger(w, true); return "";
			case "release": Finger(w, false); return "";
			case "key": Engine.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), w[1])); Engine.RunFrames(1); return "";
			case "click": Click(string.Join(" ", w.Skip(1))); return "";
			case "guiclick": Engine.ClickGUIButton(string.Join(" ", w.Skip(1))); Engine.RunFrames(1); return "";
			case "send": Send(w); return "";
			case "call": return Call(w);
			case "show": return Show();
		}
		return "unknown command: " + w[0] + "\n";
	}

	static void Finger(string[] w, bool down)
	{
		Engine.SetMouse(new Vector2(F(w[1]), F(w[2])), down);
		Engine.RunFrames(1);
	}

	static float F(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

	static GameObject Find(string path)
	{
		GameObject go = GameObject.Find(path);
		if (go == null)
			throw new ArgumentException("no object " + path);
		return go;
	}

	public static void Click(string path)
	{
		GameObject go = Find(path);
		go.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
		go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
		go.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
		Engine.RunFrames(1);
	}

	// the path may hold spaces: it is the longest run of words naming an object, METHOD [ARG] follow
	static void Send(string[] w)
	{
		// Tries the longest candidate path first. For "send A B Foo 3", n starts at 3 and tries "A
		// B Foo"; if no such object exists it tries "A B", so Foo becomes the method and "3" its
		// argument.
		int n = w.Length - 2;
		while (n > 1 && GameObject.Find(string.Join(" ", w, 1, n)) == null)
			n--;
		// If even the one-word path names no object, Find throws.
		GameObject go = Find(string.Join(" ", w, 1, n));
		string method = w[n + 1];
		if (w.Length > n + 2)
			go.SendMessage(method, Arg(string.Join(" ", w.Skip(n + 2)), null), SendMessageOptions.RequireReceiver);
		else
			go.SendMessage(method, SendMessageOptions.RequireReceiver);
		Engine.RunFrames(1);
	}

	// A public static method of the game's own code, with its arguments converted from text.
	static string Call(string[] w)
	{
		int dot = w[1].LastIndexOf('.');
		Type type = typeof(CLevelInit).Assembly.GetType(w[1].Substring(0, dot));
		if (type == null)
			throw new ArgumentException("no type " + w[1].Substring(0, dot));
		string name = w[1].Substring(dot + 1);
		string[] a = w.Skip(2).ToArray();
		// Among the overloads that accept this many arguments, the one with the fewest parameters
		// wins.
		MethodInfo m = type.GetMethods(BindingFlags.Public | BindingFlags.Static)
			.Where(x => x.Name == name && a.Length <= x.GetParameters().Length && a.Length >= x.GetParameters().Count(p => !p.IsOptional))
			.OrderBy(x => x.GetParameters().Length).FirstOrDefault();
		if (m == null)
			throw new ArgumentException("no method " + w[1]);
		ParameterInfo[] ps = m.GetParameters();
		object[] values = new object[ps.Length];
		for (int i = 0; i < ps.Length; i++)
			values[i] = i < a.Length ? Arg(a[i], ps[i].ParameterType) : ps[i].DefaultValue;
		object result = m.Invoke(null, values);
		Engine.RunFrames(1);
		// A void method prints nothing; any other method prints its result, even a null one.
		return m.ReturnType == typeof(void) ? "" : "= " + result + "\n";
	}

	static object Arg(string s, Type t)
	{
		if (t == null)
		{
			float f;
			if (float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out f))
				return s.Contains(".") ? (object)f : (object)(int)f;
			return s == "true" || s == "false" ? (object)(s == "true") : s;
		}
		if (t.IsEnum) return Enum.Parse(t, s);
		if (t == typeof(string)) return s;
		// The word null passes a null object; any other text must name an existing object, or the
		// call throws.
		if (t == typeof(GameObject)) return s == "null" ? null : Find(s);
		if (t == typeof(Vector3))
		{
			// A vector is written as three comma-separated numbers with no spaces, such as
			// "1,0,2.5".
			float[] v = s.Split(',').Select(F).ToArray();
			return new Vector3(v[0], v[1], v[2]);
		}
		return Convert.ChangeType(s, t, CultureInfo.InvariantCulture);
	}

	// What the game shows: scene, turn state, characters, labels.
	public static string Show()
	{
		var o = new System.Text.StringBuilder();
		o.AppendLine("scene: " + Application.loadedLevelName);
		// The turn line appears only when a turn manager is in the scene.
		if (Object.FindObjectOfType(typeof(CTurnManager)) != null)
			o.AppendLine("turn: " + CTurnManager.GetCurrentTurn() + " state: " + CTurnManager.GetCurrState());
		foreach (CCharacter c in Object.FindObjectsOfType(typeof(CCharacter)))
		{
			CCharData d = c.GetCharDataComponent();
			Vector3 p = c.transform.position;
			o.AppendLine(string.Format(CultureInfo.InvariantCulture, "char {0} ({1:F1},{2:F1},{3:F1}) AP {4} HP {5} {6}",
				c.name, p.x, p.y, p.z, d.GetCurrAP(), d.GetHP(), c.GetCurrState()));
		}
		foreach (UILabel l in Object.FindObjectsOfType(typeof(UILabel)))
			if (l.enabled && !string.IsNullOrEmpty(l.text))
				o.AppendLine("label " + l.name + ": " + l.text.Replace("\n", " | "));
		foreach (CGUICoverInfo c in Object.FindObjectsOfType(typeof(CGUICoverInfo)))
			o.AppendLine("cover marker: " + c.m_Bcg.color + " at " + c.transform.localPosition);
		// the level's objects that come and go: loot boxes, graphics variants, blinking zones, camera effects
		foreach (Behaviour b in Object.FindObjectsOfType(typeof(Behaviour)))
			if (b is CLootBox || b is CEnhancedGFXFeature || (b is CGUIDatapadBlinkingZone || b is PostColorsExt) && b.enabled)
				o.AppendLine(string.Format(CultureInfo.InvariantCulture, "shown {0} {1} ({2:F0},{3:F0}){4}", b.GetType().Name, b.name,
					b.transform.position.x, b.transform.position.z, b is CGUIDatapadBlinkingZone ? " alpha " + b.renderer.material.color.a.ToString("F2", CultureInfo.InvariantCulture) : ""));
		foreach (string g in Engine.GUILabels)
			o.AppendLine("gui: " + g.Replace("\n", " | "));
		return o.ToString();
	}
}
