/*
 * Tests the plane collider that Host.PlaneCollider builds. Each case sets a direction, a bound and
 * a Z turn, then checks whether Collide moves a point and where the point ends up. The gizmo test
 * reads the line written to the console.
 */
using UnityEngine;
using Xunit;

public class PlaneTests
{
	/// <summary>
	/// Example: for Y Outside, a point at y 0.5 is expected at y 1 and reported moved, while y 2
	/// stays put. A 90-degree Z turn sends the origin to x -1.
	/// </summary>
	[Theory]
	[InlineData("Y", "Outside", 0f, 0f, 0.5f, 0f, 0f, 1f, 0f, true)]
	[InlineData("Y", "Outside", 0f, 0f, 2f, 0f, 0f, 2f, 0f, false)]
	[InlineData("Y", "Inside", 0f, 0f, 2f, 0f, 0f, 1f, 0f, true)]
	[InlineData("Y", "Inside", 0f, 0f, 0.5f, 0f, 0f, 0.5f, 0f, false)]
	[InlineData("X", "Outside", 0f, -1f, 5f, 0f, 0f, 5f, 0f, true)]
	[InlineData("Z", "Inside", 0f, 0f, 0f, 2f, 0f, 0f, 0f, true)]
	[InlineData("Y", "Outside", 90f, 0f, 0f, 0f, -1f, 0f, 0f, true)]
	public void KeepsPointsOnOneSideOfThePlane(string direction, string bound, float turnZ, float x, float y, float z, float ex, float ey, float ez, bool moves)
	{
		DynamicBonePlaneCollider collider = Host.PlaneCollider(direction, bound, new Vector3(0f, 0f, turnZ));
		Vector3 point = new Vector3(x, y, z);
		// Collide reports a move and changes the point in place through ref.
		Assert.Equal(moves, collider.Collide(ref point, 0.1f));
		Assert.Equal(ex, point.x, 0.0001f);
		Assert.Equal(ey, point.y, 0.0001f);
		Assert.Equal(ez, point.z, 0.0001f);
	}

	[Theory]
	[InlineData("Outside")]
	[InlineData("Inside")]
	public void GizmoDrawsTheNormalFromTheCentreOnlyWhileEnabled(string bound)
	{
		DynamicBonePlaneCollider collider = Host.PlaneCollider("Y", bound, new Vector3(0f, 0f, 0f));
		// The expected colour depends on the bound.
		Color color = bound == "Outside" ? Color.yellow : Color.magenta;
		Assert.Equal($"Gizmos.DrawLine (0.00, 1.00, 0.00) -> (0.00, 2.00, 0.00) {color}", Output.Capture(() => collider.gameObject.SendMessage("OnDrawGizmosSelected")).Trim());
		collider.enabled = false;
		// A disabled collider draws nothing.
		Assert.Empty(Output.Capture(() => collider.gameObject.SendMessage("OnDrawGizmosSelected")));
	}
}
