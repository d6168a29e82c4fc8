/*
 * Builds each scene in code. Register hands the Engine a builder for each scene name, and each
 * builder makes GameObjects with Make, adds components and sets their serialized fields by name
 * through Join. Shared helpers build the recurring pieces: the player, the level camera with its
 * colour managers and backgrounds, platforms, trigger boxes, orbs, texts and prefabs. Positions
 * are world coordinates with z set to 0, and collider sizes are in world units, so gaps and spans
 * can be read off the numbers.
 */
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The scenes in build order, built in code from the project's components with their serialized
/// fields joined as a scene would join them. Textures are blank placeholders named after their field.
/// </summary>
public static class Scenes
{
	public static void Register()
	{
		Engine.AddScene("title", Title);
		Engine.AddScene("credits", Credits);
		Engine.AddScene("level 1 tutorial", Tutorial);
		Engine.AddScene("level 5 unstable", Unstable);
	}

	static void Title()
	{
		// Tagged so that Camera.main finds it.
		Make("Main Camera", null, 0, 0, typeof(Camera)).tag = "MainCamera";
		// Painted first so the object has a Renderer material, then Textures fills the
		// TitleScreenBackground's texture fields.
		Textures(Paint(Make("Background", null, 0, 0, typeof(MeshRenderer), typeof(TitleScreenBackground)), "Background").GetComponent<TitleScreenBackground>());
		GameObject canvas = Make("Canvas", null, 0, 0, typeof(CanvasGroup), typeof(TitleScreen));
		GameObject startText = Ui("StartText", canvas, "Press Space");
		GameObject timeText = Ui("TimeText", canvas, "");
		// Built directly rather than through Ui, because it needs an Image instead of a Text.
		GameObject characterImage = new GameObject("CharacterImage", typeof(RectTransform), typeof(Image));
		characterImage.transform.SetParent(canvas.transform);
		Ui("Navigation", canvas, "<color=#{0}>Tab: credits</color>").AddComponent<TitleScreenNavigation>();
		Ui("QuitText", canvas, "Escape: quit").AddComponent<TitleQuitText>();
		Join(canvas.GetComponent<TitleScreen>(), "levelTransitionPrefab", TransitionPrefab(), "startText", startText.transform,
			"timeText", timeText.GetComponent<Text>(), "characterImage", characterImage.GetComponent<Image>());
		GameObject hasBeaten = Make("TitleScreenHasBeaten", null, 0, 0, typeof(TitleScreenHasBeaten));
		GameObject level = Make("Level", hasBeaten.transform, 0, 0);
		Join(hasBeaten.GetComponent<TitleScreenHasBeaten>(), "Level", level);
		// The platform's top is at -3 + 0.5 = -2.5, and the player's 1-unit box at y -2 has its
		// bottom at -2.5, so the player starts resting on it.
		Platform("TitlePlatform", level.transform, 0, -3, 12, new Material("Platforms/Title"));
		Player(level.transform, 0, -2);
	}

	static void Credits()
	{
		Ui("Credits", Make("CreditsScreen", null, 0, 0, typeof(CreditsScreen)), "Tab: title");
	}

