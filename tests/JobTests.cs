/*
 * Checks one game behaviour per test through Play's helpers. Each test starts a scene with Start,
 * Tutorial or Application.LoadLevel, passes timed key commands to Do, then reads objects,
 * materials, clips and the log back by name. Waits are placed around fade and tween lengths, so
 * each assertion falls inside a window before or after a transition ends. The tests share static
 * game state such as GameStatus.instance, ColorManager.Instance and AudioManager.instance, and set
 * what they need on it before loading a scene.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Play;
using Mood = ColorManager.MoodColor;

/// <summary>One test a job, through the scenes host/ builds and its commands.</summary>
public class JobTests
{
	[Fact]
	public void TitleIgnoresEarlyInputThenSpaceStartsTheTutorial()
	{
		Start();
		// Space after only 0.1 s must not start the game: no LevelTransition appears, and the
		// title shows no time, no level and a gray credits hint.
		Do("wait 0.1", "press Space");
		Assert.Null(Find("LevelTransition"));
		Assert.False(Find("TimeText").activeSelf);
		Assert.False(Find("Level").activeSelf);
		Assert.Equal("<color=#666666>Tab: credits</color>", Get<Text>("Navigation").text);
		Assert.Equal("Audio/GrayAmbient", Clip("Ambient"));
		Assert.True(Get<Text>("StartText").color.a < 1);
		// The second Space comes about 0.3 s in and is accepted, and a TimeStarted above 0.25
		// shows the run clock starts at that press.
		Do("wait 0.2", "press Space", "wait 0.6");
		Assert.Equal("Audio/DoorTeleport", OneShot());
		Assert.True(GameStatus.instance.TimeStarted > 0.25f);
		Assert.Equal(0f, Get<CanvasGroup>("Canvas").alpha);
		// The canvas has already faded out. The tutorial loads within a further 1.4 s, and 4 s
		// later the transition object is gone while control is still off for the intro.
		Do("wait 1.4");
		Assert.Equal("level 1 tutorial", Scene);
		Do("wait 4");
		Assert.Null(Find("LevelTransition"));
		Assert.False(Control());
	}

	[Fact]
	public void TitleAfterABeatenGameShowsTheTimeAndTheLevel()
	{
		Start();
		GameStatus.instance.HasBeatenGame = true;
		GameStatus.instance.TimeStarted = 10f;
		// Worked example: 85.996 - 10 = 75.996 s, shown as 01:15.99, so the hundredths are cut off
		// rather than rounded, which would give 01:16.00.
		GameStatus.instance.TimeEnded = 85.996f;
		Application.LoadLevel("title");
		Do("wait 0.1");
		Assert.Equal("01:15.99", Get<Text>("TimeText").text);
		Assert.Equal("purpleBackground", Tex("Background", "_BaseTexture"));
		Assert.Equal("<color=#66EE66>Tab: credits</color>", Get<Text>("Navigation").text);
		Assert.True(Find("Level").activeSelf);
		Assert.True(Control());
	}

	[Fact]
	public void TitleJustAfterTheWinFadesInAndWaitsTwoSeconds()
	{
		Start();
		GameStatus.instance.HasBeatenGame = GameStatus.instance.JustBeatGame = true;
		Application.LoadLevel("title");
		// Tab one second into the post-win fade must be ignored: the canvas and platform are still
		// partly faded and control is off.
		Do("wait 1", "press Tab");
		Assert.InRange(Get<CanvasGroup>("Canvas").alpha, 0.01f, 0.5f);
		Assert.InRange(Mat("TitlePlatform").GetFloat("_FinalAlpha"), 0.1f, 0.3f);
		Assert.False(Control());
		Assert.Equal("title", Scene);
		// Once the two-second wait is over, control returns and JustBeatGame is cleared. Tab then
		// opens the credits.
		Do("wait 2.5");
		Assert.True(Control());
		Assert.False(GameStatus.instance.JustBeatGame);
		Do("press Tab", "wait 0.1");
		Assert.Equal("credits", Scene);
	}

	[Fact]
	public void CreditsIgnoreEarlyKeysThenTabReturnsAndEscapeQuits()
	{
		Start("credits");
		Do("press Tab", "wait 0.1");
		Assert.Equal("credits", Scene);
		Do("press Tab", "wait 0.1");
		Assert.Equal("title", Scene);
		Application.LoadLevel("credits");
		// Escape after 0.2 s in the credits must ask to quit, which shows up as
		// Engine.QuitRequested.
		Do("wait 0.2", "press Escape");
		Assert.True(Engine.QuitRequested);
	}

	[Fact]
	public void LevelTransitionLoadsTheNextLevelByIndexAndGivesControlBack()
	{
		Tutorial();
		// x = 42 is close enough to the tutorial's exit that 0.3 s of walking right reaches it.
		// The transition then turns fully opaque and takes control away.
		Put("Player", 42, 0.5f);
		Do("hold RightArrow 0.3", "wait 0.6");
		Assert.Equal(1f, Get<Renderer>("LevelTransition").material.color.a);
		Assert.False(Control());
		Do("wait 1.2");
		// The next level is picked by build index, so the tutorial is followed by level 5
		// unstable. Control stays off until the fade-in finishes 2.4 s later.
		Assert.Equal("level 5 unstable", Scene);
		Assert.False(Control());
		Do("wait 2.4");
		Assert.True(Control());
		Assert.Equal(0f, Get<Renderer>("LevelTransition").material.color.r, 2);
		Do("wait 0.5");
		Assert.Null(Find("LevelTransition"));
	}

	[Fact]
	public void TutorialIntroFadesInGivesControlAndStopsTheAmbientOnPurple()
	{
		Start();
		Do("wait 0.3", "press Space", "wait 2.5");
		Material ground = Mat("Ground1");
		// Ground pieces share one material, so one _FinalAlpha fade covers them all. The white
		// material has no such property.
		Assert.Same(ground, Mat("Ground4"));
		Assert.False(((Material)Field(Get<GameBeginScript>("Level"), "whiteMaterial")).HasProperty("_FinalAlpha"));
		Assert.Equal(0f, ground.GetFloat("_FinalAlpha"));
		Assert.Equal(0f, Get<SpriteRenderer>("Player").color.a);
		Do("wait 10");
		Assert.Equal(1f, ground.GetFloat("_FinalAlpha"));
		Assert.Equal(1f, Get<SpriteRenderer>("Player").color.a);
		Assert.Equal(1f, Mat("LowerText").color.a);
		Assert.True(Control());
		// Moving right fades the lower hint text out within about 1.3 s. The ambient sound keeps
		// playing until the player reaches purple near x = 34.
		Do("hold RightArrow 0.2", "wait 1.1");
		Assert.Equal(0f, Mat("LowerText").color.a);
		Assert.True(Get<AudioSource>("Ambient").isPlaying);
		Put("Player", 34, 0.5f);
		Do("hold RightArrow 0.3", "wait 3");
		Assert.Equal(Mood.Purple, ColorManager.Instance.ColorBehindCharacter);
		Assert.False(Get<AudioSource>("Ambient").isPlaying);
	}

	[Fact]
	public void PlayerRunsJumpsAndObeysDisabledControl()
	{
		Tutorial();
		float x = At("Player").x;
		Do("hold D 0.5");
		// Worked example: 4 units in 0.5 s is a run speed of 8 per second. The A key below gives 2
		// units in 0.25 s, the same speed.
		Assert.Equal(x + 4, At("Player").x, 2);
		Do("press W", "wait 0.3");
		Assert.True(At("Player").y > 2.5f);
		Do("wait 1");
		Assert.Equal(0.5f, At("Player").y, 2);
		DemoScene player = Get<DemoScene>("Player");
		// With no argument, control is off and held keys do nothing. With -1 the player walks left
		// on its own at that same speed and is back at x after 0.5 s.
		player.DisableControl();
		Do("hold LeftArrow 0.5");
		Assert.Equal(x + 4, At("Player").x, 2);
		player.DisableControl(-1);
		Do("wait 0.5");
		Assert.Equal(x, At("Player").x, 2);
		player.EnableControl();
		Do("hold A 0.25");
		Assert.Equal(x - 2, At("Player").x, 2);
	}

	[Fact]
	public void ColorOrbGrowsACircleThatBecomesTheBaseline()
	{
		Tutorial();
		Put("Player", 0, 0.5f);
		// Pressing right at x = 0 reaches the red orb at once: one left effect starts, and the
		// left background's _Texture0 turns red.
		Do("press RightArrow");
		Assert.Single(Effects().effectsLeft);
		Assert.Equal("redBackground", Tex("BackgroundLeft", "_Texture0"));
		Do("wait 0.05");
		Assert.InRange(Mat("BackgroundRight").GetFloat("_Radius0"), 1f, 3f);
		Assert.Equal("Audio/ColorChangeRed", OneShot());
		Do("wait 0.5");
		Assert.True(Mat("BackgroundLeft").GetFloat("_Radius0") > 5);
		Assert.True(Mat("RedBridge").GetFloat("_LeftRadius0") > 5);
		// About 2 s in, the circle has become the baseline. Both effect lists are empty, both
		// halves have red as base texture, the radius is back to 0 and the angry music plays.
		Do("wait 1.5");
		Assert.Empty(Effects().effectsLeft);
		Assert.Empty(Effects().effectsRight);
		Assert.Equal("redBackground", Tex("BackgroundLeft", "_BaseTexture"));
		Assert.Equal("redBackground", Tex("BackgroundRight", "_BaseTexture"));
		Assert.Equal(0f, Mat("BackgroundLeft").GetFloat("_Radius0"));
		Assert.Equal("Audio/MusicAngry", Clip("Music"));
		Assert.True(Get<AudioSource>("Music").isPlaying);
	}

	[Fact]
	public void PlatformsOfTheColourBehindThePlayerLoseTheirColliders()
	{
		Tutorial();
		Assert.True(Get<BoxCollider2D>("RedBridge").enabled);
		Assert.False(Get<BoxCollider2D>("GrayPlatform").enabled);
		Put("Player", 0, 0.5f);
		// Red behind the player makes red things non-solid and gray and blue ones solid. Walking
		// on past the bridge therefore drops the player below -0.5.
		Do("press RightArrow", "wait 1.5");
		Assert.False(Get<BoxCollider2D>("RedBridge").enabled);
		Assert.False(Get<BoxCollider2D>("RedOrb").enabled);
		Assert.True(Get<BoxCollider2D>("GrayPlatform").enabled);
		Assert.True(Get<BoxCollider2D>("BluePlatform").enabled);
		Do("hold RightArrow 0.6", "wait 0.3");
		Assert.True(At("Player").y < -0.5f);
	}

	[Fact]
	public void TemporaryOrbGrowsAndShrinksBackThenIsDropped()
	{
		Tutorial();
		Put("Player", 8, 0.5f);
		// The orb near x = 8 gives a temporary effect. Its radius peaks between 3 and 4 at 1 s and
		// shrinks by 1.8 s, and by 2.5 s the effect is dropped with gray restored.
		Do("hold RightArrow 0.3");
		Assert.True(Assert.Single(Effects().effectsRight).temporaryEffect);
		Do("wait 0.7");
		Assert.InRange(Mat("BackgroundRight").GetFloat("_Radius0"), 3f, 4f);
		Do("wait 0.8");
		Assert.InRange(Mat("BackgroundRight").GetFloat("_Radius0"), 0.5f, 3f);
		Do("wait 0.7");
		Assert.Empty(Effects().effectsRight);
		Assert.Equal(0f, Mat("BackgroundRight").GetFloat("_Radius0"));
		Assert.Equal("grayBackground", Tex("BackgroundRight", "_BaseTexture"));
	}

	[Fact]
	public void TimedChangesCycleBlueRedThenTheCameraExpandsIntoHalves()
	{
		Start("level 5 unstable");
		Do("wait 0.1");
		Assert.Equal("Audio/Intense", Clip("Music"));
		Assert.True(Find("CenterTimer").activeSelf);
		Assert.False(Find("LeftTimer").activeSelf);
		Assert.Equal("blueBackground", Tex("CenterTimer", "_Texture"));
		Do("wait 3");
		Assert.Equal("redBackground", Tex("CenterTimer", "_Texture"));
		Do("wait 2");
		Assert.Equal(Mood.Blue, Effects().baselineLeft);
		// Running right triggers the split: the camera zooms out to size 8, and the single centre
		// timer gives way to a left and a right one.
		Do("hold RightArrow 0.8", "wait 2.2");
		Assert.Equal(8f, Camera.main.orthographicSize);
		Assert.False(Find("CenterTimer").activeSelf);
		Assert.True(Find("RightTimer").activeSelf);
		Assert.True(Find("LeftTimer").activeSelf);
	}

	[Fact]
	public void DeathFadesThePlayerAndRespawnsItAtTheLastCheckpoint()
	{
		Tutorial();
		// Two runs right pass the checkpoint at x = -6 and then reach a death. The death sound
		// plays, control goes off and the sprite becomes fully transparent.
		Do("hold RightArrow 1.1", "wait 1.5", "hold RightArrow 0.7", "wait 1.2");
		Assert.Equal("Audio/Death", OneShot());
		Assert.False(Control());
		Assert.Equal(0f, Get<SpriteRenderer>("Player").color.a);
		Do("wait 1.6");
		Assert.Equal(-6f, At("Player").x, 2);
		Assert.Equal(0.5f, At("Player").y, 2);
		Assert.Equal(1f, Get<SpriteRenderer>("Player").color.a);
		Assert.True(Control());
	}

	[Fact]
	public void DeathWithNoCheckpointLogsAnErrorAndReloads()
	{
		Tutorial();
		// Dropping the player below the level before any checkpoint is registered makes the death
		// reload scene 2. This puts the player back at its start x of -8.
		Put("Player", 5.5f, -7.5f);
		Do("wait 0.1");
		Assert.Contains("Error: Respawn requested but no checkpoint registered. Restarting level instead.", Log);
		Assert.Equal(2, Log.Count(l => l == "Loaded scene 2 \"level 1 tutorial\""));
		Assert.Equal(-8f, At("Player").x);
	}

	[Fact]
	public void DoorMovesThePlayerToItsExitAndThePortToItsOwn()
	{
		Tutorial();
		Put("Player", 13.5f, 0.5f);
		// The door near x = 14 teleports the player to between 20 and 22. It keeps y, sets z to -1
		// and starts the door's particles.
		Do("hold RightArrow 0.2");
		Assert.InRange(At("Player").x, 20f, 22f);
		Assert.Equal(0.5f, At("Player").y, 2);
		Assert.Equal(-1f, At("Player").z);
		Assert.True(Get<ParticleSystem>("Particle System").isPlaying);
		Assert.Equal("Audio/DoorActivate", OneShot());
		Put("Player", 28, 0.5f);
		Do("hold RightArrow 0.2");
		Assert.InRange(At("Player").x, 33f, 34.5f);
	}

	[Fact]
	public void TriggerTextShowsOnceAndFallingTextFallsAfterItsWait()
	{
		Tutorial();
		Put("Player", -4.5f, 0.5f);
		Do("hold RightArrow 0.25", "wait 0.5");
		Assert.Equal(1f, Mat("HintText").color.a);
		Do("wait 2.5");
		Assert.Equal(0f, Mat("HintText").color.a);
		Put("Player", -4.5f, 0.5f);
		Do("hold RightArrow 0.25", "wait 0.3");
		Assert.Equal(0f, Mat("HintText").color.a);
		Put("Player", 11, 0.5f);
		// The falling text waits: its gravity scale is still 0 after 1.5 s. By 2.5 s it is 1, with
		// a spin of 10, and the text has dropped below y = 0.
		Do("press RightArrow", "wait 1.5");
		Assert.Equal(0f, Get<Rigidbody2D>("FallingTextRoot").gravityScale);
		Do("wait 1");
		Assert.Equal(1f, Get<Rigidbody2D>("FallingTextRoot").gravityScale);
		Assert.Equal(10f, Get<Rigidbody2D>("FallingTextRoot").angularVelocity);
		Assert.True(At("FallingTextRoot").y < 0);
	}

	[Fact]
	public void FinaleStopsTheLevelAndEndsOnABeatenTitle()
	{
		Start("level 5 unstable");
		// 1.7 s of running right reaches the finale, which turns every collider off, stops the
		// camera follow and colour effects, and hides the timer.
		Do("hold RightArrow 1.7", "wait 0.1");
		Assert.All(Object.FindObjectsOfType<Collider2D>(), c => Assert.False(c.enabled));
		Assert.False(Get<SmoothFollow>("Main Camera").enabled);
		Assert.False(ColorManager.Instance.ColorEffectsActive);
		Assert.False(Find("CenterTimer").activeSelf);
		Do("wait 3");
		Assert.False(Get<AudioSource>("Music").isPlaying);
		Assert.Equal(0f, Mat("GroundA").GetFloat("_FinalAlpha"));
		Assert.True(At("Player").x < 0 && At("Player").y < -5);
		// After the fall, the camera is back at the origin at z = -10 with size 5. The title
		// follows 4 s later as a beaten game.
		Do("wait 13");
		Assert.Equal(new Vector3(0, 0, -10).ToString(), At("Main Camera").ToString());
		Assert.Equal(5f, Camera.main.orthographicSize);
		Do("wait 4");
		Assert.Equal("title", Scene);
		Assert.True(GameStatus.instance.HasBeatenGame);
		Assert.True(Find("TimeText").activeSelf);
	}

	[Fact]
	public void EscapeHeldQuitsToTheTitleAndCtrlAltKeysSkipReloadAndFlip()
	{
		Start("level 5 unstable");
		// Half a second of Escape shows the quit UI, which goes once the key is released. Holding
		// it 2.1 s returns to the title and fades the music out.
		Do("hold Escape 0.5");
		Assert.NotNull(Find("QuitUI"));
		Do("wait 0.1");
		Assert.Null(Find("QuitUI"));
		Do("hold Escape 2.1");
		Assert.Equal("title", Scene);
		Do("wait 1.1");
		Assert.False(Get<AudioSource>("Music").isPlaying);
		Start("level 1 tutorial");
		Do("press LeftControl+LeftAlt+N");
		Assert.Equal("level 5 unstable", Scene);
		// After the second N and the Backspace, scene 3 is still current and has been loaded twice
		// in all. B then flips HasBeatenGame and loads it a third time.
		Do("press LeftControl+LeftAlt+N", "wait 0.1", "press RightControl+RightAlt+Backspace");
		Assert.Equal("level 5 unstable", Scene);
		Assert.Equal(2, Log.Count(l => l.StartsWith("Loaded scene 3")));
		bool beaten = GameStatus.instance.HasBeatenGame;
		Do("wait 0.1", "press LeftControl+LeftAlt+B");
		Assert.NotEqual(beaten, GameStatus.instance.HasBeatenGame);
		Assert.Equal(3, Log.Count(l => l.StartsWith("Loaded scene 3")));
	}

	[Fact]
	public void AudioFadesMusicInAndABeginCancelsAStopStillFading()
	{
		Start("credits");
		AudioManager.instance.BeginMusic(AudioManager.Music.MusicSad, 1f);
		Do("wait 0.5");
		// Halfway through a 1 s fade-in the volume must be between 0.3 and 0.7, and the music
		// loops.
		Assert.InRange(Get<AudioSource>("Music").volume, 0.3f, 0.7f);
		Assert.True(Get<AudioSource>("Music").loop);
		AudioManager.instance.StopMusic(0.25f);
		Do("wait 0.1");
		// Starting music 0.1 s into a 0.25 s stop must cancel that stop, so the new clip ends up
		// playing at full volume.
		AudioManager.instance.BeginMusic(AudioManager.Music.MusicHappy, 0.05f);
		Do("wait 0.5");
		Assert.True(Get<AudioSource>("Music").isPlaying);
		Assert.Equal("Audio/MusicHappy", Clip("Music"));
		Assert.Equal(1f, Get<AudioSource>("Music").volume);
		AudioManager.instance.BeginAmbient(AudioManager.Ambient.GrayAmbient, 0f);
		AudioManager.instance.StopAmbient(0.5f);
		Do("wait 0.6");
		Assert.False(Get<AudioSource>("Ambient").isPlaying);
		AudioManager.instance.PlayColorChangeSfx(Mood.Blue);
		Assert.Equal("Audio/ColorChangeBlue", OneShot());
	}
}
