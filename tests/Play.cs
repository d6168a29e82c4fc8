/*
 * Runs the game through Program.Start and Program.Command, keeps every line the engine writes in
 * Log, and finds scene objects by name in Engine.Objects. Start must come before Do or any lookup,
 * since it creates Log, hooks the output and loads the scene. Do fails the test if any logged line
 * starts with "Exception".
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Runs the game as host/ does, with its commands, and reads what the scripts left.</summary>
static class Play
{
	/// <summary>
	/// Shared static state, which is why the assembly runs tests one at a time.
	/// </summary>
	public static List<string> Log;

	public static void Start(string scene = "title")
	{
		// A new list on each Start keeps an earlier run's output out of later assertions.
		Log = new List<string>();
		Engine.Output = Log.Add;
		Program.Start(scene);
	}

	/// <summary>The tutorial loaded straight, run until its intro gives control (9.5 s).</summary>
	public static void Tutorial()
	{
		Start("level 1 tutorial");
		Do("wait 10");
	}

	public static void Do(params string[] commands)
	{
		foreach (string command in commands) Program.Command(command);
		// Checked once, after all commands, so an exception from any of them fails the call.
		Assert.DoesNotContain(Log, line => line.StartsWith("Exception"));
	}

	public static string Scene { get { return Application.loadedLevelName; } }
	/// <summary>
	/// Returns null when no object has the name, so the helpers below throw on an unknown name.
	/// </summary>
	public static GameObject Find(string name) { return Engine.Objects.FirstOrDefault(o => o.name == name); }
	public static T Get<T>(string name) { return Find(name).GetComponent<T>(); }
	public static Vector3 At(string name) { return Find(name).transform.position; }
	public static void Put(string name, float x, float y) { Find(name).transform.position = new Vector3(x, y, 0); }
	public static Material Mat(string name) { return Get<Renderer>(name).sharedMaterial; }
	public static string Tex(string name, string property) { return Mat(name).GetTexture(property).name; }
	public static string Clip(string source) { return Get<AudioSource>(source).clip.name; }
	public static string OneShot() { return Get<AudioSource>("Sfx").lastOneShot.name; }
	public static bool Control() { return (bool)Field(Get<DemoScene>("Player"), "controlEnabled"); }
	public static ColorEffectManager Effects() { return ColorManager.Instance.GetComponent<ColorEffectManager>(); }

	public static object Field(object target, string name)
	{
		// Only non-public instance fields match these flags, so a public field is not found.
		return target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(target);
	}
}