	static void Tutorial()
	{
		GameObject player = Player(null, -8, 1);
		LevelCamera(player, true);
		Material white = new Material("Platforms/White");
		GameObject level = Make("Level", null, 0, 0, typeof(GameBeginScript));
		Platform("Ground1", level.transform, -4, -0.5f, 16, white);
		Platform("Ground2", level.transform, 11.5f, -0.5f, 9, white);
		// Ground2 ends at 16 and Ground3 starts at 18, and Ground3 ends at 30 while Ground4 starts
		// at 31, which leaves open gaps above the death zone.
		Platform("Ground3", level.transform, 24, -0.5f, 12, white);
		Platform("Ground4", level.transform, 38.5f, -0.5f, 15, white);
		Join(level.GetComponent<GameBeginScript>(), "playerCharacter", player, "whiteMaterial", white,
			"upperText", Text3D("UpperText", level, -8, 5, "Colour decides").GetComponent<TextMesh>(),
			"lowerText", Text3D("LowerText", level, -8, 4, "Arrows or A/D to move, W to jump").GetComponent<TextMesh>());

		Join(Trigger<Checkpoint>("Checkpoint", -6, 1, typeof(Checkpoint)), "_respawnPosition", new Vector3(0, 1, 0));
		Join(Trigger<TriggerText>("TriggerText", -3, 1, typeof(TriggerText)), "textObject", Text3D("HintText", null, -3, 3, "Touch an orb"),
			"fadeInDuration", 0.5f, "stayDuration", 2f, "fadeOutDuration", 0.5f);
		Join(Text3D("ThreeColorText", null, -1, 3, "").AddComponent<TextInThreeColors>(),
			"colorZero", ColorManager.MoodColor.Blue, "colorOne", ColorManager.MoodColor.Green);
		Orb("RedOrb", 1, ColorManager.MoodColor.Red, typeof(ColorOrb));
		// The bridge spans 4 to 7, exactly the gap between Ground1, which ends at 4, and Ground2,
		// which starts at 7.
		Colored("RedBridge", 5.5f, -0.5f, 3, ColorManager.MoodColor.Red);
		// Resized after Trigger sets its default box: 78 wide centred on 17, it spans -22 to 56,
		// below every ground of this level.
		Trigger<BoxCollider2D>("DeathZone", 17, -8, typeof(DeathZone)).size = new Vector3(78, 2, 1);
		Join(Orb("TemporaryOrb", 9, ColorManager.MoodColor.Green, typeof(TemporaryColorOrb)).GetComponent<TemporaryColorOrb>(),
			"openDuration", 1f, "closeDuration", 1f, "changeRadius", 4f, "innerPercent", 0.5f);
		// The zero-gravity Rigidbody2D on the root gives the child text's trigger collider a body,
		// since Collider2D.Body searches up through the parents.
		GameObject fallingRoot = Make("FallingTextRoot", null, 12, 0, typeof(Rigidbody2D));
		fallingRoot.GetComponent<Rigidbody2D>().gravityScale = 0;
		GameObject fallingText = Text3D("FallingText", fallingRoot, 12, 1, "Falling");
		fallingText.AddComponent<BoxCollider2D>().isTrigger = true;
		fallingText.AddComponent<FallingText>();
		// An empty marker with a particle system beneath it, handed to the first door as doorOut.
		// The end door gets none.
		GameObject doorOut = Make("DoorOut", null, 20, 1);
		Make("Particle System", doorOut.transform, 20, 1, typeof(ParticleSystem));
		Join(Trigger<LevelExitDoor>("Door", 15, 1, typeof(LevelExitDoor)), "doorOut", doorOut.transform, "transitionEffectPrefab", TransitionPrefab());
		Colored("GreenPlatform", 21, 3, 1.5f, ColorManager.MoodColor.Green);
		Colored("BluePlatform", 23, 3, 1.5f, ColorManager.MoodColor.Blue);
		Colored("GrayPlatform", 25, 3, 1.5f, ColorManager.MoodColor.Gray);
		Colored("PurplePlatform", 27, 3, 1.5f, ColorManager.MoodColor.Purple);
		// PortExit is a plain object whose transform serves as the port's exit.
		Join(Trigger<InvisiblePort>("InvisiblePort", 29.5f, 1, typeof(InvisiblePort)), "exit", Make("PortExit", null, 32, 1).transform, "posMove", new Vector3(1, 0, 0));
		Orb("PurpleOrb", 36, ColorManager.MoodColor.Purple, typeof(ColorOrb));
		Join(Trigger<LevelExitDoor>("EndDoor", 44, 1, typeof(LevelExitDoor)), "transitionEffectPrefab", TransitionPrefab());
	}

