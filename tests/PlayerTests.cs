/*
 * Moves the player with held and tapped keys in the main scene. It checks walking, running,
 * crouching, jumping, climbing, lying down, switching hands and moving the hands by position,
 * collider, state and energy. The Laying values asserted here trace a cycle: 0 standing, 1 going
 * down, 3 lying, 2 getting up.
 */
using UnityEngine;
using Xunit;

public class PlayerTests
{
	[Fact]
	public void WalksRunsJumpsCrouchesAndClimbs()
	{
		Play.Start("Main Scene");
		NewCharacterController ncc = Play.Of<NewCharacterController>();
		PlayerTemperature pt = Play.Of<PlayerTemperature>();
		Transform fps = Play.Player.transform;
		// Half a second lets the player settle onto the ground before any move.
		Play.Wait(0.5f);
		Assert.True(ncc.IsGrounded);
		Vector3 start = fps.position;
		Play.Hold("w");
		Play.Wait(0.2f);
		Assert.True(ncc.Footsteps.isPlaying);
		Assert.True(Play.Of<Rigidbody>().velocity.magnitude <= 10);
		Play.Hold("left shift");
		// Energy is sampled only once running starts, so the drop comes from the shift key alone.
		float energy = pt.Energy;
		Play.Wait(0.5f);
		Assert.True(ncc.FootstepsRun.isPlaying);
		Assert.True(pt.Energy < energy);
		Play.Release("left shift");
		Play.Release("w");
		Play.Wait(0.5f);
		// At yaw 0 forward is +z, so walking adds z and leaves x unchanged to two decimals.
		Assert.True(fps.position.z > start.z + 5);
		Assert.Equal(start.x, fps.position.x, 2);

		start = fps.position;
		Play.Hold("d");
		Play.Wait(0.2f);
		Play.Release("d");
		Play.Hold("s");
		Play.Wait(0.1f);
		Play.Release("s");
		Play.Wait(0.3f);
		Assert.True(fps.position.x > start.x + 1);
		Assert.True(fps.position.z < start.z);

		Play.Hold("left ctrl");
		Engine.Frame();
		Assert.True(ncc.Crouched);
		Assert.Equal(0.4f, Play.Of<CapsuleCollider>().height);
		Play.Release("left ctrl");
		Engine.Frame();
		// The collider returns to 1.5 one frame after ctrl is released.
		Assert.Equal(1.5f, Play.Of<CapsuleCollider>().height);

		energy = pt.Energy;
		float ground = fps.position.y;
		Play.Tap("space");
		Play.Wait(0.1f);
		Assert.True(fps.position.y > ground + 1);
		// A jump costs exactly 0.01 energy, checked to three decimals.
		Assert.Equal(energy - 0.01f, pt.Energy, 3);
		float high = fps.position.y;
		// A second tap in mid-air must not lift the player again; it stays within 0.5 of the first
		// jump's height.
		Play.Tap("space");
		Assert.False(ncc.IsGrounded);
		Assert.True(fps.position.y < high + 0.5f);
		Play.Wait(25);
		Assert.True(ncc.IsGrounded);

		// Facing -x at x -9.7 and walking for a second must lift the player above 1.5.
		Play.Teleport(-9.7f, 0.75f, 0, -90);
		Play.Hold("w");
		Play.Wait(1);
		Assert.True(fps.position.y > 1.5f);
		Play.Release("w");

		Play.Teleport(9.2f, 0.75f, 0, 90);
		Play.Hold("w");
		Play.Wait(0.2f);
		Play.Release("w");
		Assert.True(fps.position.x < 0);
	}

	[Fact]
	public void LiesDownWhereThereIsRoomAndGetsUp()
	{
		Play.Start("Main Scene");
		NewCharacterController ncc = Play.Of<NewCharacterController>();
		Play.Wait(0.5f);
		Play.Tap("c");
		Assert.Equal(1, ncc.Laying);
		// Lying down sets the temperature's LieCoefficient to 4 at once, before the animation
		// ends.
		Assert.Equal(4, Play.Of<PlayerTemperature>().LieCoefficient);
		Play.Wait(1);
		Assert.Equal(3, ncc.Laying);
		Assert.Equal(25, Play.Of<Rigidbody>().drag);
		Assert.Equal(90, ncc.LayAxisLock.localEulerAngles.x, 1);
		Play.Tap("c");
		Assert.Equal(2, ncc.Laying);
		Play.Wait(1.2f);
		Assert.Equal(0, ncc.Laying);
		Assert.Equal(1, Play.Of<Rigidbody>().drag);
		// Getting up puts drag back to 1 and leaves the player with no parent transform.
		Assert.Null(Play.Player.transform.parent);
	}

