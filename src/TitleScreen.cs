/*
 * Sets up the title screen from GameStatus: a slow fade-in and a longer input lockout right after
 * beating the game, and a run-time display once it has been beaten. Update then handles quit,
 * credits and a one-time start, which records the start time, spawns the level transition to the
 * tutorial and fades the screen out.
 */
using UnityEngine;
using System.Collections;

public class TitleScreen : MonoBehaviour
{
	[SerializeField] GameObject levelTransitionPrefab;
	[SerializeField] RectTransform startText;
	[SerializeField] UnityEngine.UI.Text timeText;
	[SerializeField] UnityEngine.UI.Image characterImage;
	bool gameStarted = false;

	/// <summary>
	/// Replaced in Start with 2 s after beating the game and 0.25 s otherwise, so keys pressed
	/// while arriving are ignored.
	/// </summary>
	float inputDisableDuration = 0.5f;

	IEnumerator Start()
	{
		if( GameStatus.instance.JustBeatGame )
		{
			// Slowly fade in the title screen
			AudioManager.instance.BeginAmbient( AudioManager.Ambient.GrayAmbient, 5f );
			CanvasGroup canvasGroup = GetComponent<CanvasGroup>();
			canvasGroup.alpha = 0f;
			LeanTween.value( gameObject, 0f, 1f, 5.0f )
				.setOnUpdate( (float val) => { canvasGroup.alpha = val; } )
				.setEase( LeanTweenType.easeInOutQuad );
			inputDisableDuration = 2.0f;
		}
		else
		{
			AudioManager.instance.BeginAmbient( AudioManager.Ambient.GrayAmbient, 2f );
			inputDisableDuration = 0.25f;
		}

		if( GameStatus.instance.HasBeatenGame )
		{
			float elapsed = GameStatus.instance.TimeEnded - GameStatus.instance.TimeStarted;
			// Real-time based: e.g. 125.678 s gives 2 minutes, 5 seconds and 67 hundredths, shown
			// as 02:05.67.
			int totalSeconds = (int)Mathf.Floor( elapsed );
			// Floor keeps the hundredths within 0-99; 12.341s gives 34.
			int fractionSeconds = (int)Mathf.Floor( (elapsed - totalSeconds) * 100);
			int minutes = totalSeconds / 60;
			int seconds = totalSeconds % 60;

			timeText.text = string.Format( "{0:D2}:{1:D2}.{2:D2}",
			                              minutes, seconds, fractionSeconds);
		}
		else
		{
			timeText.gameObject.SetActive( false );
		}

		LeanTween.textAlpha( startText, 0.2f, 2.0f )
			.setLoopPingPong()
			.setEase( LeanTweenType.easeInQuad );

		Cursor.visible = false;

		// Clearing waits one frame, so reads of JustBeatGame during this first frame still see it
		// set.
		yield return null;
		GameStatus.instance.JustBeatGame = false;
	}

	void Update()
	{
		if( Time.timeSinceLevelLoad > inputDisableDuration )
		{
			if ( Input.GetKeyDown( KeyCode.Escape ) )
			{
				Application.Quit();
			}
			else if ( Input.GetKeyDown( KeyCode.Tab ) )
			{
				Application.LoadLevel( "credits" );
			}
			else if ( !gameStarted && Input.GetKeyDown( KeyCode.Space ) )
			{
				gameStarted = true;
				GameStatus.instance.TimeStarted = Time.realtimeSinceStartup;
				AudioManager.instance.PlaySfx( AudioManager.SFX.DoorTeleport );

				GameObject transitionObj = Instantiate( levelTransitionPrefab ) as GameObject;
				LevelTransitionEffect transitionEffect = transitionObj.GetComponent< LevelTransitionEffect >();
				transitionEffect.levelNameToLoad = "level 1 tutorial";
				// Player control stays off when the transition ends.
				transitionEffect.enableControlsOnComplete = false;

				CanvasGroup canvasGroup = GetComponent<CanvasGroup>();
				// Cancels tweens on this object, such as the fade-in, so none keeps raising the
				// alpha during this fade-out.
				LeanTween.cancel( gameObject );
				LeanTween.value( gameObject, canvasGroup.alpha, 0f, 0.5f )
					.setOnUpdate( (float val) => { canvasGroup.alpha = val; } );
			}
		}
	}
}