	static void Unstable()
	{
		GameObject player = Player(null, -6, 1);
		// Made without music for colour changes, unlike the tutorial camera.
		GameObject camera = LevelCamera(player, false);
		TimedColorChange changer = camera.AddComponent<TimedColorChange>();
		changer.changeDuration = 3f;
		// The timers hang under the camera at x -12, -6 and 0, because their offsets are added to
		// the camera's x of -6, and all sit at y 4.
		Join(changer, "centerChangeTimer", Timer("CenterTimer", camera, 0), "leftChangeTimer", Timer("LeftTimer", camera, -6),
			"rightChangeTimer", Timer("RightTimer", camera, 6));
		Make("AutoChangeBegin", null, 0, 0, typeof(AutoChangeBegin));
		Material unstable = new Material("Platforms/Unstable");
		// Set on the one material that both grounds share, so it holds for both until either
		// renderer's material property makes its own copy.
		unstable.SetFloat("_FinalAlpha", 1f);
		MeshRenderer groundA = Platform("GroundA", null, -1, -0.5f, 22, unstable).GetComponent<MeshRenderer>();
		// GroundA spans -12 to 10 and GroundB spans 10 to 30, so this floor has no gap.
		MeshRenderer groundB = Platform("GroundB", null, 20, -0.5f, 20, unstable).GetComponent<MeshRenderer>();
		// 62 wide centred on 9, so it spans -22 to 40.
		Trigger<BoxCollider2D>("DeathZone", 9, -8, typeof(DeathZone)).size = new Vector3(62, 2, 1);
		Join(Trigger<CameraExpandEvent>("CameraExpand", 0, 1, typeof(CameraExpandEvent)), "newCameraSize", 8f, "duration", 2f, "colorChanger", changer);
		Join(Trigger<TimechangeStopEvent>("TimechangeStop", 8, 1, typeof(TimechangeStopEvent)), "colorChanger", changer,
			"playerCharacter", player.GetComponent<DemoScene>(), "objectsToHide", new[] { groundA, groundB });
	}

	static GameObject Player(Transform parent, float x, float y)
	{
		// The collider is the default 1-unit box, which CharacterController2D.move reads each
		// frame.
		GameObject player = Make("Player", parent, x, y, typeof(SpriteRenderer), typeof(BoxCollider2D), typeof(Rigidbody2D),
			typeof(Prime31.CharacterController2D), typeof(DemoScene), typeof(Animator));
		player.tag = "Player";
		player.GetComponent<Rigidbody2D>().isKinematic = true;
		return player;
	}

	/// <summary>The main camera of a level, holding the colour managers, with a background for each half.</summary>
	static GameObject LevelCamera(GameObject player, bool musicForColorChange)
	{
		// Starts at the player's x and y, then z is pulled back to -10. The backgrounds made
		// afterwards keep the z of 0 that Make gives them.
		GameObject camera = Make("Main Camera", null, player.transform.position.x, player.transform.position.y, typeof(Camera),
			typeof(ColorPlatformManager), typeof(ColorEffectManager), typeof(ColorManager), typeof(SmoothFollow), typeof(GameMaster));
		camera.tag = "MainCamera";
		camera.transform.position += new Vector3(0, 0, -10);
		Textures(camera.GetComponent<ColorPlatformManager>());
		Join(camera.GetComponent<ColorEffectManager>(), "leftBackgroundManager", Background("BackgroundLeft", camera, ColorManager.ColorHalf.Left),
			"rightBackgroundManager", Background("BackgroundRight", camera, ColorManager.ColorHalf.Right));
		Join(camera.GetComponent<ColorManager>(), "musicForColorChange", musicForColorChange,
			"_leftColor", ColorManager.MoodColor.Gray, "_rightColor", ColorManager.MoodColor.Gray);
		camera.GetComponent<SmoothFollow>().target = player.transform;
		// The quit UI is built by the lambda passed to Engine.Prefab, not placed in the scene.
		Join(camera.GetComponent<GameMaster>(), "quitUIPrefab", Engine.Prefab(() => Ui("QuitUI", null, "Hold Escape to quit")));
		return camera;
	}

	static ColorBackgroundManager Background(string name, GameObject camera, ColorManager.ColorHalf half)
	{
		GameObject background = Make(name, camera.transform, camera.transform.position.x, camera.transform.position.y, typeof(MeshRenderer));
		// Painted before ColorBackgroundManager is added, because that component's Awake takes the
		// renderer's material.
		Paint(background, name);
		return Join(Textures(background.AddComponent<ColorBackgroundManager>()), "half", half);
	}

	static TimerController Timer(string name, GameObject camera, float x)
	{
		GameObject timer = Make(name, camera.transform, camera.transform.position.x + x, 4, typeof(MeshRenderer), typeof(TimerController));
		Paint(timer, name);
		return timer.GetComponent<TimerController>();
	}

	static GameObject TransitionPrefab()
	{
		// Each call passes a new builder to Engine.Prefab, and the effect's renderer gets a
		// material named Transition.
		return Engine.Prefab(() => Paint(new GameObject("LevelTransition", typeof(MeshRenderer), typeof(LevelTransitionEffect)), "Transition"));
	}

