using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The background behind one half of the screen. Mirrors ColorPlatformManager on its own
/// material: a baseline texture, and a numbered circle slot for each effect of its half.
/// </summary>
public class ColorBackgroundManager : MonoBehaviour
{
	[SerializeField] private ColorManager.ColorHalf half;

	[SerializeField] Texture2D greenBackground;
	[SerializeField] Texture2D blueBackground;
	[SerializeField] Texture2D redBackground;
	[SerializeField] Texture2D grayBackground;
	[SerializeField] Texture2D purpleBackground;

	private Material material;
	private ColorEffectManager effectManager;

	List<ColorEffectManager.Effect> effects {
		get {
			return half == ColorManager.ColorHalf.Left ? effectManager.effectsLeft : effectManager.effectsRight;
		}
	}

	void Awake()
	{
		material = GetComponent<Renderer>().material;
		effectManager = ColorManager.Instance.GetComponent<ColorEffectManager>();
	}

	public Texture2D getTexForBackground(ColorManager.MoodColor color)
	{
		switch (color) {
		case ColorManager.MoodColor.Green:
			return greenBackground;
		case ColorManager.MoodColor.Blue:
			return blueBackground;
		case ColorManager.MoodColor.Red:
			return redBackground;
		case ColorManager.MoodColor.Purple:
			return purpleBackground;
		default:
			return grayBackground;
		}
	}

	public void SetBaseline(ColorManager.MoodColor color)
	{
		material.SetTexture("_BaseTexture", getTexForBackground(color));
	}

	public void SetFrequency(int frequency, int amplitude)
	{
		material.SetFloat("_Frequency", frequency);
		material.SetFloat("_Amplitude", amplitude);
	}

	public void UpdateEffectsConstantParameters()
	{
		// Slots after the active effects are cleared, so no stale circle is drawn.
		for (int i = 0; i < ColorEffectManager.NUM_EFFECTS; i++) {
			bool used = i < effects.Count;
			material.SetFloat("_Radius" + i, used ? effects[i].effectStatus.radius : 0);
			material.SetTexture("_Texture" + i, used ? getTexForBackground(effects[i].backgroundMood) : null);
			material.SetVector("_Center" + i, used ? effects[i].center : Vector3.zero);
		}
	}

	void LateUpdate()
	{
		// Only radii change per frame; textures and centres are set in
		// UpdateEffectsConstantParameters.
		foreach (ColorEffectManager.Effect current in effects) {
			material.SetFloat(current.radiusBackgroundPropertyName, current.effectStatus.radius);
		}
	}
}