	[Fact]
	public void LiesSidewaysWithAWallBehindButNotWithTheMatchstick()
	{
		Play.Start("Main Scene");
		NewCharacterController ncc = Play.Of<NewCharacterController>();
		// At z -9.3 with the wall behind, lying turns the body about z (90) instead of x.
		Play.Teleport(0, 0.75f, -9.3f, 0);
		Play.Wait(0.5f);
		Play.Tap("c");
		Play.Wait(1);
		Assert.Equal(3, ncc.Laying);
		Assert.Equal(90, ncc.LayAxisLock.localEulerAngles.z, 1);

		Play.Start("Main Scene");
		ncc = Play.Of<NewCharacterController>();
		Play.Teleport(0, 0.75f, -9.3f, 90);
		Play.Wait(0.5f);
		// Key 2 brings out the matchstick, and after that c leaves Laying at 0.
		Play.Tap("2");
		Play.Wait(0.5f);
		Play.Tap("c");
		Assert.Equal(0, ncc.Laying);
	}

	[Fact]
	public void SwitchesHandsAndLocksTheCursorOnlyWithBareHands()
	{
		Play.Start("Main Scene");
		NewCharacterController ncc = Play.Of<NewCharacterController>();
		Play.Wait(0.2f);
		Assert.True(Screen.lockCursor);
		Play.Tap("2");
		// HandsState is -1 while the hands change and settles to 1 for the matchstick or 0 for
		// bare hands. The cursor is locked only in state 0.
		Assert.Equal(-1, ncc.HandsState);
		Play.Wait(0.5f);
		Assert.Equal(1, ncc.HandsState);
		Assert.True(ncc.MatchstickHands.gameObject.activeSelf);
		Assert.False(ncc.HFA.enabled);
		Assert.False(ncc.MouseY.enabled);
		Assert.False(Screen.lockCursor);
		Play.Tap("1");
		Play.Wait(0.5f);
		Assert.Equal(0, ncc.HandsState);
		Assert.False(ncc.MatchstickHands.gameObject.activeSelf);
		Assert.True(ncc.MouseY.enabled);
		Assert.True(Screen.lockCursor);
	}

	[Fact]
	public void HandsComeInAndGoOutAndArmsGiveWayToAWall()
	{
		Play.Start("Main Scene");
		HandsFrameAdjust hfa = Play.Of<NewCharacterController>().HFA;
		PlayerTemperature pt = Play.Of<PlayerTemperature>();
		pt.BodyTemperature = 36.5f;
		Play.Wait(1);
		float before = pt.BodyTemperature;
		Play.Wait(1);
		// A baseline drift over one second, so the warming from drawn-in hands can be told apart
		// from the normal change.
		float drift = pt.BodyTemperature - before;
		Play.Hold("q");
		Play.Wait(1);
		Assert.Equal(hfa.TargetMin, hfa.HandsTarget.localPosition.z);
		before = pt.BodyTemperature;
		Play.Wait(1);
		Play.Release("q");
		// Hands held in at TargetMin must warm the body by at least 0.005 more than the baseline
		// drift.
		Assert.True(pt.BodyTemperature - before > drift + 0.005f);
		Play.Hold("e");
		Play.Wait(2);
		Play.Release("e");
		Assert.Equal(hfa.TargetMax, hfa.HandsTarget.localPosition.z);

		float arm = hfa.Arm1.localPosition.y;
		// Facing -z at z -9.4 puts the wall just ahead, so the arm must drop by over 0.2 and its
		// forearm collider turn off.
		Play.Teleport(0, 0.75f, -9.4f, 180);
		Play.Wait(2.5f);
		Assert.True(hfa.Arm1.localPosition.y < arm - 0.2f);
		Assert.False(hfa.ForeArm1Collider1.enabled);
	}
}
