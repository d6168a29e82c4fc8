/*
 * Keeps platform materials in line with the background colors. Each platform's texture is picked
 * from its own color and the color behind it. SetBaseline writes the base textures for a half.
 * UpdateEffectsConstantParameters fills the numbered shader slots for each active left and right
 * effect and blanks the unused ones. LateUpdate then refreshes just the effect radii each frame.
 * The platforms are gathered once in Awake.
 */
using UnityEngine;
using System.Linq;

public class ColorPlatformManager : MonoBehaviour {
	/// <summary>
	/// Pairs a ColoredObject with the materials of all its child renderers, so texture updates
	/// reach every renderer of the platform.
	/// </summary>
	struct Platform {
		public readonly Material[] materials;
		public readonly ColoredObject platform;

		public Platform(ColoredObject obj) {
			this.platform = obj;
			// Reading Renderer.material gives each renderer its own material instance, so these
			// writes do not leak into a shared asset.
			materials = obj.GetComponentsInChildren<Renderer>().Select(renderer => renderer.material).ToArray();
		}
	}

	[SerializeField] Texture2D redPlatformRedBG;
	[SerializeField] Texture2D redPlatformGreenBG;
	[SerializeField] Texture2D redPlatformBlueBG;

	[SerializeField] Texture2D greenPlatformRedBG;
	[SerializeField] Texture2D greenPlatformGreenBG;
	[SerializeField] Texture2D greenPlatformBlueBG;

	[SerializeField] Texture2D bluePlatformRedBG;
	[SerializeField] Texture2D bluePlatformGreenBG;
	[SerializeField] Texture2D bluePlatformBlueBG;

	[SerializeField] Texture2D redPlatformDefaultBG;
	[SerializeField] Texture2D greenPlatformDefaultBG;
	[SerializeField] Texture2D bluePlatformDefaultBG;
	[SerializeField] Texture2D grayPlatformDefaultBG;

	[SerializeField] Texture2D grayPlatformGrayBG;
	[SerializeField] Texture2D purplePlatform;
	[SerializeField] Texture2D defaultPlatformTexture;

	private Texture2D transparentTexture;
	private ColorEffectManager effectManager;

	Platform[] platforms;
	Material[] platformMaterials;
	/// <summary>
	/// Looks up the texture by platform color first, then by background. Red, green and blue have
	/// entries for red, green and blue backgrounds, gray has a special entry only for gray, and
	/// purple ignores the background.
	/// </summary>
	Texture2D getPlatformTexForBackground(ColorManager.MoodColor background, ColorManager.MoodColor platform)
	{
		switch (platform)
		{
		case ColorManager.MoodColor.Red:
			switch (background) {
			case ColorManager.MoodColor.Red:
				return redPlatformRedBG;
			case ColorManager.MoodColor.Green:
				return redPlatformGreenBG;
			case ColorManager.MoodColor.Blue:
				return redPlatformBlueBG;
			default:
				return redPlatformDefaultBG;
			}
		case ColorManager.MoodColor.Green:
			switch (background) {
			case ColorManager.MoodColor.Red:
				return greenPlatformRedBG;
			case ColorManager.MoodColor.Green:
				return greenPlatformGreenBG;
			case ColorManager.MoodColor.Blue:
				return greenPlatformBlueBG;
			default:
				return greenPlatformDefaultBG;
			}
		case ColorManager.MoodColor.Blue:
			switch (background) {
			case ColorManager.MoodColor.Red:
				return bluePlatformRedBG;
			case ColorManager.MoodColor.Green:
				return bluePlatformGreenBG;
			case ColorManager.MoodColor.Blue:
				return bluePlatformBlueBG;
			default:
				return bluePlatformDefaultBG;
			}
		case ColorManager.MoodColor.Gray:
			switch (background) {
			case ColorManager.MoodColor.Gray:
				return grayPlatformGrayBG;
			default:
				return grayPlatformDefaultBG;
			}
		case ColorManager.MoodColor.Purple:
			return purplePlatform;

		default:
			return defaultPlatformTexture;
		}
	}

	void Awake() {
		// A 1x1 fully transparent texture that is used for invisible platforms and empty effect
		// slots.
		transparentTexture = new Texture2D (1, 1, TextureFormat.ARGB32, false);
		transparentTexture.SetPixel (0, 0, new Color (0, 0, 0, 0));
		transparentTexture.wrapMode = TextureWrapMode.Repeat;
		transparentTexture.Apply ();

		// Replacing the same-color entries makes a platform invisible when the background matches
		// it, which fits its colliders being turned off in ColorManager.
		redPlatformRedBG = transparentTexture;
		greenPlatformGreenBG = transparentTexture;
		bluePlatformBlueBG = transparentTexture;
		grayPlatformGrayBG = transparentTexture;

		effectManager = GetComponent<ColorEffectManager>();

		// Only ColoredObjects that exist at Awake are tracked, and a platform's color is read anew
		// on each lookup.
		platforms = FindObjectsOfType<ColoredObject>().Select(obj => new Platform(obj)).ToArray();
		platformMaterials = platforms.SelectMany(p => p.materials).ToArray();
	}

