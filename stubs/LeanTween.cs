// Replacement of the LeanTween tween library, written for this project from the calls that its
// scripts make: tweens stepped each frame by Time.deltaTime from a hidden object kept across loads.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Only seven of LeanTween's ease types exist here. The library has many more, such as the sine,
/// expo, bounce and elastic curves.
/// </summary>
public enum LeanTweenType { linear, easeInQuad, easeOutQuad, easeInOutQuad, easeOutCubic, easeInOutCubic, easeInOutQuart }

public class LTDescr
{
	internal GameObject obj;
	internal float from, to, time, passed;
	internal Action<float> apply;
	internal bool done;
	Action<float> onUpdate;
	Action onComplete;
	LeanTweenType ease;
	bool pingPong, back;
	int loops;

	public LTDescr setOnUpdate(Action<float> onUpdate) { this.onUpdate = onUpdate; return this; }
	public LTDescr setOnComplete(Action onComplete) { this.onComplete = onComplete; return this; }
	public LTDescr setEase(LeanTweenType ease) { this.ease = ease; return this; }

	/// <summary>There and back `loops` times, then onComplete; endlessly when none is given.</summary>
	public LTDescr setLoopPingPong(int loops = -1) { pingPong = true; this.loops = loops; return this; }

	public void cancel() { done = true; }

	internal void Step()
	{
		passed += Time.deltaTime;
		float ratio = time > 0 ? Math.Min(passed / time, 1f) : 1f;
		float value = from + (to - from) * Ease(back ? 1 - ratio : ratio);
		apply?.Invoke(value);
		onUpdate?.Invoke(value);
		if (done || ratio < 1) return;
		passed = 0;
		if (pingPong && !back) { back = true; return; }
		if (pingPong && loops != 1) { if (loops > 1) loops--; back = false; return; }
		done = true;
		onComplete?.Invoke();
	}

	/// <summary>The usual in, out and in-out curves: power 2 for quad, 3 for cubic, 4 for quart, 1 for linear.</summary>
	float Ease(float t)
	{
		string name = ease.ToString();
		int power = name.EndsWith("Quad") ? 2 : name.EndsWith("Cubic") ? 3 : name.EndsWith("Quart") ? 4 : 1;
		if (name.StartsWith("easeInOut")) return t < 0.5f ? (float)Math.Pow(2 * t, power) / 2 : 1 - (float)Math.Pow(2 - 2 * t, power) / 2;
		if (name.StartsWith("easeOut")) return 1 - (float)Math.Pow(1 - t, power);
		return (float)Math.Pow(t, power);
	}
}

public class LeanTween : MonoBehaviour
{
	static LeanTween runner;
	readonly List<LTDescr> tweens = new List<LTDescr>();

	static LTDescr Add(GameObject obj, float from, float to, float time, Action<float> apply = null)
	{
		if (!runner)
		{
			GameObject hidden = new GameObject("~LeanTween");
			DontDestroyOnLoad(hidden);
			runner = hidden.AddComponent<LeanTween>();
		}
		LTDescr tween = new LTDescr { obj = obj, from = from, to = to, time = time, apply = apply };
		runner.tweens.Add(tween);
		return tween;
	}

	void Update()
	{
		foreach (LTDescr tween in tweens.ToArray())
		{
			if (!tween.obj) tween.done = true;
			if (!tween.done) tween.Step();
		}
		tweens.RemoveAll(t => t.done);
	}

	public static LTDescr value(GameObject obj, float from, float to, float time) { return Add(obj, from, to, time); }

	/// <summary>The SpriteRenderer's colour where there is one, else the material colour of every renderer below.</summary>
	public static LTDescr alpha(GameObject obj, float to, float time)
	{
		SpriteRenderer sprite = obj.GetComponent<SpriteRenderer>();
		Renderer[] renderers = obj.GetComponentsInChildren<Renderer>();
		float from = sprite ? sprite.color.a : renderers[0].material.color.a;
		return Add(obj, from, to, time, a => {
			if (sprite) { Color c = sprite.color; c.a = a; sprite.color = c; return; }
			foreach (Renderer r in renderers) { Color c = r.material.color; c.a = a; r.material.color = c; }
		});
	}

	public static LTDescr textAlpha(RectTransform rect, float to, float time)
	{
		UnityEngine.UI.Text text = rect.GetComponent<UnityEngine.UI.Text>();
		return Add(rect.gameObject, text.color.a, to, time, a => text.color = new Color(text.color.r, text.color.g, text.color.b, a));
	}

	public static LTDescr color(GameObject obj, Color to, float time)
	{
		Material material = obj.GetComponent<Renderer>().material;
		Color from = material.color;
		return Add(obj, 0, 1, time, t => material.color = new Color(
			from.r + (to.r - from.r) * t, from.g + (to.g - from.g) * t, from.b + (to.b - from.b) * t, from.a + (to.a - from.a) * t));
	}

	public static LTDescr move(GameObject obj, Vector3 to, float time)
	{
		Vector3 from = obj.transform.position;
		return Add(obj, 0, 1, time, t => obj.transform.position = from + (to - from) * t);
	}

	/// <summary>Drops the object's tweens, with no onComplete.</summary>
	public static void cancel(GameObject obj)
	{
		if (runner) foreach (LTDescr tween in runner.tweens.Where(t => t.obj == obj)) tween.done = true;
	}
}
