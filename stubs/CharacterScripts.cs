// Stand-in for the character-controller scripts the player prefab carries (CharacterMotorCS,
// MobileFPSInputController, Ladder). No physics: SetVelocity launches the character on a gravity
// arc moved through CharacterController.Move each frame until it is back at its launch height.
using UnityEngine;

public class CharacterMotorCS : MonoBehaviour
{
	public bool CalFallDamage = true;
	public float lastFallTime;
	public float gravity = 20f;
	public bool grounded = true;
	public Vector3 velocity;
	bool onLadder;
	float groundY;

	public void SetVelocity(Vector3 v)
	{
		velocity = v;
		grounded = false;
		groundY = transform.position.y;
	}

	void Update()
	{
		if (grounded || onLadder)
			return;
		velocity.y -= gravity * Time.deltaTime;
		GetComponent<CharacterController>().Move(velocity * Time.deltaTime);
		if (velocity.y < 0f && transform.position.y <= groundY)
		{
			transform.position = new Vector3(transform.position.x, groundY, transform.position.z);
			velocity = Vector3.zero;
			grounded = true;
		}
	}

	void OnLadder()
	{
		onLadder = true;
	}

	void OffLadder()
	{
		onLadder = false;
	}
}

public class MobileFPSInputController : MonoBehaviour
{
	public GameObject joystick;
}

public class Ladder : MonoBehaviour
{
	public Vector3 ClimbDirection()
	{
		return Vector3.up;
	}
}
