/*
 * Moves anything entering the trigger sideways to the exit's x plus posMove.x, keeping its own y
 * and z.
 */
using UnityEngine;

public class InvisiblePort : MonoBehaviour
{
	[SerializeField]
	Transform			exit;
	[SerializeField]
	Vector3				posMove;

	void OnTriggerEnter2D( Collider2D other )
	{
		Vector3			newPos = new Vector3(exit.position.x + posMove.x, other.transform.position.y, other.transform.position.z);

		other.transform.position = newPos;
	}

}