	public void SetBaseline(ColorManager.MoodColor newColor, ColorManager.ColorHalf half = ColorManager.ColorHalf.Unified) {
		foreach (Platform platform in platforms) {
			// Unified writes both base textures, while Left or Right writes only its own side's
			// property.
			Texture2D platformTex = getPlatformTexForBackground(newColor, platform.platform.CurrentMoodColor);		
			foreach (Material material in platform.materials) {
				switch (half) {
				case ColorManager.ColorHalf.Unified:
					material.SetTexture("_LeftBaseTexture", platformTex);
					material.SetTexture("_RightBaseTexture", platformTex);
					break;
				case ColorManager.ColorHalf.Left:
					material.SetTexture("_LeftBaseTexture", platformTex);
					break;
				case ColorManager.ColorHalf.Right:
					material.SetTexture("_RightBaseTexture", platformTex);
					break;
				}			
			}
		}
	}

	public void UpdateEffectsConstantParameters() {
		foreach (Platform platform in platforms) {
			for (int i = 0; i < effectManager.effectsLeft.Count; i++) {
				Texture2D tex = getPlatformTexForBackground(effectManager.effectsLeft[i].backgroundMood, platform.platform.CurrentMoodColor);
				foreach(Material currentMaterial in platform.materials) {
					// Slots are addressed by index in the property name, for example
					// "_LeftRadius0". The texture follows each effect's backgroundMood, so a
					// platform looks right inside the circle.
					currentMaterial.SetFloat("_LeftRadius" + i, effectManager.effectsLeft[i].effectStatus.radius);
					currentMaterial.SetTexture("_LeftTexture" + i, tex);
					currentMaterial.SetVector("_LeftCenter" + i, effectManager.effectsLeft[i].center);
				}
			}
			
			// Slots beyond the active effects are cleared up to NUM_EFFECTS, so the shader is assumed
			// to have that many slots per side; a slot left stale would keep drawing an old circle.
			for (int i = effectManager.effectsLeft.Count; i < ColorEffectManager.NUM_EFFECTS; i++) {
				foreach(Material currentMaterial in platform.materials) {
					currentMaterial.SetFloat("_LeftRadius" + i, 0);
					currentMaterial.SetTexture("_LeftTexture" + i, transparentTexture);
					currentMaterial.SetVector("_LeftCenter" + i, Vector4.zero);
				}
			}
			
			for (int i = 0; i < effectManager.effectsRight.Count; i++) {
				Texture2D tex = getPlatformTexForBackground(effectManager.effectsRight[i].backgroundMood, platform.platform.CurrentMoodColor);
				foreach(Material currentMaterial in platform.materials) {
					currentMaterial.SetFloat("_RightRadius" + i, effectManager.effectsRight[i].effectStatus.radius);
					currentMaterial.SetTexture("_RightTexture" + i, tex);
					currentMaterial.SetVector("_RightCenter" + i, effectManager.effectsRight[i].center);
				}
			}
			
			for (int i = effectManager.effectsRight.Count; i < ColorEffectManager.NUM_EFFECTS; i++) {
				foreach(Material currentMaterial in platform.materials) {
					currentMaterial.SetFloat("_RightRadius" + i, 0);
					currentMaterial.SetTexture("_RightTexture" + i, transparentTexture);
					currentMaterial.SetVector("_RightCenter" + i, Vector4.zero);
				}
			}
		}
	}

	/// <summary>
	/// Only the radius changes from frame to frame. Textures and centers are left as
	/// UpdateEffectsConstantParameters wrote them, and each effect names its own radius property.
	/// </summary>
	public void LateUpdate () {
		foreach (Material currentMaterial in platformMaterials) {
			foreach (ColorEffectManager.Effect current in effectManager.effectsRight) {
				currentMaterial.SetFloat(current.radiusPropertyName, current.effectStatus.radius);
			}
			
			foreach (ColorEffectManager.Effect current in effectManager.effectsLeft) {
				currentMaterial.SetFloat(current.radiusPropertyName, current.effectStatus.radius);
			}
		}
	}
}
