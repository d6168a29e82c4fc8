/*
 * Runs the level's mood-color state and color-change effects. It finds the player, checks each
 * frame which color lies just above or below them, and turns off the colliders of objects with
 * that color. SetNewColor and TemporaryColorChange each hand a ColorEffectManager an EffectStatus,
 * then drive its radius from a LeanTween value tween. A permanent change ends by setting the new
 * baseline for the given half. It can also swap the music and always plays a sound effect. A
 * ColorEffectManager is needed on the same GameObject, and a "Player"-tagged object with a
 * DemoScene component is needed in the scene.
 */
using UnityEngine;
using System.Collections;

public class ColorManager : MonoBehaviour {
	private static ColorManager _instance;

	public static ColorManager Instance {
		get {
			// Unity's object truth test is false for null or destroyed objects, so a destroyed
			// instance also triggers a fresh search under the main camera.
			if (!_instance) {
				_instance = Camera.main.GetComponentInChildren<ColorManager>();
			}

			return _instance;
		}
	}

	public enum ColorHalf {
		Unified = 0,
		Left = 1,
		Right = 2
	};


	public enum MoodColor {
		Green		 = 0,
		Blue		 = 1,
		Red		 = 2,
		Gray		 = 3,
		Purple	 = 4
	};

	[SerializeField] private bool musicForColorChange;

	[SerializeField] MoodColor _leftColor;
	public MoodColor LeftColor {
		get {
			return _leftColor;
		}
	}

	[SerializeField] MoodColor _rightColor;
	public MoodColor RightColor {
		get {
			return _rightColor;
		}
	}

	MoodColor _colorBehindCharacter;
	public MoodColor ColorBehindCharacter {
		get {
			return _colorBehindCharacter;
		}
		// Writes that do not change the color do nothing, so the scan in UpdateColoredColliders
		// runs only when the color behind the player actually changes.
		private set {
			if (value != _colorBehindCharacter) {
				_colorBehindCharacter = value;
				if (ColorEffectsActive) {
					UpdateColoredColliders (_colorBehindCharacter);
				}
			}
		}
	}
		
	public bool ColorEffectsActive { get; set; }

	Transform player;

	void Start() {
		// Effects start active, and the two baselines are set before the first color lookup so
		// that GetColorAtPosition has the starting halves to read.
		ColorEffectsActive = true;
		GetComponent<ColorEffectManager>().SetBaseline(_leftColor, ColorHalf.Left);
		GetComponent<ColorEffectManager>().SetBaseline(_rightColor, ColorHalf.Right);

		player = GameObject.FindGameObjectWithTag("Player").transform;
		_colorBehindCharacter = GetComponent<ColorEffectManager>().GetColorAtPosition(player.transform.position);
		UpdateColoredColliders(_colorBehindCharacter);
	}

	void LateUpdate() {
		Vector3 playerPositionToCheck = player.transform.position;
		// The probe point moves one scaled unit ahead of vertical motion: above when rising, below
		// when falling or still. With scale y 2 and position y 5, it checks y 7 when rising and y
		// 3 otherwise.
		if (player.GetComponent<DemoScene>().velocity.y > 0.0f) {
			playerPositionToCheck.y += 1.0f * player.localScale.y;
		} else {
			playerPositionToCheck.y -= 1.0f * player.localScale.y;
		}
		ColorBehindCharacter = GetComponent<ColorEffectManager>().GetColorAtPosition(playerPositionToCheck);
	}

	public void SetNewColor(MoodColor color, Vector3 changeLocation, ColorManager.ColorHalf half = ColorHalf.Unified, bool rapid = false) {
		// The same status object is shared with the effect, so writing radius and completed here
		// is how the tween reports progress to ColorEffectManager.
		ColorEffectManager.EffectStatus status = new ColorEffectManager.EffectStatus();

		System.Action finish = () => {
			GetComponent<ColorEffectManager>().SetBaseline(color, half);
			status.completed = true;
		};

		LTDescr descr;
		// The radius grows from 1 to 50 with ease-out, over 6 seconds for rapid changes and 8
		// seconds otherwise.
		if (rapid) {
			descr = LeanTween.value(this.gameObject, 1, 50, 6).setEase(LeanTweenType.easeOutQuad);
		} else {
			descr = LeanTween.value(this.gameObject, 1, 50, 8).setEase(LeanTweenType.easeOutQuad);
		}

		descr.setOnComplete(finish);
		descr.setOnUpdate((float val) => {
			status.radius = val;
			// Once the circle covers every screen corner, the rest of the growth would not be
			// visible, so the tween is cancelled and the baseline is applied right away.
			if (DoesEffectCoverScreen(changeLocation, val)) {
				descr.cancel();
				finish();
			}
		});

		// The false flag is the opposite of the one TemporaryColorChange passes, and the half
		// decides which side's baseline finish updates.
		GetComponent<ColorEffectManager>().AddEffect(color, changeLocation, status, false, half);

		if (musicForColorChange) {
      StartCoroutine(StartMusic(color, 0.25f));
		}
		AudioManager.instance.PlayColorChangeSfx (color);
	}

