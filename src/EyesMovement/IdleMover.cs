/*
 * Produces a small wandering offset. Each time the current random duration runs out, it picks a
 * new random target in the XY plane capped at MaxDistance, and every call eases the returned value
 * towards that target.
 */
using UnityEngine;

namespace EyesMovement
{
	public class IdleMover
	{
		private IdleMovementSettings settings;

		private Vector3 offset;
		private Vector3 currPos;
		private float lastTime;
		private float duration;

		public IdleMover(IdleMovementSettings settings)
		{
			this.settings = settings;
		}

		public Vector3 GetAcceleration()
		{
			var time = Time.timeSinceLevelLoad;

			// Because duration and lastTime both start at zero, the first call picks a target as
			// soon as any time has passed.
			if (time - lastTime > duration)
			{
				RecalculateAngles();
				lastTime = time;
			}

			currPos = Vector3.Lerp(currPos, offset, Time.deltaTime * settings.Speed);
			return currPos;
		}

		private void RecalculateAngles()
		{
			offset = new Vector3(settings.GetRandomValue(), settings.GetRandomValue());
			offset = offset.normalized * Mathf.Min(offset.magnitude, settings.MaxDistance);

			duration = settings.GetRandomDuration();
		}
	}
}
