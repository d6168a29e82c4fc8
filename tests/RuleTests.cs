/*
 * Each test loads a scene through Play, advances time with wait commands so the scene's scripts
 * run, then calls ColorEffectManager or the helpers directly and checks the resulting moods,
 * textures and material values. The tests cover enum and interface helpers, which effect wins at a
 * point, the per-half effect limit, platform texture choice, timed split baseline changes, and
 * text that hides words matching the background.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;
using static Play;
using Mood = ColorManager.MoodColor;
using Half = ColorManager.ColorHalf;

/// <summary>The rules and branches the jobs rest on.</summary>
public class RuleTests
{
	/// <summary>
	/// A stub whose only use is being a component that implements ISegmentsProvider.
	/// </summary>
	class Segments : MonoBehaviour, ISegmentsProvider
	{
		public Vector3 Segment(int i) { return Vector3.zero; }
		public Vector3 Tangent(int i) { return Vector3.zero; }
		public int Count { get { return 0; } }
	}

	[Fact]
	public void HelpersChooseParseEnumsAndFindInterfaces()
	{
		Start("credits");
		Assert.Equal(Mood.Purple, Utils.ParseEnumString<Mood>("Purple"));
		// Parsing is case sensitive, so a lowercase name throws.
		Assert.Throws<ArgumentException>(() => Utils.ParseEnumString<Mood>("purple"));
		// Declaration order, so index 4 in the next check is Purple.
		Assert.Equal(new[] { "Green", "Blue", "Red", "Gray", "Purple" }, Utils.GetEnumStrings<Mood>());
		Assert.Equal(Mood.Purple, Utils.GetEnumValues<Mood>()[4]);
		Assert.False(Utils.Chance(0f));
		Assert.Equal(Mood.Red, Utils.ChooseRandom(new[] { Mood.Red }));
		GameObject holder = new GameObject("Holder", typeof(Segments));
		new GameObject("Child", typeof(Segments)).transform.SetParent(holder.transform);
		// Only the holder itself is searched, so the child's component is left out; the InChildren
		// calls below find both.
		Assert.Single(holder.GetInterfaces<ISegmentsProvider>());
		Assert.Same(holder.GetComponent<Segments>(), holder.GetInterface<ISegmentsProvider>());
		Assert.Equal(2, holder.GetInterfacesInChildren<ISegmentsProvider>().Length);
		Assert.Same(holder.GetComponent<Segments>(), holder.GetInterfaceInChildren<ISegmentsProvider>());
		// A class type rather than an interface throws, from a GameObject and from a Transform
		// alike.
		Assert.Throws<SystemException>(() => holder.GetInterfaces<Segments>());
		Assert.Throws<SystemException>(() => holder.transform.GetInterface<Segments>());
	}

	[Fact]
	public void NewestEffectWinsAndXZeroCountsAsTheLeftHalf()
	{
		Start("level 1 tutorial");
		Do("wait 0.1");
		ColorEffectManager fx = Effects();
		// Red has no half argument, so it covers both halves; Blue, added later, is right half
		// only.
		fx.AddEffect(Mood.Red, new Vector3(2, 0, 0), new ColorEffectManager.EffectStatus { radius = 5 }, false);
		fx.AddEffect(Mood.Blue, new Vector3(2, 0, 0), new ColorEffectManager.EffectStatus { radius = 1 }, false, Half.Right);
		// At (2,0,0) both effects cover the point and the newer Blue wins; at (4,0,0) the distance
		// is 2, beyond Blue's radius 1 but inside Red's 5; at (2,5,0) the distance is exactly 5
		// and the result is already Gray.
		Assert.Equal(Mood.Blue, fx.GetColorAtPosition(new Vector3(2, 0, 0)));
		Assert.Equal(Mood.Red, fx.GetColorAtPosition(new Vector3(4, 0, 0)));
		Assert.Equal(Mood.Gray, fx.GetColorAtPosition(new Vector3(2, 5, 0)));
		fx.AddEffect(Mood.Green, Vector3.zero, new ColorEffectManager.EffectStatus { radius = 1 }, false, Half.Left);
		Assert.Equal(Mood.Green, fx.GetColorAtPosition(Vector3.zero));
		// At x = 0.01 the point is in the right half, where Green does not exist, so Red at
		// distance 1.99 wins.
		Assert.Equal(Mood.Red, fx.GetColorAtPosition(new Vector3(0.01f, 0, 0)));
	}

	[Fact]
	public void EachHalfKeepsAtMostSixEffectsAndDropsCompletedOnes()
	{
		Start("level 1 tutorial");
		Do("wait 0.1");
		ColorEffectManager fx = Effects();
		ColorEffectManager.EffectStatus first = new ColorEffectManager.EffectStatus { radius = 5 };
		// Added to both halves, which is why the right half holds exactly one effect below.
		fx.AddEffect(Mood.Red, Vector3.zero, first, false);
		// Filling the left half to NUM_EFFECTS pushes out the oldest effect, the Red one.
		for (int i = 0; i < ColorEffectManager.NUM_EFFECTS; i++)
			fx.AddEffect(Mood.Green, Vector3.zero, new ColorEffectManager.EffectStatus(), false, Half.Left);
		Assert.Equal(ColorEffectManager.NUM_EFFECTS, fx.effectsLeft.Count);
		Assert.DoesNotContain(fx.effectsLeft, e => e.backgroundMood == Mood.Red);
		Assert.Equal("_LeftRadius5", fx.effectsLeft[5].radiusPropertyName);
		Assert.Single(fx.effectsRight);
		// After one update the completed effect leaves the right list and its slot's radius is
		// reset to 0.
		first.completed = true;
		Do("wait 0.05");
		Assert.Empty(fx.effectsRight);
		Assert.Equal(0f, Mat("BackgroundRight").GetFloat("_Radius0"));
	}

	[Fact]
	public void PlatformTexturesFollowTheBackgroundAndAreClearOverTheirOwnColour()
	{
		Start("level 1 tutorial");
		Do("wait 0.1");
		ColorEffectManager fx = Effects();
		// Read by reflection so the checks below can compare textures by reference.
		object clear = Field(fx.GetComponent<ColorPlatformManager>(), "transparentTexture");
		fx.SetBaseline(Mood.Blue);
		Assert.Equal("redPlatformBlueBG", Tex("RedBridge", "_LeftBaseTexture"));
		Assert.Equal("greenPlatformBlueBG", Tex("GreenPlatform", "_RightBaseTexture"));
		// A platform over a background of its own colour gets the clear texture; the gray and
		// purple platforms keep their own textures.
		Assert.Same(clear, Mat("BluePlatform").GetTexture("_LeftBaseTexture"));
		Assert.Equal("grayPlatformDefaultBG", Tex("GrayPlatform", "_LeftBaseTexture"));
		Assert.Equal("purplePlatform", Tex("PurplePlatform", "_LeftBaseTexture"));
		// Only the left half changes, so the right side still shows blue.
		fx.SetBaseline(Mood.Purple, Half.Left);
		Assert.Equal("redPlatformDefaultBG", Tex("RedBridge", "_LeftBaseTexture"));
		Assert.Equal("redPlatformBlueBG", Tex("RedBridge", "_RightBaseTexture"));
		Assert.Equal("blueBackground", Tex("BackgroundRight", "_BaseTexture"));
		// The right half's first effect slot drives texture 0 and radius 0 on each platform
		// material, while left slot 0 stays clear.
		fx.AddEffect(Mood.Green, Vector3.one, new ColorEffectManager.EffectStatus { radius = 2 }, false, Half.Right);
		Assert.Equal("redPlatformGreenBG", Tex("RedBridge", "_RightTexture0"));
		Assert.Same(clear, Mat("GreenPlatform").GetTexture("_RightTexture0"));
		Assert.Equal(2f, Mat("RedBridge").GetFloat("_RightRadius0"));
		Assert.Same(clear, Mat("RedBridge").GetTexture("_LeftTexture0"));
	}

	[Fact]
	public void SplitChangesRunRightThenLeftEachAStepAhead()
	{
		Start("level 5 unstable");
		// Holding right starts the change; the right timer shows the next colour before the right
		// baseline switches.
		Do("wait 5", "hold RightArrow 0.8");
		Assert.Equal("greenBackground", Tex("RightTimer", "_Texture"));
		Do("wait 5");
		Assert.Equal(Mood.Green, Effects().baselineRight);
		// When the right half has changed, the left half is still blue and its timer already shows
		// red.
		Assert.Equal(Mood.Blue, Effects().baselineLeft);
		Assert.Equal("redBackground", Tex("LeftTimer", "_Texture"));
		Do("wait 3");
		Assert.Equal(Mood.Red, Effects().baselineLeft);
	}

	[Fact]
	public void ThreeColourTextHidesTheWordWhoseColourIsBehindIt()
	{
		Tutorial();
		// Only the last two hex digits of each colour tag differ: over Green the green word has 00
		// and over Blue the blue word does; over Red both have FF and over Gray both have 00.
		string[] expected = {
			"<color=#0011B5FF>blue</color><color=#00EB6400>green</color>",
			"<color=#0011B500>blue</color><color=#00EB64FF>green</color>",
			"<color=#0011B5FF>blue</color><color=#00EB64FF>green</color>",
			"<color=#0011B500>blue</color><color=#00EB6400>green</color>" };
		Mood[] baselines = { Mood.Green, Mood.Blue, Mood.Red, Mood.Gray };
		for (int i = 0; i < baselines.Length; i++)
		{
			Effects().SetBaseline(baselines[i]);
			Do("wait 0.05");
			Assert.Equal(expected[i], Get<TextMesh>("ThreeColorText").text);
		}
	}
}
