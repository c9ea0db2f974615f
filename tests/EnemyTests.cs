/*
 * Checks EnemyMove chasing on the floor with char01. Each test builds enemies through Enemy and
 * aims them with the setTarget message or with peopleSeeker. It then steps frames with Run and
 * measures distances and the transform each enemy follows. The constructor clears the static scene
 * first, so each test starts from an empty world.
 */
using UnityEngine;
using Xunit;
using static World;

public class EnemyTests
{
	GameObject player;

	public EnemyTests()
	{
		Scene.Clear();
		Floor();
		player = Player();
	}

	static EnemyMove Enemy(Vector3 at)
	{
		// A box tagged Enemy with a rigidbody; the distance limits in every test here depend on
		// maxSpeed 3 and moveForce 20.
		EnemyMove move = Box("enemy", "Enemy", at, V(1, 1, 1), true).AddComponent<EnemyMove>();
		move.maxSpeed = 3;
		move.moveForce = 20;
		return move;
	}

	static float Distance(EnemyMove enemy, GameObject target) { return (enemy.transform.position - target.transform.position).magnitude; }

	[Fact]
	public void AnEnemyChasesWhatSetTargetNames()
	{
		// Starts 8 units from char01 at x 0; after 120 frames, 2 s at 1/60 s, it must be within 5.
		EnemyMove enemy = Enemy(V(8, 1.5f, 0));
		enemy.gameObject.SendMessage("setTarget", player);
		Run(120);
		Assert.Equal(player.transform, enemy.transformSource);
		Assert.True(Distance(enemy, player) < 5);
	}

	[Fact]
	public void EachKindClosesOnItsTargetAndAHumanComesFirst()
	{
		GameObject human = Box("villager", "human", V(10, 1.5f, 10), V(1, 1, 1), true);
		EnemyMove seeker = Enemy(V(10, 1.5f, 0));
		seeker.peopleSeeker = true;
		EnemyMove simple = Enemy(V(-8, 1.5f, 0));
		simple.useSimpleMove = true;
		EnemyMove flyer = Enemy(V(-8, 6, 0));
		flyer.isFlying = true;
		flyer.rigidbody.useGravity = false;
		// Placed at x 100, past the 40-wide floor, so it is in the air; its z velocity must stay
		// 0, so it must not steer while falling.
		EnemyMove falling = Enemy(V(100, 10, 0));
		foreach (EnemyMove enemy in new[] { simple, flyer, falling })
			enemy.gameObject.SendMessage("setTarget", player);
		Run(60);
		Assert.Equal(human.transform, seeker.transformSource);
		Assert.True(Distance(seeker, human) < 8.5f && Distance(simple, player) < 6.5f && Distance(flyer, player) < 8);
		Assert.Equal(0, falling.rigidbody.velocity.z);
		// Once the human is gone, two frames must be enough for the seeker to switch to char01.
		Object.Destroy(human);
		Run(2);
		Assert.Equal(player.transform, seeker.transformSource);
	}
}
