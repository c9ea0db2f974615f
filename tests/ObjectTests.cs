using UnityEngine;
using Xunit;

// The scene of the stand-in is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class ObjectTests
{
	public ObjectTests()
	{
		Scene.Clear();
	}

	[Fact]
	public void DieOnSecondsRemovesItsObjectAfterItsSeconds()
	{
		GameObject go = new GameObject("spark");
		go.AddComponent<DieOnSeconds>().SecsUntilDeath = 1;
		for (int i = 0; i < 60; i++)
			Scene.Frame(1 / 60f);
		Assert.True(go);
		Scene.Frame(1 / 60f);
		Assert.False(go);
		Assert.Null(GameObject.Find("spark"));
	}
}
