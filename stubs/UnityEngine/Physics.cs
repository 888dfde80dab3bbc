// Stands in for the engine's physics (not rebuilt): no simulation. Casts find nothing, a
// CharacterController moves its transform, a Rigidbody holds what is set, triggers come from Host.
namespace UnityEngine;

public enum CollisionDetectionMode { Discrete, Continuous }

public struct RaycastHit { }

public static class Physics
{
	public static bool CapsuleCast(Vector3 point1, Vector3 point2, float radius, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
	{
		hitInfo = default;
		return false;
	}
}

public class Collider : Component
{
	public bool isTrigger;
}

public class BoxCollider : Collider
{
	public Vector3 size = Vector3.one;
}

public class CharacterController : Collider
{
	public float radius = 0.5f, height = 2f;
	public Vector3 center;
	public void Move(Vector3 motion) => transform.position += motion;
}

public class Rigidbody : Component
{
	public Vector3 velocity;
	public bool useGravity = true, freezeRotation;
	public CollisionDetectionMode collisionDetectionMode;
}
