/*
 * Tests zoneActivate. The constructor builds a trigger zone left of char01 with a child glow and a
 * shrine with three materials, tagged with the zone's ID. It also builds a hidden path under an
 * object tagged with the reveal ID, an inactive event camera and a kinematic tree above. Entering
 * must swap the shrine's materials, show the path and camera, hide the glow and drop the tree. On
 * a frame timeline, it must then turn the camera off and remove the zone, and later the tree.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static World;

public class ZoneTests
{
	zoneActivate zone;
	GameObject shrine, stones, glow;

	// A zone left of char01, with the objects its event works on.
	public ZoneTests()
	{
		Scene.Clear();
		Floor();
		// The zone is centred at x -4 with size 2, so it spans x -5 to -3; a size-1 char01 at x
		// -2.5 reaches its edge.
		zone = Box("zone", "Untagged", V(-4, 1.5f, 0), V(2, 2, 2), false).AddComponent<zoneActivate>();
		zone.collider.isTrigger = true;
		glow = new GameObject("glow");
		glow.transform.parent = zone.transform;
		zone.zoneID = "zone1";
		zone.zoneID_reveal = "zone1_reveal";
		zone.swapMaterial1 = new Material { name = "moss" };
		zone.swapMaterial2 = new Material { name = "vine" };
		zone.swapMaterial3 = new Material { name = "bloom" };
		shrine = new GameObject("shrine") { tag = "zone1" };
		shrine.AddComponent<Renderer>().materials = new[] { new Material(), new Material(), new Material() };
		GameObject reveal = new GameObject("hiddenPath") { tag = "zone1_reveal" };
		stones = new GameObject("pathStones") { active = false };
		stones.transform.parent = reveal.transform;
		zone.eventCamera = new GameObject("eventCamera") { active = false }.AddComponent<Camera>();
		zone.specialEventObject = Box("fallingTree", "Untagged", V(-4, 5, 3), V(1, 1, 1), true);
		zone.specialEventObject.rigidbody.isKinematic = true;
	}

	string[] Materials() { return shrine.renderer.materials.Select(m => m.name).ToArray(); }

	[Fact]
	public void Char01EnteringTheZoneSetsOffItsEventOnce()
	{
		GameObject tree = zone.specialEventObject;
		Player(V(-2.5f, 1.5f, 0));
		Run(1);
		Assert.Equal(new[] { "moss", "vine", "bloom" }, Materials());
		Assert.True(stones.active && zone.eventCamera.active && zone.active);
		Assert.False(glow.active);
		Assert.False(tree.rigidbody.isKinematic);
		Run(30);
		Assert.True(tree.transform.position.y < 4.5f);
		// The camera must still be on 201 frames after entry and off by 221, so it stays on for
		// about 3.3 to 3.7 s.
		Run(170);
		Assert.True(zone.eventCamera.active);
		Run(20);
		Assert.False(zone.eventCamera.active);
		// The zone must be gone by frame 311 and the tree by frame 491.
		Run(90);
		Assert.False(zone);
		Run(180);
		Assert.False(tree);
	}

	[Fact]
	public void OnlyThePlayersFirstEntryCounts()
	{
		// A human overlapping the zone must not start the event.
		GameObject visitor = Box("villager", "human", V(-2.5f, 1.5f, 0), V(1, 1, 1), true);
		Run(1);
		Assert.False(zone.eventCamera.active);
		// Retagged Player, the visitor moves out and back in, so a fresh entry occurs.
		visitor.tag = "Player";
		visitor.transform.position = V(10, 1.5f, 0);
		Run(1);
		visitor.transform.position = V(-2.5f, 1.5f, 0);
		Run(1);
		Assert.True(zone.eventCamera.active);
		// Blanking the materials after the event and entering again shows that a second entry
		// swaps nothing.
		shrine.renderer.materials = new Material[3];
		visitor.transform.position = V(10, 1.5f, 0);
		Run(1);
		visitor.transform.position = V(-2.5f, 1.5f, 0);
		Run(1);
		Assert.All(shrine.renderer.materials, Assert.Null);
	}
}
