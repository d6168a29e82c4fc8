/*
 * One-shot trigger: the first time the player enters it, the main camera's orthographic size is
 * tweened from its current value to newCameraSize, and the colour changer is stopped and then
 * restarted with false.
 */
using UnityEngine;

public class CameraExpandEvent : MonoBehaviour
{
	[SerializeField] private float newCameraSize;

	[SerializeField] private float duration;

	[SerializeField] private TimedColorChange colorChanger;

	bool ran = false;

	void Start ()
	{
	
	}

	void Update ()
	{
	}

	void OnTriggerEnter2D( Collider2D other )
	{
		if( !ran && other.gameObject.tag == "Player" )
		{
			ran = true;
			float oldSize = Camera.main.orthographicSize;
			LeanTween.value( gameObject, oldSize, newCameraSize, duration )
				.setOnUpdate( (float value) => Camera.main.orthographicSize = value )
				.setEase( LeanTweenType.easeInOutQuart );
			colorChanger.Stop();
			colorChanger.Start( false );
		}
	}
}
