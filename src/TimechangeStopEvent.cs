/*
 * Ends the game when the player first enters this trigger. Colour cycling, colliders and music
 * stop, and the marked objects fade out. The camera drifts back to its starting size and to the
 * origin while random full-screen colours flash ever faster. A purple fill then leads to the title
 * scene with the beaten-game flags set. The trigger handler is a coroutine that holds the whole
 * sequence, and the two RandomColorBesides overloads pick the colours.
 */
using UnityEngine;
using System.Collections;
using System.Linq;

public class TimechangeStopEvent : MonoBehaviour
{
	bool ran = false;

	[SerializeField] TimedColorChange colorChanger;
	[SerializeField] DemoScene playerCharacter;
	[SerializeField] MeshRenderer[] objectsToHide;

	/// <summary>
	/// Captured in Start, before any trigger can run, so the final camera tween can restore it.
	/// </summary>
	float originalCameraSize;

	ColorManager.MoodColor[] colorChoices = new ColorManager.MoodColor[] { 
		ColorManager.MoodColor.Red, 
		ColorManager.MoodColor.Green, 
		ColorManager.MoodColor.Blue };

	void Start()
	{
		originalCameraSize = Camera.main.orthographicSize;
	}

	void Update()
	{
	
	}

	IEnumerator OnTriggerEnter2D( Collider2D other )
	{
		GameStatus.instance.TimeEnded = Time.realtimeSinceStartup;

		if( ran || other.gameObject.tag != "Player" )
		{
			yield break;
		}

		ran = true;
		colorChanger.Stop();

		yield return null;

		ColorManager.Instance.ColorEffectsActive = false;

		// Disables every Collider2D in the scene, this trigger included, so no further trigger or
		// collision fires during the ending.
		foreach( Collider2D c in FindObjectsOfType< Collider2D >() )
		{
			c.enabled = false;
		}

		AudioManager.instance.StopMusic( 0.5f );

		// Hide all our stuff
		Material[] materialsToHide =
			objectsToHide.Select( obj => obj.material )
			.Where( m => m.HasProperty( "_FinalAlpha" ) )
			.ToArray();

		LeanTween.value( gameObject, 1f, 0f, 2.5f )
			.setOnUpdate( (float val) => {
				foreach ( Material m in materialsToHide )
				{
					m.SetFloat( "_FinalAlpha", val );
				}
			} );

		// Waits out any upward motion, so the fall animation starts at the top of a jump.
		while ( playerCharacter.GetComponent<Prime31.CharacterController2D>().velocity.y > 0 )
		{
			yield return null;
		}
		playerCharacter.DisableControl( -1 );
		playerCharacter.GetComponent<Animator>().Play( Animator.StringToHash( "Fall" ) );

		// SmoothFollow is turned off so it does not fight the 16-second camera size and position
		// tweens.
		Camera.main.GetComponent< SmoothFollow >().enabled = false;
		LeanTween.value( Camera.main.gameObject, Camera.main.orthographicSize, originalCameraSize, 16.0f )
			.setOnUpdate( (float value) => Camera.main.orthographicSize = value )
			.setEase( LeanTweenType.easeInOutCubic );
		LeanTween.move( Camera.main.gameObject, new Vector3( 0, 0, -10 ), 16.0f )
		.setEase( LeanTweenType.easeInOutCubic );

		yield return new WaitForSeconds( 2.0f );

		ColorManager.MoodColor newColor = RandomColorBesides( ColorManager.Instance.LeftColor, ColorManager.Instance.RightColor );
		ColorManager.Instance.SetNewColor( newColor, RandomPointOnScreen(), ColorManager.ColorHalf.Unified, false );
		yield return new WaitForSeconds( 2.0f );

		float spamDuration = 12.0f;
		float startTime = Time.time;
		float beginFrequency = 0.75f;
		float endFrequency = 5.0f;
		while ( Time.time < startTime + spamDuration )
		{
			newColor = RandomColorBesides( newColor );
			ColorManager.Instance.SetNewColor( newColor, RandomPointOnScreen(), ColorManager.ColorHalf.Unified, true );
			float elapsedPercent = ( Time.time - startTime ) / spamDuration;
			// The flash rate rises linearly from 0.75 to 5 per second; e.g. 6 s in, the rate is
			// 2.875, so the next wait is about 0.35 s.
			float currentFrequency = Mathf.Lerp( beginFrequency, endFrequency, elapsedPercent );
			yield return new WaitForSeconds( 1.0f / currentFrequency );
		}

		yield return new WaitForSeconds( 1.0f );

		// Fade the character.
		LeanTween.alpha( playerCharacter.gameObject, 0.0f, 0.25f ).setEase( LeanTweenType.easeOutQuad );

		ColorManager.Instance.SetNewColor( ColorManager.MoodColor.Purple,
		                                  Camera.main.ViewportToWorldPoint( new Vector3( 0.5f, 0.5f, 0f ) ),
		                                  ColorManager.ColorHalf.Unified, false );

		yield return new WaitForSeconds( 2.0f );

		GameStatus.instance.JustBeatGame = true;
		GameStatus.instance.HasBeatenGame = true;

		Application.LoadLevel( "title" );
	}

	Vector3 RandomPointOnScreen()
	{
		float xPercent = Random.Range( 0.3f, 0.7f );
		float yPercent = Random.Range( 0.3f, 0.7f );
		return Camera.main.ViewportToWorldPoint( new Vector3( xPercent, yPercent, 0 ) );
	}

	/// <summary>
	/// Draws repeatedly from Red, Green and Blue: each try succeeds with probability 2/3 when color
	/// is one of them, and the first pick is kept when it is not.
	/// </summary>
	ColorManager.MoodColor RandomColorBesides( ColorManager.MoodColor color )
	{
		ColorManager.MoodColor choice;
		do
		{
			choice = Utils.ChooseRandom( colorChoices );
		} while( choice == color );

		return choice;
	}

	/// <summary>
	/// With two different listed colours excluded, only one choice remains, so each try succeeds
	/// with probability 1/3; equal or unlisted exclusions leave more choices.
	/// </summary>
	ColorManager.MoodColor RandomColorBesides( ColorManager.MoodColor color1, ColorManager.MoodColor color2 )
	{
		ColorManager.MoodColor choice;
		do
		{
			choice = Utils.ChooseRandom( colorChoices );
		} while( choice == color1 || choice == color2 );
		
		return choice;
	}
}
