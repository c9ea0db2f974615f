/*
 * Tests ShotBuilder on char01. Shooter gives it four bullet prefabs tagged shot1 to shot4 and a
 * shot speed of 10. Buttons are held through Input.held, and bullets are counted by tag after a
 * number of frames. Gravity is off on the prefabs, so velocities stay as fired.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static World;

public class ShotTests
{
	public ShotTests()
	{
		Scene.Clear();
		Floor();
	}

	static GameObject Shooter(float x)
	{
		GameObject player = Player(V(x, 1.5f, 0));
		ShotBuilder shots = player.AddComponent<ShotBuilder>();
		shots.shotPrefab1 = Bullet("shot1");
		shots.shotPrefab2 = Bullet("shot2");
		shots.shotPrefab3 = Bullet("shot3");
		shots.shotPrefab4 = Bullet("shot4");
		shots.shotSpeed = 10;
		return player;
	}

	static GameObject Bullet(string tag)
	{
		GameObject bullet = Scene.Prefab(Box("bullet", tag, V(0, 0, 0), V(0.3f, 0.3f, 0.3f), true));
		bullet.rigidbody.useGravity = false;
		return bullet;
	}

	static GameObject[] Shots(string tag) { return GameObject.FindGameObjectsWithTag(tag); }

	[Fact]
	public void JumpFiresOneBulletAheadThatGoesAfterItsLifetime()
	{
		Shooter(0);
		Input.held["Jump"] = 1;
		Run(1);
		GameObject bullet = Assert.Single(Shots("shot1"));
		// From char01 at (0, 1.5, 0) the bullet must start at (0, 2.3, 1.1), ahead and above,
		// moving along z at shotSpeed 10.
		Assert.True((bullet.transform.position - V(0, 2.3f, 1.1f)).magnitude < 0.01f);
		Assert.Equal(10, bullet.rigidbody.velocity.z, 2);
		Input.held.Clear();
		// 599 frames plus the first make 600, ten seconds; the bullet must be gone on the 601st.
		Run(599);
		Assert.True(bullet);
		Run(1);
		Assert.False(bullet);
	}

	[Fact]
	public void ButtonPairsPickTheDiagonals()
	{
		// Each entry is two buttons and the signs the x and z velocity must take. Both parts must
		// exceed 6, as a diagonal at speed 10 gives about 7.07 on each axis.
		var pairs = new[] { ("Jump", "Fire1", -1, 1), ("Jump", "Fire3", 1, 1), ("Fire2", "Fire3", 1, -1), ("Fire1", "Fire2", -1, -1) };
		foreach (var (first, second, x, z) in pairs)
		{
			Shooter(0);
			Input.held[first] = Input.held[second] = 1;
			Run(1);
			Vector3 v = Shots("shot1").Last().rigidbody.velocity;
			Assert.True(v.x * x > 6 && v.z * z > 6);
			Scene.Clear();
		}
	}

	[Fact]
	public void EachTypeFiresItsBulletsAtItsRate()
	{
		for (int type = 0; type < 4; type++)
			Shooter(type * 10).GetComponent<ShotBuilder>().shotType = type;
		Input.held["Jump"] = 1;
		// 18 frames are 0.3 s of holding Jump.
		Run(18);
		// Type 0 waits 0.17 s, type 1 spreads five every 0.22 s, type 2 waits 0.07 s, type 3 0.3 s.
		Assert.Equal(new[] { 2, 10, 3, 1 }, new[] { "shot1", "shot2", "shot3", "shot4" }.Select(t => Shots(t).Length));
		// The type 3 bullet must move backward along z.
		Assert.True(Shots("shot4")[0].rigidbody.velocity.z < 0);
	}

	[Fact]
	public void AnotherScriptChangesTheWeaponAndReadsItBack()
	{
		GameObject player = Shooter(0);
		player.SendMessage("changeShot", 2);
		// The weapon is read back through a MessageArgs whose intData the receiver fills in.
		MessageArgs args = new MessageArgs();
		player.SendMessage("getCurrentWeapon", args);
		Assert.Equal(2, args.intData);
	}
}
