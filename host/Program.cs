/*
 * Drives the game from text commands on standard input. Start resets the Engine, registers the
 * scenes, asks for the title scene and runs one frame with no keys. Main then hands each input
 * line to Command until input ends or the game asks to quit. Each command runs whole frames
 * through Engine.Frame with a set of held keys, and show prints an object's state by reflection.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Plays the engine's part: loads the title, then runs frames while it reads commands, one a line:
/// wait S | hold KEYS S | press KEYS | show NAME (KEYS: KeyCode names joined by +).
/// </summary>
public static class Program
{
	public static void Main()
	{
		Start();
		string line;
		while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
		{
			Command(line);
		}
		if (Engine.QuitRequested) Engine.Output("The game quit.");
	}

	public static void Start(string scene = "title")
	{
		Engine.Reset();
		Scenes.Register();
		Application.LoadLevel(scene);
		Engine.Frame(new KeyCode[0]);
	}

	public static void Command(string line)
	{
		string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		switch (words.FirstOrDefault())
		{
			case "wait": Run(new KeyCode[0], Seconds(words[1])); break;
			case "hold": Run(Keys(words[1]), Seconds(words[2])); break;
			// A press lasts the single frame that Run's minimum gives, so GetKeyDown sees it once.
			case "press": Run(Keys(words[1]), 0); break;
			case "show": Show(line.Substring(5).Trim()); break;
			case null: break;
			default: Engine.Output("Unknown command: " + line); break;
		}
	}

	static float Seconds(string text) { return float.Parse(text, CultureInfo.InvariantCulture); }

	/// <summary>
	/// Names are matched without regard to case, so "leftarrow+space" gives LeftArrow and Space.
	/// </summary>
	static KeyCode[] Keys(string text) { return text.Split('+').Select(k => Enum.Parse<KeyCode>(k, true)).ToArray(); }

	static void Run(KeyCode[] keys, float seconds)
	{
		// At 60 frames a second, 0.5 s gives 30 frames, and 0.005 s rounds to 0 and is raised to
		// 1.
		int frames = Math.Max(1, (int)Math.Round(seconds * 60));
		for (int i = 0; i < frames && !Engine.QuitRequested; i++) Engine.Frame(keys);
	}

	static void Show(string name)
	{
		GameObject o = Engine.Objects.FirstOrDefault(g => g.name == name);
		if (o == null)
		{
			Engine.Output(name + ": not found");
			return;
		}
		Engine.Output(name + ": " + (o.activeInHierarchy ? "active" : "inactive") + " at " + o.transform.position);
		foreach (Component c in o.components.Where(c => !(c is Transform)))
		{
			Engine.Output("  " + c.GetType().Name + ": " + Fields(c, true));
		}
	}

	static string Fields(object value, bool top)
	{
		List<string> fields = new List<string>();
		// Walks from the runtime type up through its bases and stops at Component or object.
		// DeclaredOnly keeps an inherited field from being listed twice.
		for (Type t = value.GetType(); t != typeof(Component) && t != typeof(object); t = t.BaseType)
		{
			foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
			{
				// Delegates and [NonSerialized] fields are skipped, and an auto-property's backing
				// field "<name>k__BackingField" prints as name.
				if (!typeof(Delegate).IsAssignableFrom(f.FieldType) && !f.IsDefined(typeof(NonSerializedAttribute))) fields.Add(f.Name.Replace("k__BackingField", "").Trim('<', '>') + "=" + Describe(f.GetValue(value), top));
			}
		}
		return string.Join(", ", fields);
	}

	static string Describe(object value, bool top)
	{
		// Only a top-level material lists its properties, and materials nested inside them print
		// by name.
		if (value is Material m && top) return m.name + " {" + string.Join(", ", m.properties.Select(p => p.Key + "=" + Describe(p.Value, false))) + "}";
		if (value is UnityEngine.Object o) return o ? o.name : "null";
		// Strings are caught here, before the IEnumerable case would list their characters. Floats
		// print with at most three decimals.
		if (value == null || value is string || value.GetType().IsValueType) return value == null ? "null" : value is float f ? f.ToString("0.###", CultureInfo.InvariantCulture) : value.ToString();
		if (value is IEnumerable items) return "[" + string.Join(", ", items.Cast<object>().Select(i => Describe(i, false))) + "]";
		return "{" + Fields(value, false) + "}";
	}
}
