using UnityEngine;
using System.Collections;

/// <summary>
/// Fades in over the current scene, loads the target level partway through the colour change, then
/// fades out and destroys itself.
/// </summary>
public class LevelTransitionEffect : MonoBehaviour
{
	// These colors will all be very similar, but they'll be our ending and starting points, respectively
	[SerializeField] Color levelEndColor = Color.white;
	[SerializeField] Color levelStartColor = Color.black;

	public string levelNameToLoad = string.Empty;
	public int levelIndexToLoad = -1;
	public bool enableControlsOnComplete = true;

	IEnumerator Start()
	{
		// The object must survive the scene load so the fade can finish over the new level.
		DontDestroyOnLoad( gameObject );

		// Start by fading in our transition
		// First initial alpha should be 0, so we can ease-in the fade
		Color actualStartcolor = levelEndColor;
		actualStartcolor.a = 0f;
		GetComponent<Renderer>().material.color = actualStartcolor;

		float fadeInDuration = 0.6f;

		// Layer a fade in over top of our color phade
		LeanTween.alpha( gameObject, 1f, fadeInDuration )
			.setEase( LeanTweenType.easeInOutQuad );
		
		float controlDisableDelay = 0.15f;
		yield return new WaitForSeconds( controlDisableDelay );

		// The title screen may have no tagged Player, so control is only disabled when one exists.
		if (GameObject.FindGameObjectWithTag("Player") != null)
		{
			GameObject.FindGameObjectWithTag( "Player" ).GetComponent< DemoScene >().DisableControl();
		}

		// Wait for the fade-in to finish, then begin changing color
		yield return new WaitForSeconds( fadeInDuration - controlDisableDelay );

		float colorFadeDuration = 3f;
		float levelChangePoint = 1.8f;

		LeanTween.color( gameObject, levelStartColor, colorFadeDuration )
			.setEase( LeanTweenType.easeInOutQuad );
		
		// With 3s of colour fade and a change point of 1.8s, the scene loads 1.2s in, leaving 1.8s
		// of the tween to play over the new level.
		yield return new WaitForSeconds( colorFadeDuration - levelChangePoint );

		// At the right point, change scenes
		if( levelNameToLoad.Length > 0 )
		{
			Application.LoadLevel( levelNameToLoad );
		}
		else
		{
			Application.LoadLevel( levelIndexToLoad );
		}

		// Waits one frame so the new scene's Player exists before it is looked up.
		yield return null;

		if ( Application.loadedLevel != 2 )
		{
			GameObject.FindGameObjectWithTag( "Player" ).GetComponent< Prime31.CharacterController2D >().warpToGrounded();
		}

		// Control is disabled again because the new scene's Player is a different object from the
		// one disabled before the load.
		GameObject.FindGameObjectWithTag( "Player" ).GetComponent< DemoScene >().DisableControl();

		yield return new WaitForSeconds( levelChangePoint );

		float fadeOutDuration = 1.0f;

		LeanTween.alpha( gameObject, 0f, fadeOutDuration )
			.setEase( LeanTweenType.easeInOutQuad );

		yield return new WaitForSeconds( fadeOutDuration / 2 );

		// Controls return halfway through the 1s fade-out, at 0.5s, so the player can move before
		// the overlay is gone.
		if (enableControlsOnComplete)
		{
			GameObject.FindGameObjectWithTag( "Player" ).GetComponent< DemoScene >().EnableControl();
		}

		yield return new WaitForSeconds( fadeOutDuration / 2 );

		Destroy( gameObject );
	}

	void Update()
	{
		// Keeps the overlay one unit in front of the camera along z so it covers the view as the
		// camera moves.
		transform.position = Camera.main.transform.position + new Vector3( 0, 0, 1 );
	}
}
