/*
 * Tests MoveCharacter in both of its modes on the floor. Walker makes char01 with moveWithForce
 * set, and Input.held supplies the axes. After each Run the test compares position, yaw, velocity
 * and the gravity flag with expected numbers. A second walker at x 100, past the floor's edge,
 * shows that nothing steers in the air.
 */
using UnityEngine;
using Xunit;
using static World;

public class MoveTests
{
	public MoveTests()
	{
		Scene.Clear();
	}

	static GameObject Walker(Vector3 at, bool force)
	{
		GameObject player = Player(at);
		player.AddComponent<MoveCharacter>().moveWithForce = force;
		return player;
	}

	// Holds up, up-right, right and so on round for a frame each from char01's start, checking the yaw.
	static void AssertYaws(GameObject player, params int[] yaws)
	{
		// Paired by index, the two arrays go round eight directions: up first, then clockwise.
		int[] horizontal = { 0, 1, 1, 1, 0, -1, -1, -1 }, vertical = { 1, 1, 0, -1, -1, -1, 0, 1 };
		for (int i = 0; i < 8; i++)
		{
			// Resetting the position each step means only the yaw from that single frame is
			// checked.
			player.transform.position = V(0, 1.5f, 0);
			Input.held["Horizontal"] = horizontal[i];
			Input.held["Vertical"] = vertical[i];
			Run(1);
			Assert.Equal(yaws[i], player.transform.eulerAngles.y, 3);
		}
	}

	[Fact]
	public void WalkTurnsChar01AndRampsItsSpeedWhileGrounded()
	{
		Floor();
		GameObject player = Walker(V(0, 1.5f, 0), false);
		Input.held["Horizontal"] = 1;
		foreach (float x in new[] { 0.03f, 0.09f, 0.18f, 0.28f, 0.38f })
		{
			Run(1);
			// The expected x grows by 0.03, 0.06, 0.09, then 0.10 and 0.10 per frame: speed ramps
			// up, then levels off.
			Assert.Equal(x, player.transform.position.x, 3);
		}
		Assert.Equal(90, player.transform.eulerAngles.y, 3);
	}

	[Fact]
	public void WalkPicksOneOfEightYawsAndNeedsInputAndGround()
	{
		Floor();
		GameObject player = Walker(V(0, 1.5f, 0), false);
		GameObject falling = Walker(V(100, 10, 0), false);
		// With no input held, char01 must not move at all.
		Run(1);
		Assert.Equal(V(0, 1.5f, 0), player.transform.position);
		AssertYaws(player, 0, 45, 90, 135, 180, 225, 270, 315);
		Assert.Equal(100, falling.transform.position.x, 3);
	}

	[Fact]
	public void WalkWithForceAddsMoveForceUpToTheClampWhileGrounded()
	{
		Floor();
		GameObject player = Walker(V(0, 1.5f, 0), true);
		Input.held["Horizontal"] = 1;
		Run(1);
		Assert.Equal(270, player.transform.eulerAngles.y, 3);
		// One frame of input gives velocity x 20 with gravity off while grounded; the second frame
		// reaches the clamp of 25.5.
		Assert.Equal(20, player.rigidbody.velocity.x, 3);
		Assert.False(player.rigidbody.useGravity);
		Run(1);
		Assert.Equal(25.5f, player.rigidbody.velocity.x, 3);
	}

	[Fact]
	public void WalkWithForceUsesTheOtherYawsAndDoesNotSteerInTheAir()
	{
		Floor();
		GameObject player = Walker(V(0, 1.5f, 0), true);
		GameObject falling = Walker(V(100, 10, 0), true);
		falling.rigidbody.velocity = V(6, 0, 0);
		// Force mode faces the opposite way: each yaw is 180 more than in the walk mode.
		AssertYaws(player, 180, 225, 270, 315, 0, 45, 90, 135);
		// Leaving the ground clamped 6 to 5.5 and divided it by 1.5; no input was added after.
		Assert.True(falling.rigidbody.useGravity);
		Assert.Equal(3.6653f, falling.rigidbody.velocity.x, 3);
	}
}
