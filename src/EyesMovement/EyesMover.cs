/*
 * Drives the eyes every frame. LookAtContainer gives a smoothed world gaze direction, and when
 * that direction has barely changed for long enough, IdleMover supplies small random drift
 * instead. The chosen change is eased into an acceleration and passed to the assigned IMover
 * together with the world and local directions. Awake creates the container, so LookAt works from
 * any Start; Start initialises the mover.
 */
using UnityEngine;
using EyesMovement.Movers;

namespace EyesMovement
{
	public class EyesMover : MonoBehaviour
	{
		public float lookAtMaxAngle = 45f;
		public float lookAtSpeed = 5f;
		public float lookAtReturnDuration = 0.5f;
		public float speed = 5f;
		
		public Transform head;
		public IdleMovementSettings idleSettings;
		public IMover mover;

		private Vector3 prevDir;
		private Vector3 acceleration;
		private Vector3 angles;

		private float idleTimer;

		private LookAtContainer lookAtContainer;
		private IdleMover idleMover;

		private bool inited;

		public void Reset()
		{
			// Takes the first transform, in GetComponentsInChildren order, whose name contains
			// "head" in any case. If nothing matches, head is left as it was.
			var bones = GetComponentsInChildren<Transform>(true);

			// There are better ways of doing this
			for (int i = 0; i < bones.Length; i++)
			{
				if(bones[i].name.ToLower().Contains("head"))
				{
					head = bones[i];
					break;
				}
			}
		}

		void Awake()
		{
			lookAtContainer = new LookAtContainer(head, lookAtSpeed, lookAtMaxAngle, lookAtReturnDuration);
		}

		void Start()
		{
			mover.Init();
			prevDir = head.forward;
			idleMover = new IdleMover(idleSettings);
		}

		public void LateUpdate()
		{
			Vector3 worldDir = lookAtContainer.GetDirection(out bool lookAtTarget);

			// While a target is tracked the change counts as zero, so idle drift can still start
			// during tracking once the delay passes.
			Vector3 dirChange = lookAtTarget ? Vector3.zero : head.InverseTransformDirection(worldDir - prevDir);
			Vector3 localDir = head.InverseTransformDirection(worldDir);

			if (dirChange.magnitude < idleSettings.FallIntoThreshold)
			{
				idleTimer += Time.deltaTime;

				if (idleTimer > idleSettings.FallIntoDelay)
				{
					dirChange = idleMover.GetAcceleration();
				}
			}
			else
			{
				idleTimer = 0;
			}

			// Eases towards the new change at about speed per second, so idle offsets ramp in
			// instead of snapping.
			acceleration = Vector3.Lerp(acceleration, dirChange, Time.deltaTime * speed);
			mover.Move(worldDir, localDir, acceleration);

			prevDir = worldDir;
		}

		public void LookAt(Vector3 targetPos)
		{
			lookAtContainer.LookAt(targetPos);
		}

		public void LookAt(Transform target)
		{
			lookAtContainer.LookAt(target);
		}

		public void Forget()
		{
			lookAtContainer.Forget();
		}
	}
}
