// Replacement of the SmoothFollow camera script that comes with Prime31's CharacterController2D,
// written for this project: keeps the camera on its target's x and y.
using UnityEngine;

public class SmoothFollow : MonoBehaviour
{
	public Transform target;

	void LateUpdate()
	{
		if (target) transform.position = new Vector3(target.position.x, target.position.y, transform.position.z);
	}
}
