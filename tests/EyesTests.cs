/*
 * Builds a head with two eye bones and a target through Host.Eyes, runs engine frames with
 * Host.Run and checks either the eyes' local Euler angles or the UV material's texture offset. The
 * bones sit at the origin, so expected angles are those of the direction from the origin to the
 * point looked at, in the engine's [0, 360) form. Menu commands are invoked between runs, so each
 * assertion depends on how many frames have run since the last command.
 */
using System;
using EyesMovement;
using EyesMovement.Movers;
using UnityEngine;
using Xunit;

public class EyesTests
{
	private static readonly Vector3 Target = new Vector3(1f, 0.5f, 5f);

	/// <summary>
	/// Uses the eyeball mover with no material, and a second look-at point at (-1, 0, 5), which
	/// yaws the gaze to atan2(-1, 5) = -11.3°, read back as 348.7.
	/// </summary>
	private static GameObject Character(Vector3 target, IdleMovementSettings idleSettings = null) =>
		Host.Eyes(false, target, new Vector3(-1f, 0f, 5f), null, idleSettings ?? new IdleMovementSettings());

	/// <summary>
	/// Wraps an angle difference into [-180, 180) so that 359° and 1° compare as near: 1 - 359 =
	/// -358 gives (182 % 360) - 180 = 2.
	/// </summary>
	private static float Signed(float angle) => (angle + 540f) % 360f - 180f;

	private static void AssertGaze(GameObject character, float pitch, float yaw, float tolerance)
	{
		EyeballsMover eyes = character.GetComponent<EyeballsMover>();
		foreach (Transform eye in new[] { eyes.left, eyes.right })
		{
			Assert.InRange(Signed(eye.localEulerAngles.x - pitch), -tolerance, tolerance);
			Assert.InRange(Signed(eye.localEulerAngles.y - yaw), -tolerance, tolerance);
		}
	}

	/// <summary>
	/// Target (1, 0.5, 5) gives yaw atan2(1, 5) = 11.3° and pitch atan2(-0.5, 5.10) = -5.6°,
	/// written 354.4; target (5, 0, 1) lies 78.7° to the side, and the expected gaze stays straight
	/// ahead.
	/// </summary>
	[Theory]
	[InlineData(1f, 0.5f, 5f, 354.4f, 11.3f)]
	[InlineData(5f, 0f, 1f, 0f, 0f)]
	public void TracksTheTargetFromStartOnlyWithinTheMaxAngle(float x, float y, float z, float pitch, float yaw)
	{
		GameObject character = Character(new Vector3(x, y, z));
		Host.Run(1f, character);
		AssertGaze(character, pitch, yaw, 0.1f);
	}

	[Fact]
	public void MenuCommandsLookAtThePositionAndBackAtTheTarget()
	{
		GameObject character = Character(Target);
		LookAtTest test = character.GetComponent<LookAtTest>();
		Host.Menu(test, "Look At Position");
		Host.Run(1f, character);
		AssertGaze(character, 0f, 348.7f, 0.1f);
		Host.Menu(test, "Look At Transform");
		// This run is 0.9 s rather than 1 s, and the tolerance widens to 0.3°.
		Host.Run(0.9f, character);
		AssertGaze(character, 354.4f, 11.3f, 0.3f);
	}

	[Fact]
	public void ForgetReturnsToTheHeadsForwardOverTheReturnDuration()
	{
		GameObject character = Character(Target);
		Host.Run(1f, character);
		Host.Menu(character.GetComponent<LookAtTest>(), "Forget");
		// One frame after Forget the yaw must still be above 5°, so the return is gradual; 0.5 s
		// later it must be back to zero within 0.01°.
		Host.Run(Host.FrameTime, character);
		Assert.True(character.GetComponent<EyeballsMover>().left.localEulerAngles.y > 5f);
		Host.Run(0.5f, character);
		AssertGaze(character, 0f, 0f, 0.01f);
	}

	[Fact]
	public void IdleDriftStartsAfterTheDelayAndIsCapped()
	{
		IdleMovementSettings settings = new IdleMovementSettings();
		Host.Set(settings, "maxValue", 1f);
		// The first test expects no tracking for a target at (5, 0, 1), so any angle measured here
		// comes from idle drift.
		GameObject character = Character(new Vector3(5f, 0f, 1f), settings);
		// The gaze must still be exactly forward at 1.9 s; after 3.9 s in total, the combined
		// pitch and yaw offset must fall within [1, 35.01].
		Host.Run(1.9f, character);
		AssertGaze(character, 0f, 0f, 0.01f);
		Host.Run(2f, character);
		Transform eye = character.GetComponent<EyeballsMover>().left;
		float drift = (float)Math.Sqrt(Math.Pow(Signed(eye.localEulerAngles.x), 2) + Math.Pow(Signed(eye.localEulerAngles.y), 2));
		Assert.InRange(drift, 1f, 35.01f);
	}

	[Fact]
	public void UVMoverShiftsTheOffsetCappedAndRestoresItWhenDisabled()
	{
		// The offset starts at (0.5, 0.5); looking at (3, 0, 5), 31° to the side, x must stop at
		// 0.55, and disabling the mover must restore the start value exactly.
		Material material = new Material { mainTextureOffset = new Vector2(0.5f, 0.5f) };
		GameObject character = Host.Eyes(true, Target, new Vector3(3f, 0f, 5f), material, new IdleMovementSettings());
		Host.Run(1f, character);
		Assert.Equal(0.539f, material.mainTextureOffset.x, 0.002f);
		Assert.Equal(0.480f, material.mainTextureOffset.y, 0.002f);
		Host.Menu(character.GetComponent<LookAtTest>(), "Look At Position");
		Host.Run(0.9f, character);
		Assert.Equal(0.55f, material.mainTextureOffset.x, 0.001f);
		Assert.Equal(0.5f, material.mainTextureOffset.y, 0.001f);
		character.GetComponent<EyesUVMover>().enabled = false;
		Assert.Equal(new Vector2(0.5f, 0.5f), material.mainTextureOffset);
	}

	/// <summary>
	/// Reset finds the bones by the names Host.Eyes gives them: Head under Character, and LeftEye
	/// and RightEye under Head.
	/// </summary>
	[Fact]
	public void ResetFindsTheHeadAndEyeBonesByName()
	{
		GameObject character = Character(Target);
		Assert.Equal("Head", character.GetComponent<EyesMover>().head.name);
		Assert.Equal("LeftEye", character.GetComponent<EyeballsMover>().left.name);
		Assert.Equal("RightEye", character.GetComponent<EyeballsMover>().right.name);
	}
}