	public void TemporaryColorChange(MoodColor newColor, Vector3 changeSource, float openTime, float closeTime, float changeSize) {
		ColorEffectManager.EffectStatus status = new ColorEffectManager.EffectStatus();
		
		LTDescr descr = LeanTween.value(this.gameObject, 0, changeSize, (openTime + closeTime) / 2.0f)
			.setEase(LeanTweenType.easeOutCubic).setLoopPingPong(1);
		descr.setOnComplete(() => {
			status.completed = true;
		});
		descr.setOnUpdate((float val) => {
			status.radius = val;
		});

		GetComponent<ColorEffectManager>().AddEffect(newColor, changeSource, status, true);
		AudioManager.instance.PlayColorChangeSfx (newColor);
	}

	bool DoesEffectCoverScreen(Vector3 center, float radius) {
		// The corners lie at the effect's depth, so only the play plane's distances count.
		float depth = center.z - Camera.main.transform.position.z;
		Vector3 bottomLeft = Camera.main.ViewportToWorldPoint(new Vector3(0.0f, 0.0f, depth));
		Vector3 topLeft = Camera.main.ViewportToWorldPoint(new Vector3(0.0f, 1.0f, depth));
		Vector3 topRight = Camera.main.ViewportToWorldPoint(new Vector3(1.0f, 1.0f, depth));
		Vector3 bottomRight = Camera.main.ViewportToWorldPoint(new Vector3(1.0f, 0.0f, depth));

		bool coverTotal = CircleContainsPoint(center, radius, bottomLeft)
			&& CircleContainsPoint(center, radius, topLeft)
			&& CircleContainsPoint(center, radius, topRight)
			&& CircleContainsPoint(center, radius, bottomRight);
		
		return coverTotal;
	}

	bool CircleContainsPoint(Vector3 center, float radius, Vector3 point) {
		// The radius is padded by 10% and compared with squared distance to skip a square root.
		// With radius 10 the limit is 11, so a corner 10.5 away counts as inside, but one exactly
		// 11 away does not.
		float effectiveArea = radius * 1.1f;

		Vector3 distanceVector = center - point;
		float sqrDistance = distanceVector.sqrMagnitude;
		return (sqrDistance < effectiveArea * effectiveArea);
	}

	IEnumerator StartMusic(MoodColor c, float delay) {
		//Switch to new music
		AudioManager.instance.StopMusic(delay);
		
		//Wait till color change takes effect, then change music
		yield return new WaitForSeconds(delay);
		
		AudioManager.Music m;
		switch (c) {
		case MoodColor.Blue:
			m = AudioManager.Music.MusicSad;
			break;
		case MoodColor.Red:
			m = AudioManager.Music.MusicAngry;
			break;
		case MoodColor.Green:
			m = AudioManager.Music.MusicHappy;
			break;
		default:
			yield break;
		}
		
		//If new music is happy and we're on the first level, new music should be the intro music instead
		if (m == AudioManager.Music.MusicHappy && Application.loadedLevelName == "level 1 tutorial") {
			m = AudioManager.Music.MusicIntro;
		}
		
		AudioManager.instance.BeginMusic(m, 0.05f);
	}

	void UpdateColoredColliders(MoodColor c) {
		// Every ColoredObject whose color matches c loses its colliders, and every other one gets
		// them back, so the player can pass through platforms of the color behind them.
		ColoredObject[] coloredObjects = FindObjectsOfType<ColoredObject>();
		for (int i = 0; i < coloredObjects.Length; i++) {
			coloredObjects[i].CurrentlyEnabled = coloredObjects[i].CurrentMoodColor != c;
		}
	}
}
