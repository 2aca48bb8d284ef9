/*
 * Base for the colliders that the bone system calls: Prepare once before a pass, then Collide for
 * each particle. m_Center is in the object's local space; m_Direction picks the object's axis and
 * m_Bound the side that particles are kept on.
 */
using UnityEngine;

public abstract class DynamicBoneColliderBase : MonoBehaviour
{
	public enum Direction
	{
		X,
		Y,
		Z
	}

	public enum Bound
	{
		Outside,
		Inside
	}

	public Vector3 m_Center;
	public Direction m_Direction;
	public Bound m_Bound;

	public abstract void Prepare();

	public abstract bool Collide(ref Vector3 particlePosition, float particleRadius);
}