	static GameObject Platform(string name, Transform parent, float x, float y, float width, Material material)
	{
		GameObject platform = Make(name, parent, x, y, typeof(MeshRenderer), typeof(BoxCollider2D));
		// The caller's material is used as is, so platforms given the same Material share one
		// instance.
		platform.GetComponent<MeshRenderer>().sharedMaterial = material;
		// The width sets only the collider's x size. The height is always 1, so the top sits half
		// a unit above y.
		platform.GetComponent<BoxCollider2D>().size = new Vector3(width, 1, 1);
		return platform;
	}

	static GameObject Colored(string name, float x, float y, float width, ColorManager.MoodColor color)
	{
		GameObject platform = Platform(name, null, x, y, width, new Material("Platforms/Colored"));
		Join(platform.AddComponent<ColoredObject>(), "_moodColor", color);
		return platform;
	}

	static GameObject Orb(string name, float x, ColorManager.MoodColor color, Type orb)
	{
		// At y 0.5 Trigger makes a 1 by 1 box, and Paint then replaces the material with one named
		// Orb.
		ColoredObject o = Join(Trigger<ColoredObject>(name, x, 0.5f, typeof(MeshRenderer), typeof(ColoredObject), orb), "_moodColor", color);
		return Paint(o.gameObject, "Orb");
	}

	static T Trigger<T>(string name, float x, float y, params Type[] types) where T : Component
	{
		GameObject o = Make(name, null, x, y, types);
		BoxCollider2D box = o.AddComponent<BoxCollider2D>();
		box.isTrigger = true;
		// Boxes above y 0.5 are 2 units tall, so a trigger at y 1 covers 0 to 2 and reaches a
		// player standing on ground whose top is at 0. At y 0.5 or below, the box is 1 unit tall.
		box.size = new Vector3(1, y > 0.5f ? 2 : 1, 1);
		// T must be one of the listed types or BoxCollider2D for it to be found.
		return o.GetComponent<T>();
	}

	static GameObject Text3D(string name, GameObject parent, float x, float y, string text)
	{
		// The engine object's bool conversion lets parent be null.
		GameObject o = Make(name, parent ? parent.transform : null, x, y, typeof(TextMesh), typeof(MeshRenderer));
		o.GetComponent<TextMesh>().text = text;
		return Paint(o, "Text");
	}

	static GameObject Ui(string name, GameObject parent, string text)
	{
		GameObject o = new GameObject(name, typeof(RectTransform), typeof(Text));
		o.transform.SetParent(parent ? parent.transform : null);
		o.GetComponent<Text>().text = text;
		return o;
	}

	static GameObject Make(string name, Transform parent, float x, float y, params Type[] types)
	{
		GameObject o = new GameObject(name, types);
		// The object is parented before its position is set, so x and y end up as world
		// coordinates.
		o.transform.SetParent(parent);
		o.transform.position = new Vector3(x, y, 0);
		return o;
	}

	static GameObject Paint(GameObject o, string material)
	{
		// The object needs a Renderer. Every call makes a new Material, so painted objects never
		// share one.
		o.GetComponent<Renderer>().sharedMaterial = new Material(material);
		return o;
	}

	/// <summary>Fills each empty texture field with a blank placeholder named after the field.</summary>
	static T Textures<T>(T component) where T : Component
	{
		// Only non-public Texture2D fields found on typeof(T) are set, and each is overwritten
		// whatever it holds, with a 1 by 1 texture named after its field.
		foreach (FieldInfo f in typeof(T).GetFields(BindingFlags.Instance | BindingFlags.NonPublic))
		{
			if (f.FieldType == typeof(Texture2D)) f.SetValue(component, new Texture2D(1, 1, TextureFormat.ARGB32, false) { name = f.Name });
		}
		return component;
	}

	/// <summary>Sets serialized fields by name, as the scene file would.</summary>
	static T Join<T>(T component, params object[] pairs) where T : Component
	{
		// pairs alternates field name and value. The lookup uses typeof(T), the static type, so
		// the field must be found on that type. An unknown name makes GetField return null, and
		// the SetValue call then throws.
		for (int i = 0; i < pairs.Length; i += 2)
		{
			typeof(T).GetField((string)pairs[i], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(component, pairs[i + 1]);
		}
		return component;
	}
}
