/*
 * Works out where the eyes should point. That is the target when it lies within the angle limit
 * around the head's forward, and the head's forward otherwise. While tracking, the direction
 * slerps towards the target at speed per second; once tracking stops, it returns over
 * returnDuration seconds. Callers set or clear the target with LookAt and Forget.
 */
using UnityEngine;

namespace EyesMovement
{
	public class LookAtContainer
	{
		private Transform head;
		private float speed;
		private float angleThreshold;
		private float returnDuration;

		// Inputs
		private bool hasTarget;
		private Transform target;
		private Vector3 targetPos;

		// Stored
		private Vector3 currentDir;
		private float lastLookAtTarget;

		public LookAtContainer(Transform head, float speed, float angleThreshold, float returnDuration)
		{
			this.head = head;
			// Stored in radians so it can be compared directly with the result of Mathf.Acos.
			this.angleThreshold = angleThreshold * Mathf.Deg2Rad;
			this.speed = speed;
			this.returnDuration = returnDuration;

			currentDir = Vector3.forward;
		}

		public Vector3 GetDirection(out bool lookAtTarget)
		{
			var wantedDir = GetTargetDir(out lookAtTarget);
			var delta = Time.timeSinceLevelLoad - lastLookAtTarget;

			// When returning, t is the elapsed fraction of returnDuration. For example, 0.25 s
			// after the last tracked frame with a 0.5 s duration gives t = 0.5. From 0.5 s on, t
			// is at least 1 and the direction snaps to forward.
			var t = lookAtTarget ? Time.deltaTime * speed : delta / returnDuration;
			currentDir = Vector3.Slerp(currentDir, wantedDir, t);

			if (lookAtTarget)
			{
				lastLookAtTarget = Time.timeSinceLevelLoad;
			}

			// The caller also gets true during the return window, so EyesMover treats returning
			// like tracking.
			lookAtTarget = lookAtTarget || delta < returnDuration;
			return currentDir;
		}

		private Vector3 GetTargetDir(out bool lookAtTarget)
		{
			if(hasTarget)
			{
				lookAtTarget = true;
				var dirToTarget = (target != null ? target.position - head.position : targetPos - head.position).normalized;
				
				var dot = Vector3.Dot(head.forward, dirToTarget);
				var angle = Mathf.Acos(dot);

				// Is infront withing threshold
				if (angle < angleThreshold)
				{
					return dirToTarget;
				}
			}

			lookAtTarget = false;
			return head.forward;
		}

		public void LookAt(Vector3 targetPos)
		{
			this.targetPos = targetPos;
			target = null;
			hasTarget = true;
		}

		public void LookAt(Transform target)
		{
			this.target = target;
			// targetPos is left unchanged. GetTargetDir falls back to it if this transform later
			// compares equal to null.
			hasTarget = true;
		}

		public void Forget()
		{
			target = null;
			hasTarget = false;
		}
	}
}
