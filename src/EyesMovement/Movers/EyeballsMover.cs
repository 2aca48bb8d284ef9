/*
 * Turns two eyeball transforms to the gaze direction and adds a small rotation driven by the
 * acceleration, capped at boundingAngle degrees. Init records each eye's starting local Euler
 * angles, and every Move adds them as a base.
 */
using UnityEngine;

namespace EyesMovement.Movers
{
	public class EyeballsMover : IMover
	{
		[Space]
		[SerializeField] private float sensitivity = 2000f;
		[SerializeField] private float boundingAngle = 35f;

		public Transform left;
		public Transform right;

		private Vector3 leftOriginalAngle;
		private Vector3 rightOriginalAngle;

		private Vector3 leftAngles;
		private Vector3 rightAngles;

		private Vector3 leftWorldAngles;
		private Vector3 rightWorldAngles;

		private bool alreadyUnderThreshold;

		public void Reset()
		{
			// Takes the first two transforms whose names contain "eye". A name containing "right"
			// sets right and any other name sets left, so two matches of the same kind overwrite
			// each other.
			var bones = GetComponentsInChildren<Transform>(true);
			var count = 0;

			// There are better ways of doing this
			for (int i = 0; i < bones.Length; i++)
			{
				var name = bones[i].name.ToLower();
				
				if(name.Contains("eye"))
				{
					if(name.Contains("right"))
					{
						right = bones[i];
					}
					else
					{
						left = bones[i];
					}

					count++;
					if (count > 1) return;
				}
			}
		}

		public override void Init()
		{
			leftOriginalAngle = left.localEulerAngles; 
			rightOriginalAngle = right.localEulerAngles;
		}

		public override void Move(Vector3 worldDir, Vector3 localDir, Vector3 acceleration)
		{
			alreadyUnderThreshold = false;

			// Acceleration Y becomes pitch and X becomes yaw, scaled by sensitivity. For example,
			// x = 0.01 gives 20 degrees of yaw before the cap.
			var newAngles = new Vector3(-acceleration.y, acceleration.x, 0) * sensitivity;
			newAngles = BoundaryCheck(newAngles);

			leftAngles = leftOriginalAngle + newAngles;
			rightAngles = rightOriginalAngle + newAngles;

			// The eyes are aimed first so that their resulting local angles can be added to the
			// base and the offset. Roll is then cleared.
			left.forward = worldDir;
			right.forward = worldDir;

			leftAngles += left.localEulerAngles;
			rightAngles += right.localEulerAngles;

			leftAngles.z = 0;
			rightAngles.z = 0;

			left.localEulerAngles = leftAngles;
			right.localEulerAngles = rightAngles;
		}

		private Vector3 BoundaryCheck(Vector3 angles)
		{
			// A zero vector stays zero, because its normalized form is zero.
			return Mathf.Min(angles.magnitude, boundingAngle) * angles.normalized;
		}
	}
}
