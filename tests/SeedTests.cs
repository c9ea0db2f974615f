/*
 * Tests powerUps seeds: each seed is a small trigger box with a sparkle prefab, and char01 gets
 * characterData linked to scoreText. Entering a seed must remove it, spawn the sparkle and raise
 * the score by one.
 */
using UnityEngine;
using Xunit;
using static World;

public class SeedTests
{
	public SeedTests()
	{
		Scene.Clear();
	}

	static GameObject Seed(Vector3 at)
	{
		GameObject seed = Box("seed", "powerUp", at, V(0.5f, 0.5f, 0.5f), true);
		seed.AddComponent<Collider>().isTrigger = true;
		seed.AddComponent<powerUps>().paricleEffectPrefab = Scene.Prefab(new GameObject("sparkle"));
		return seed;
	}

	[Fact]
	public void Char01EnteringSeedsScoresEach()
	{
		Floor();
		GameObject player = Player();
		GameObject scoreText = Text("scoreText");
		player.AddComponent<characterData>().linkToGUI = scoreText;
		GameObject seed = Seed(V(1, 1.5f, 0));
		Run(1);
		Assert.False(seed);
		Assert.True(GameObject.Find("sparkle"));
		Assert.Equal("SCORE: 1", scoreText.guiText.text);
		// A second seed on the other side must add one more, to reach SCORE: 2.
		Seed(V(-1, 1.5f, 0));
		Run(1);
		Assert.Equal("SCORE: 2", scoreText.guiText.text);
	}

	[Fact]
	public void ASeedTouchedByAnythingButThePlayerStays()
	{
		Floor();
		// A human standing beside the seed for two frames must leave it in place.
		Box("villager", "human", V(0, 1.5f, 0), V(1, 1, 1), true);
		GameObject seed = Seed(V(1, 1.5f, 0));
		Run(2);
		Assert.True(seed);
	}
}
