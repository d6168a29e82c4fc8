/*
 * Runs the opening intro. The level's white platforms and the player start invisible; the
 * platforms fade in, then the player, then the lower hint text, after which control is given back
 * and the text fades out once a move key is held. Start drives the whole sequence as one coroutine
 * and uses the fade helpers as sub-coroutines that last exactly their duration. Update only
 * records Space presses in skipText, which Fade reads.
 */
using UnityEngine;
using System.Collections;
using System.Linq;

public class GameBeginScript : MonoBehaviour
{
	[SerializeField] GameObject playerCharacter;
	[SerializeField] TextMesh lowerText;
	[SerializeField] TextMesh upperText;
	[SerializeField] Material whiteMaterial;
	/// <summary>
	/// Set by Space in Update and read only by Fade; only a completed fade-in clears it, so a skip
	/// during a fade-out also cuts short the next Fade call.
	/// </summary>
	bool skipText = false;
	
	void Update()
	{
		if( Input.GetKeyDown( KeyCode.Space ) )
		{
			skipText = true;
		}
	}

	IEnumerator Start()
	{
		// Create a material for loading in
		Material materialCopy = Instantiate( whiteMaterial ) as Material;

		// Set anything that use the Platforms/White material to use the copy instead
		MeshRenderer[] platforms = 
			GetComponentsInChildren< MeshRenderer >()
			.Where( r => r.sharedMaterial == whiteMaterial )
			.ToArray();
		// Renderers get a per-scene copy, so animating _FinalAlpha below changes only these
		// platforms and leaves the shared white material asset untouched.
		foreach( MeshRenderer r in platforms )
		{
			r.sharedMaterial = materialCopy;
		}

		// Initialize material properties
		materialCopy.SetFloat( "_FinalAlpha", 0f );

		// Player Setup
		Color playerColor = playerCharacter.GetComponent< SpriteRenderer >().color;
		playerColor.a = 0f;
		playerCharacter.GetComponent< SpriteRenderer >().color = playerColor;
		playerCharacter.GetComponent< DemoScene >().DisableControl();

		// Text Setup
		lowerText.gameObject.GetComponent< MeshRenderer >().material.color = new Color( 1f, 1f, 1f, 0f );

		yield return new WaitForSeconds( 3.0f );

		// Fade in level, then wait
		float alpha = 0f;
		float duration = 3.0f;
		float startTime = Time.time;

		while( alpha < 1f )
		{
			float elapsed = (Time.time - startTime);
			// Clamp01 stops the loop at exactly 1; e.g. 1.5 s after the loop starts, alpha is 1.5
			// / 3 = 0.5.
			alpha = Mathf.Clamp01( elapsed / duration );
			materialCopy.SetFloat( "_FinalAlpha", alpha );
			yield return null;
		}

		LeanTween.alpha( playerCharacter, 1.0f, 2.0f )
			.setEase( LeanTweenType.easeInQuad );

		// Covers the player's 2-second fade plus half a second before the hint appears.
		yield return new WaitForSeconds( 2.5f );

		yield return StartCoroutine( fadeLowerTextIn( 1.0f ) );

		playerCharacter.GetComponent< DemoScene >().EnableControl();

		// Control is already on; this only holds the hint on screen until a left or right move key
		// is down.
		while ( !Input.GetKey( KeyCode.RightArrow ) &&
		       !Input.GetKey( KeyCode.LeftArrow ) &&
			   !Input.GetKey( KeyCode.A ) &&
			   !Input.GetKey( KeyCode.D ))
		{
			yield return null;
		}

		yield return StartCoroutine( fadeLowerTextOut( 1.0f ) );
		
		// Checked once per frame; the ambient sound stops only after the colour behind the player
		// becomes purple.
		while ( ColorManager.Instance.ColorBehindCharacter != ColorManager.MoodColor.Purple )
		{
			yield return null;
		}

		AudioManager.instance.StopAmbient( 2.0f );
	}

	IEnumerator fadeLowerTextOut( float duration )
	{
		LeanTween.alpha( lowerText.gameObject, 0f, duration )
			.setEase( LeanTweenType.easeOutQuad );
		
		yield return new WaitForSeconds( duration );
	}

	IEnumerator fadeLowerTextIn( float duration )
	{
		LeanTween.alpha( lowerText.gameObject, 1f, duration )
			.setEase( LeanTweenType.easeInQuad );
		
		yield return new WaitForSeconds( duration );
	}

	IEnumerator fadeUpperTextOut( float duration )
	{
		LeanTween.alpha( upperText.gameObject, 0f, duration )
			.setEase( LeanTweenType.easeOutQuad );
		
		yield return new WaitForSeconds( duration );
		}

	IEnumerator fadeUpperTextIn( float duration )
	{
		LeanTween.alpha( upperText.gameObject, 1f, duration )
			.setEase( LeanTweenType.easeInQuad );
		
		yield return new WaitForSeconds( duration );
	}

	IEnumerator Fade( GameObject fadeObject, float timerDuration, bool fadeIn, float stayDuration )
	{
		Color startColor = fadeObject.GetComponent< MeshRenderer >().material.color;

		float timer = 0f;
		float stayTimer = 0f;

		while ( stayTimer < stayDuration && !skipText )
		{
			stayTimer += Time.deltaTime;
			yield return null;
		}

		while ( timer < timerDuration && !skipText )
		{
			timer += Time.deltaTime;
			float alpha;
			if( fadeIn )
			{
				alpha = timer / timerDuration;
			}
			else
			{
				alpha = 1f - ( timer / timerDuration );
			}

			fadeObject.GetComponent< MeshRenderer >().material.color = new Color( startColor.r, startColor.g, startColor.b, alpha );
			yield return null;
		}

		if( timer >= timerDuration || skipText )
		{
			float alpha;
			if( fadeIn )
			{
				alpha = 1f;
				skipText = false;
			}
			else
			{
				alpha = 0f;
			}
			fadeObject.GetComponent< MeshRenderer >().material.color =
				new Color( startColor.r, startColor.g, startColor.b, alpha );
		}
	}
}
