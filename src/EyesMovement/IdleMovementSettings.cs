/*
 * Holds the idle-drift tuning: how small a gaze change must stay and for how long before drift
 * starts, how far and how fast the drift moves, and the random range for how long each drift
 * target lasts.
 */
using UnityEngine;

namespace EyesMovement
{
	[System.Serializable]
	public class IdleMovementSettings
	{
		public float fallIntoThreshold = 0.001f;
		[SerializeField] private float fallIntoDelay = 2f;
		[Space]
		[SerializeField] private float maxValue = 0.01f;
		[SerializeField] private float speed = 5f;

		[Space]
		[SerializeField] private float minDuration = 1f;
		[SerializeField] private float maxDuration = 3f;

		public float FallIntoThreshold => fallIntoThreshold;
		public float FallIntoDelay => fallIntoDelay;

		public float MaxDistance => maxValue;
		public float Speed => speed;

		public float GetRandomValue()
		{
			// Each call draws one axis value between -maxValue and maxValue.
			return Random.Range(-maxValue, maxValue);
		}

		public float GetRandomDuration()
		{
			return Random.Range(minDuration, maxDuration);
		}
	}
}
