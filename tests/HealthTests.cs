/*
 * Tests PlayerHealth on char01 standing on the floor. Touching puts a box one unit to its side so
 * that contact happens on the next frame. The assertions read life, the lifeText text, the
 * knockback velocity and the screens that come on.
 */
using UnityEngine;
using Xunit;
using static World;

public class HealthTests
{
	GameObject player;
	PlayerHealth health;

	public HealthTests()
	{
		Scene.Clear();
		Floor();
		player = Player();
		health = player.AddComponent<PlayerHealth>();
		health.linkToGUI = Text("lifeText");
		health.collisionForce = 5;
		health.explosionPrefab = Scene.Prefab(new GameObject("explosion"));
	}

	static GameObject Touching(string tag, GameObject player)
	{
		GameObject other = Box("other", tag, player.transform.position + V(1, 0, 0), V(1, 1, 1), true);
		// Kinematic, so the touching box stays put instead of being pushed away by the contact.
		other.rigidbody.isKinematic = true;
		return other;
	}

	[Fact]
	public void EnemyContactsKnockBackAndCostTenUntilChar01Dies()
	{
		GameObject youLose = Screen("youLose"), restart = Screen("restart");
		health.life = 20;
		GameObject enemy = Touching("Enemy", player);
		Run(1);
		Assert.Equal("LIFE: 10", health.linkToGUI.guiText.text);
		// With collisionForce 5 set in the constructor, a z velocity above 4 shows the knockback.
		Assert.True(player.rigidbody.velocity.z > 4);
		// Removing the first enemy and waiting a frame lets the second contact count as a new
		// touch.
		Object.Destroy(enemy);
		Run(1);
		Touching("Enemy", player);
		Run(1);
		Assert.Equal("LIFE: 0", health.linkToGUI.guiText.text);
		Assert.False(player);
		Assert.True(GameObject.Find("explosion"));
		Assert.True(youLose.guiTexture.enabled && restart.guiTexture.enabled);
		// 301 frames is just over 5 s; by then youLose must be gone while restart stays.
		Run(301);
		Assert.False(youLose);
		Assert.True(restart);
	}

	[Fact]
	public void OnlyEnemiesHurtAndHealLifeRestoresMaxLife()
	{
		Touching("human", player);
		Run(1);
		Assert.Equal(100, health.life);
		health.maxLife = 120;
		Touching("Enemy", player);
		Run(1);
		Assert.Equal(90, health.life);
		// healLife takes no argument and must restore life to the maxLife of 120 set above, not to
		// the 100 it started at.
		player.SendMessage("healLife", null);
		Assert.Equal(120, health.life);
	}
}
