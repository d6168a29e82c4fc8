/*
 * When the player enters the trigger, waits waitTime seconds, then spins the root object's
 * Rigidbody2D by torque and turns its gravity on so it falls; each entry starts another wait.
 */
using UnityEngine;
using System.Collections;

public class FallingText : MonoBehaviour
{
	[SerializeField] float torque = 10f;
	[SerializeField] float waitTime = 2.0f;

	void Start()
	{
	
	}

	void Update()
	{
	
	}

	void OnTriggerEnter2D( Collider2D other )
	{
		if( other != null && other.tag == "Player" )
		{
			StartCoroutine( "FallDown" );
		}
	}

	IEnumerator FallDown()
	{
		yield return new WaitForSeconds( waitTime );

		transform.root.GetComponent< Rigidbody2D >().AddTorque( torque );
		transform.root.GetComponent< Rigidbody2D >().gravityScale = 1.0f;
	}
}
