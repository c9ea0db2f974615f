/*
 * Drives gameFlowHandler and restartButton through Application.LoadLevel. The constructor
 * registers level 3 as a builder that counts its builds and makes char01 and a hidden gameOver
 * screen.
 */
using UnityEngine;
using Xunit;
using static World;

public class FlowTests
{
	int builds;
	GameObject gameOver;

	public FlowTests()
	{
		Scene.Clear();
		Scene.levels[3] = () =>
		{
			builds++;
			Player();
			gameOver = Screen("gameOver");
		};
	}

	[Fact]
	public void LosingChar01ReloadsLevel3TwiceThenShowsGameOver()
	{
		GameObject flow = new GameObject("gameFlow");
		flow.AddComponent<gameFlowHandler>();
		Application.LoadLevel(3);
		Run(1);
		// Each loss destroys char01, and 170 frames later the level has been built once more. The
		// gameOver screen must appear only after the third loss, with the flow object still alive.
		for (int loss = 1; loss <= 3; loss++)
		{
			Object.Destroy(GameObject.Find("char01"));
			Run(170);
			Assert.Equal(loss, builds);
			Assert.False(gameOver.guiTexture.enabled);
			Run(20);
		}
		Assert.Equal(3, builds);
		Assert.True(gameOver.guiTexture.enabled);
		Assert.True(flow);
	}

	[Fact]
	public void ClickingRestartLoadsItsLevel()
	{
		GameObject restart = Screen("restart");
		restart.AddComponent<restartButton>().level = 3;
		Scene.Click(restart);
		Run(1);
		Assert.Equal(1, builds);
		Assert.Equal(3, Application.loadedLevel);
		Assert.False(restart);
	}
}
