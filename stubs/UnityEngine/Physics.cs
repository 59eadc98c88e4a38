// A plain stand-in for the Unity engine: one ground plane and a character controller.
namespace UnityEngine;

public struct RaycastHit
{
    public Vector3 normal;
}

public static class Physics
{
    // One ground plane through the origin; a host may tilt it.
    public static Vector3 groundNormal = Vector3.up;

    internal static float GroundHeight(Vector3 point) => -(groundNormal.x * point.x + groundNormal.z * point.z) / groundNormal.y;

    public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
    {
        hitInfo = new RaycastHit { normal = groundNormal };
        float distance = -Vector3.Dot(groundNormal, origin) / Vector3.Dot(groundNormal, direction);
        return distance >= 0 && distance <= maxDistance;
    }
}

public enum CollisionFlags
{
    None = 0, Above = 2, Below = 4
}

public class Collider : Component { }

// Its position is its centre; it rests half its height above the ground.
public class CharacterController : Collider
{
    public float height = 2;
    public float slopeLimit = 45;
    public bool isGrounded;
    public CollisionFlags collisionFlags;

    public bool SimpleMove(Vector3 speed)
    {
        Move(new Vector3(speed.x, -9.81f, speed.z) * Time.deltaTime);
        return isGrounded;
    }

    public CollisionFlags Move(Vector3 motion)
    {
        Vector3 position = transform.position + motion;
        float rest = Physics.GroundHeight(position) + height / 2;
        isGrounded = position.y <= rest + 1e-4f;
        position.y = System.MathF.Max(position.y, rest);
        transform.position = position;
        return collisionFlags = isGrounded ? CollisionFlags.Below : CollisionFlags.None;
    }
}
