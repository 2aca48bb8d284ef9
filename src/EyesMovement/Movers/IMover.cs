/*
 * Base for eye movers: EyesMover calls Init once in Start and Move every LateUpdate.
 */
using UnityEngine;

namespace EyesMovement.Movers
{
	public abstract class IMover : MonoBehaviour
	{
		public abstract void Init();
		public abstract void Move(Vector3 worldDir, Vector3 localDir, Vector3 acceleration);
	}
}
