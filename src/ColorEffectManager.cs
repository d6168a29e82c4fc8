/*
 * Tracks circular colour effects separately for the left and right halves of the scene and keeps
 * the platform and background managers in step with them. AddEffect and SetBaseline are the
 * inputs. Each frame, effects marked completed are dropped. UpdateEffectList caps each list,
 * renumbers shader property names and tells the three managers to refresh. GetColorAtPosition
 * reads the result back: a point takes the newest effect whose circle covers it, or else that
 * half's baseline. Awake creates the lists, so AddEffect must not be called before it.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[RequireComponent(typeof(ColorPlatformManager))]
public class ColorEffectManager : MonoBehaviour {

	#region PUBLIC_MEMBERS
	/// <summary>
	/// Per-half cap; UpdateEffectList removes only the single oldest entry (index 0) per call once
	/// a list exceeds this.
	/// </summary>
	public const int NUM_EFFECTS = 6;

	// This is what is actually used in game
	public List<Effect> effectsRight { get; private set; }
	public List<Effect> effectsLeft { get; private set; }
	public ColorManager.MoodColor baselineLeft { get; private set; }
	public ColorManager.MoodColor baselineRight { get; private set; }

	public class EffectStatus {
		public float radius;
		public bool completed;
	}

	public class Effect {
		public readonly ColorManager.MoodColor backgroundMood;
		public readonly Vector3 center;
		public readonly EffectStatus effectStatus;
		public readonly bool temporaryEffect;
		public string radiusPropertyName;
		public string radiusBackgroundPropertyName;
		public Effect (ColorManager.MoodColor m, Vector3 c, EffectStatus s, bool temp) {
			this.backgroundMood = m;
			this.center = c;
			this.radiusPropertyName = string.Empty;
			this.radiusBackgroundPropertyName = string.Empty;
			this.effectStatus = s;
			this.temporaryEffect = temp;
		}
	}
	#endregion

	#region PRIVATE_MEMBERS
	private ColorPlatformManager platformManager;

	[SerializeField]
	private ColorBackgroundManager rightBackgroundManager;
	[SerializeField]
	private ColorBackgroundManager leftBackgroundManager;
	#endregion

	void Awake () {
		this.platformManager = GetComponent<ColorPlatformManager> ();
		this.effectsRight = new List<Effect> ();
		this.effectsLeft = new List<Effect> ();
	}

	// Use this for initialization
	void Start () {
		UpdateEffectList ();
	}
	
	// Update is called once per frame
	void Update () {
		// Any completed effect on either side triggers a full rebuild, which also renumbers the
		// survivors.
		int numFinishedEffectsLeft = effectsLeft.Count (effect => effect.effectStatus.completed);
		int numFinishedEffectsRight = effectsRight.Count (effect => effect.effectStatus.completed);

		if (numFinishedEffectsLeft > 0 || numFinishedEffectsRight > 0) {
			UpdateEffectList ();
		}
	}

	void UpdateEffectList () {
		// Where/ToList builds new list objects, so the properties point at fresh lists after every
		// rebuild.
		this.effectsLeft = effectsLeft.Where (effect => !effect.effectStatus.completed).ToList ();
		this.effectsRight = effectsRight.Where (effect => !effect.effectStatus.completed).ToList ();

		// Each call adds at most one effect per half, so removing one entry brings the count back
		// to NUM_EFFECTS.
		if (effectsLeft.Count > NUM_EFFECTS) {
			effectsLeft.RemoveAt (0);
		}
		if (effectsRight.Count > NUM_EFFECTS) {
			effectsRight.RemoveAt (0);
		}

		// Names follow list position, e.g. the third left effect gets "_LeftRadius2" and
		// "_Radius2". After pruning, indices shift, which is why the managers are refreshed below.
		for (int i = 0; i < effectsLeft.Count; i++) {
			effectsLeft [i].radiusPropertyName = "_LeftRadius" + i;
			effectsLeft [i].radiusBackgroundPropertyName = "_Radius" + i;
		}

		for (int i = 0; i < effectsRight.Count; i++) {
			effectsRight [i].radiusPropertyName = "_RightRadius" + i;
			effectsRight [i].radiusBackgroundPropertyName = "_Radius" + i;
		}

		this.platformManager.UpdateEffectsConstantParameters ();
		this.rightBackgroundManager.UpdateEffectsConstantParameters ();
		this.leftBackgroundManager.UpdateEffectsConstantParameters ();
	}

	public void AddEffect (ColorManager.MoodColor newColor, Vector3 location, EffectStatus effectStatus, bool temporary, 
			ColorManager.ColorHalf half = ColorManager.ColorHalf.Unified) {
		// The two halves get separate Effect objects but share the same EffectStatus. Completing
		// one or changing its radius affects both.
		Effect fxLeft = new Effect (newColor, location, effectStatus, temporary);
		Effect fxRight = new Effect (newColor, location, effectStatus, temporary);

		switch (half) {
			case ColorManager.ColorHalf.Unified:
				effectsLeft.Add (fxLeft);
				effectsRight.Add (fxRight);
				break;
			case ColorManager.ColorHalf.Left:
				effectsLeft.Add (fxLeft);
				break;
			case ColorManager.ColorHalf.Right:
				effectsRight.Add (fxRight);
				break;
		}

		// Runs after the Add so the new effect is capped and named before the managers refresh.
		UpdateEffectList ();
		// Update the background too so it's consistent with the geometry
		int frequency = Random.Range (4, 12);
		int amplitude = Random.Range (frequency*3, frequency*5);
		this.leftBackgroundManager.SetFrequency (frequency, amplitude);
		this.rightBackgroundManager.SetFrequency (frequency, amplitude);
	}

	/// <summary>
	/// Unified sets both halves and both stored baselines. Left or Right touches only that side's
	/// background and baseline.
	/// </summary>
	public void SetBaseline (ColorManager.MoodColor color, ColorManager.ColorHalf half = ColorManager.ColorHalf.Unified) {
		switch (half) {
			case ColorManager.ColorHalf.Unified:
				this.platformManager.SetBaseline (color, half);
				this.rightBackgroundManager.SetBaseline (color);
				this.leftBackgroundManager.SetBaseline (color);
				this.baselineLeft = color;
				this.baselineRight = color;
				break;
			case ColorManager.ColorHalf.Left:
				this.platformManager.SetBaseline (color, half);
				this.leftBackgroundManager.SetBaseline (color);
				this.baselineLeft = color;
				break;
			case ColorManager.ColorHalf.Right:
				this.platformManager.SetBaseline (color, half);
				this.rightBackgroundManager.SetBaseline (color);
				this.baselineRight = color;
				break;
		}
	}

	// This method takes the world location of an object and returns what it 
	// calculates the color of the background to be
	public ColorManager.MoodColor GetColorAtPosition (Vector3 position) {
		// Determine whether the location is in the right or left half of the background
		if (position.x > 0) {
			// Scanning from the end checks the newest effect first, so later effects win where
			// circles overlap. Comparing squared distance with radius squared gives the same
			// result as comparing plain distances. A point exactly on the edge is not inside.
			for (int i = effectsRight.Count - 1; i >= 0; i--) {
				var distSquared = (effectsRight [i].center - position).sqrMagnitude;
				if (distSquared < effectsRight [i].effectStatus.radius * effectsRight [i].effectStatus.radius) {
					return effectsRight [i].backgroundMood;
				}
			}
			return baselineRight;
		} else {
			for (int i = effectsLeft.Count - 1; i >= 0; i--) {
				var distSquared = (effectsLeft [i].center - position).sqrMagnitude;
				if (distSquared < effectsLeft [i].effectStatus.radius * effectsLeft [i].effectStatus.radius) {
					return effectsLeft [i].backgroundMood;
				}
			}
			return baselineLeft;
		}
	}
}
