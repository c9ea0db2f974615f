/*
 * Tests small components one at a time: DieOnSeconds, LookAtObject, Rotate, rotator and
 * bottomHeavy. Each test builds the component on a fresh object and checks its transform or
 * rigidbody after a counted number of 1/60 s frames. The constructor clears the static scene
 * before each test.
 */
using UnityEngine;
using Xunit;
using static World;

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
		// 60 frames make exactly one second: the object must still exist then and be gone after
		// the 61st.
		Run(60);
		Assert.True(go);
		Run(1);
		Assert.False(go);
		Assert.Null(GameObject.Find("spark"));
	}

	[Fact]
	public void LookAtObjectFacesItsTargetEveryFrame()
	{
		GameObject target = new GameObject("char01");
		target.transform.position = V(5, 0, 5);
		LookAtObject watcher = new GameObject("watcher").AddComponent<LookAtObject>();
		watcher.transformSource = target.transform;
		Run(1);
		// From the origin, a target at (5, 0, 5) gives a yaw of 45; at (-5, 0, 0) it gives 270.
		Assert.Equal(45, watcher.transform.eulerAngles.y, 3);
		target.transform.position = V(-5, 0, 0);
		Run(1);
		Assert.Equal(270, watcher.transform.eulerAngles.y, 3);
	}

	[Fact]
	public void RotateTurnsItsDegreesEachFrame()
	{
		new GameObject("seed").AddComponent<Rotate>().ry = 2;
		Run(10);
		// 2 degrees a frame over 10 frames makes 20.
		Assert.Equal(20, GameObject.Find("seed").transform.eulerAngles.y, 3);
	}

	[Fact]
	public void RotatorTiltsTowardASlopeAndResetsOnFlatGroundAndInTheAir()
	{
		// The slope is tilted -15 degrees about x. After 30 frames the local x angle must lie
		// between 346 and 355, a tilt of 5 to 14 degrees, short of the full 15.
		Box("slope", "ground", V(0, 0, 0), V(10, 1, 10), false).transform.eulerAngles = V(-15, 0, 0);
		Box("flat", "ground", V(20, 0, 0), V(10, 1, 10), false);
		GameObject leshy = new GameObject("Leshy");
		leshy.transform.position = V(0, 0.8f, 0);
		leshy.AddComponent<rotator>();
		Run(30);
		Assert.InRange(leshy.transform.localEulerAngles.x, 346, 355);
		leshy.transform.position = V(20, 0.8f, 0);
		Run(1);
		Assert.Equal(Vector3.zero, leshy.transform.localEulerAngles);
		leshy.transform.position = V(0, 0.8f, 0);
		Run(30);
		// x 50 lies beyond both boxes, so there is no ground below and the tilt must reset to
		// zero.
		leshy.transform.position = V(50, 0.8f, 0);
		Run(1);
		Assert.Equal(Vector3.zero, leshy.transform.localEulerAngles);
	}

	[Fact]
	public void BottomHeavyLowersTheCentreOfMass()
	{
		bottomHeavy heavy = Player().AddComponent<bottomHeavy>();
		heavy.amntX = 0.1f;
		heavy.amntY = 0.5f;
		heavy.amntZ = 0.2f;
		Run(1);
		// Each amount is subtracted, so positive amounts move the centre of mass down and back by
		// that much.
		Assert.Equal(V(-0.1f, -0.5f, -0.2f), heavy.rigidbody.centerOfMass);
	}
}
