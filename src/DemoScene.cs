using UnityEngine;
using Prime31;

/// <summary>
/// The player's controller beside CharacterController2D: runs with the arrows or A/D, jumps with
/// the up arrow or W when grounded, and falls by gravity even while control is off.
/// </summary>
[RequireComponent(typeof(CharacterController2D))]
public class DemoScene : MonoBehaviour
{
	[SerializeField] private float gravity = -25f;
	[SerializeField] private float runSpeed = 8f;
	[SerializeField] private float jumpHeight = 3f;

	public Vector3 velocity;

	private CharacterController2D controller;
	private bool controlEnabled = true;
	// The horizontal input kept while control is off: 0 stands still, -1 runs left.
	private float forcedInput;

	void Awake()
	{
		controller = GetComponent<CharacterController2D>();
	}

	void Update()
	{
		if (controller.isGrounded)
		{
			velocity.y = 0;
		}

		float horizontal = forcedInput;
		if (controlEnabled)
		{
			horizontal = 0;
			if (Input.GetKey(KeyCode.RightArrow) || Input.GetKey(KeyCode.D))
			{
				horizontal += 1;
			}
			if (Input.GetKey(KeyCode.LeftArrow) || Input.GetKey(KeyCode.A))
			{
				horizontal -= 1;
			}
			if (controller.isGrounded && (Input.GetKeyDown(KeyCode.UpArrow) || Input.GetKeyDown(KeyCode.W)))
			{
				velocity.y = Mathf.Sqrt(2f * jumpHeight * -gravity);
			}
		}

		velocity.x = horizontal * runSpeed;
		velocity.y += gravity * Time.deltaTime;
		controller.move(velocity * Time.deltaTime);
		velocity = controller.velocity;
	}

	public void DisableControl(float horizontalInput = 0)
	{
		controlEnabled = false;
		forcedInput = horizontalInput;
	}

	public void EnableControl()
	{
		controlEnabled = true;
	}
}
