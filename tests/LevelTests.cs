/*
 * Builds the example level through Program.BuildLevel with a fixed Random.seed, then checks what
 * newLevelHandler lays out on its first frame. It checks ground tiles under tileHolder, enemies
 * aimed at char01, mines matching items, and obstacles kept off the safety zone. It also checks
 * the stage counter and tiles after spawnNewLevel. Level sets currentStage, pitFrequency and
 * maxEnemies after the build but before the first Run, so they are in place when generation runs
 * on that frame.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static World;

public class LevelTests
{
	public LevelTests()
	{
		Scene.Clear();
	}

	// The example's level, with the generator's settings that a test varies.
	static newLevelHandler Level(int seed, int stage, int pitFrequency)
	{
		// A fixed seed makes the grid, the pits and the spawns repeat from run to run.
		Random.seed = seed;
		Program.BuildLevel();
		newLevelHandler level = GameObject.Find("levelHandler").GetComponent<newLevelHandler>();
		level.currentStage = stage;
		level.pitFrequency = pitFrequency;
		level.maxEnemies = 20;
		return level;
	}

	static GameObject[] Tagged(string tag) { return GameObject.FindGameObjectsWithTag(tag); }

	/// <summary>
	/// Keeps only Enemy-tagged objects that carry EnemyMove; the other Enemy-tagged objects are
	/// counted as mines.
	/// </summary>
	static EnemyMove[] Chasers() { return Tagged("Enemy").Select(e => e.GetComponent<EnemyMove>()).Where(e => e).ToArray(); }

	// Over the safety zone, whose trigger the generator's rays meet before the ground.
	static bool InSafetyZone(Component c) { return Mathf.Abs(c.transform.position.x) <= 2 && Mathf.Abs(c.transform.position.z) <= 2; }

	[Fact]
	public void AwakeLaysAGridWithPitsAndPopulatesIt()
	{
		newLevelHandler level = Level(0, 0, 20);
		Run(1);
		Vector2 size = level.getWorldSize();
		GameObject[] tiles = Tagged("ground");
		// At least one tile, and at least one empty cell of the width-by-depth grid, since
		// pitFrequency 20 must leave a pit.
		Assert.InRange(tiles.Length, 1, size.x * size.y - 1);
		Assert.All(tiles, t => Assert.Equal("tileHolder", t.transform.parent.name));
		GameObject char01 = GameObject.Find("char01");
		EnemyMove[] enemies = Chasers();
		Assert.NotEmpty(enemies);
		Assert.All(enemies, e => Assert.Equal(char01.transform, e.transformSource));
		// As many mines as items, beside the seed the example lays by char01.
		Assert.Equal(Tagged("powerUp").Length - 1, Tagged("Enemy").Length - enemies.Length);
		Assert.NotEmpty(Tagged("obstacle"));
		Assert.All(Tagged("obstacle"), o => Assert.False(InSafetyZone(o.transform)));
	}

	[Fact]
	public void NoPitUnderLeshyAndEnemiesWithinTheStageAndObstaclesOffTheSafetyZone()
	{
		for (int seed = 0; seed < 10; seed++)
		{
			Level(seed, 2, 1000);
			Run(1);
			RaycastHit hit;
			// A ray cast down from just above the origin must hit ground, so no pit is left under
			// the start.
			Assert.True(Physics.Raycast(V(0, 1.2f, 0), -Vector3.up, out hit, 20) && hit.collider.tag == "ground");
			EnemyMove[] enemies = Chasers();
			// At stage 2, each of the ten seeds must give between 2 and 11 chasers.
			Assert.InRange(enemies.Length, 2, 11);
			Assert.All(enemies, e => Assert.False(InSafetyZone(e)));
			Assert.All(Tagged("obstacle"), o => Assert.False(InSafetyZone(o.transform)));
			Scene.Clear();
		}
	}

	[Fact]
	public void WithoutPitsTheGridMatchesGetWorldSizeAndStaysWithoutEndlessLevels()
	{
		newLevelHandler level = Level(2, 0, 0);
		Run(1);
		Vector2 size = level.getWorldSize();
		Assert.Equal(size.x * size.y, Tagged("ground").Length);
		// With endlessLevels off, spawnNewLevel must leave both the stage and the tile count as
		// they were.
		level.spawnNewLevel();
		Run(1);
		Assert.Equal(0, level.currentStage);
		Assert.Equal(size.x * size.y, Tagged("ground").Length);
		// A fresh object named Floor; SetLevelScale must set its x scale to the world width.
		GameObject floor = new GameObject("Floor");
		level.SetLevelScale();
		Assert.Equal(level.getWorldSize().x, floor.transform.localScale.x);
	}

	[Fact]
	public void SpawnNewLevelMakesTheNextStageAnew()
	{
		newLevelHandler level = Level(3, 1, 2);
		level.endlessLevels = true;
		Run(1);
		GameObject oldTile = Tagged("ground")[0], oldEnemy = Tagged("Enemy")[0];
		level.spawnNewLevel();
		// Read before the next frame: spawnNewLevel must already have put char01 over the safety
		// zone in x and z.
		Vector3 char01 = GameObject.Find("char01").transform.position, safetyZone = GameObject.Find("safetyZone").transform.position;
		Assert.Equal((char01.x, char01.z), (safetyZone.x, safetyZone.z));
		Run(1);
		Assert.Equal(2, level.currentStage);
		Assert.False(oldTile);
		Assert.False(oldEnemy);
		Assert.NotEmpty(Tagged("ground"));
		Assert.InRange(Tagged("Enemy").Length, 2, 11 + 3);
	}

	[Fact]
	public void ANextStageOnTheOldTilesSkipsObstaclesOverItsPits()
	{
		newLevelHandler level = Level(3, 1, 1000);
		level.endlessLevels = true;
		Run(1);
		// With terrain generation off the old tiles stay, so later stages place obstacles over
		// pits made at pitFrequency 1000; six more spawns must reach stage 7.
		level.enableGenerateTerrain = false;
		for (int stage = 2; stage < 8; stage++)
		{
			level.spawnNewLevel();
			Run(1);
		}
		Assert.Equal(7, level.currentStage);
	}
}
