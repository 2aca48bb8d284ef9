/*
 * Keeps particles on one side of a plane whose normal is the object's X, Y or Z axis and which
 * passes through the transformed m_Center. Prepare must run before Collide so that the plane
 * follows the current transform.
 */
using UnityEngine;

[AddComponentMenu("Dynamic Bone/Dynamic Bone Plane Collider")]
public class DynamicBonePlaneCollider : DynamicBoneColliderBase
{
	private Plane m_Plane;

	private void OnValidate()
	{
	}

	public override void Prepare()
	{
		// Vector3.up stays the normal only when m_Direction is none of X, Y or Z.
		Vector3 normal = Vector3.up;
		switch (m_Direction)
		{
		case Direction.X:
			normal = transform.right;
			break;
		case Direction.Y:
			normal = transform.up;
			break;
		case Direction.Z:
			normal = transform.forward;
			break;
		}
		Vector3 position = transform.TransformPoint(m_Center);
		m_Plane.SetNormalAndPosition(normal, position);
	}

	public override bool Collide(ref Vector3 particlePosition, float particleRadius)
	{
		float distanceToPoint = m_Plane.GetDistanceToPoint(particlePosition);
		if (m_Bound == Bound.Outside)
		{
			if (distanceToPoint < 0f)
			{
				// The distance is negative here, so subtracting the normal times it puts the point
				// exactly on the plane. For example, a distance of -0.2 moves it 0.2 along the
				// normal.
				particlePosition -= m_Plane.normal * distanceToPoint;
				return true;
			}
		}
		else if (distanceToPoint > 0f)
		{
			particlePosition -= m_Plane.normal * distanceToPoint;
			return true;
		}
		return false;
	}

	private void OnDrawGizmosSelected()
	{
		if (enabled)
		{
			// Prepare runs again here so that the gizmo matches the transform even when the game
			// is not playing.
			Prepare();
			if (m_Bound == Bound.Outside)
			{
				Gizmos.color = Color.yellow;
			}
			else
			{
				Gizmos.color = Color.magenta;
			}
			Vector3 position = transform.TransformPoint(m_Center);
			Gizmos.DrawLine(position, position + m_Plane.normal);
		}
	}
}
