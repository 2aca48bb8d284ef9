/*
 * Moves the eyes by shifting the material's main texture offset instead of bones. The local gaze
 * direction and the acceleration are each scaled, then summed, capped at maxDistance and added to
 * the offset saved in Init. Disabling the component restores the saved offset.
 */
using UnityEngine;

namespace EyesMovement.Movers
{
	public class EyesUVMover : IMover
	{
		[Space]
		[SerializeField] private float sensitivity = 5f;
		[SerializeField] private float maxDistance = 0.05f;

		[Space]
		[SerializeField] private float lookAtSensitivity = 0.2f;

		[SerializeField] private Material material;

		private Vector2 originalMaterialOffset;

		public override void Init()
		{
			originalMaterialOffset = material.mainTextureOffset;
		}

		public override void Move(Vector3 worldDir, Vector3 localDir, Vector3 acceleration)
		{
			// Y is negated in both terms, so looking or drifting upward lowers the texture's Y
			// offset.
			Vector2 localOffset = new Vector2(localDir.x, -localDir.y) * lookAtSensitivity;
			Vector2 offset = new Vector2(acceleration.x, -acceleration.y) * sensitivity;
			
			var combined = localOffset + offset;
			combined = combined.normalized * Mathf.Min(maxDistance, combined.magnitude);

			material.mainTextureOffset = originalMaterialOffset + combined;
		}

		public void OnDisable()
		{
			material.mainTextureOffset = originalMaterialOffset;
		}
	}
}
