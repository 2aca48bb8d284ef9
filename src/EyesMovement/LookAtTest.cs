/*
 * Scene helper that aims an EyesMover at a serialized transform on Start. It also offers
 * context-menu commands to look at that transform, look at a fixed position, or forget the target.
 */
using UnityEngine;

namespace EyesMovement
{
	public class LookAtTest : MonoBehaviour
	{
		[SerializeField] private Transform target;
		[SerializeField] private Vector3 targetPos;
		[SerializeField] private EyesMover mover;

		public void Start()
		{
			LookAtTransform();
		}

		[ContextMenu("Look At Transform")]
		public void LookAtTransform()
		{
			mover.LookAt(target);
		}

		[ContextMenu("Look At Position")]
		public void LookAtPos()
		{
			mover.LookAt(targetPos);
		}

		[ContextMenu("Forget")]
		public void Forget()
		{
			mover.Forget();
		}
	}
}
