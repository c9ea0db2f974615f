// The host's part, as Unity would play it: builds the game's scene out of the scripts of src/ on the
// stand-in of the engine in stubs/, runs frames holding the input the command line gives, and prints
// what happens after each step.
using System.Globalization;
using System.Linq;
using UnityEngine;

public static class Program
{
	/// <summary>
	/// Read from a bare "force" argument and handed to MoveCharacter.moveWithForce on every build
	/// of level 3.
	/// </summary>
	static bool force;

	/// <summary>
	/// Steps other than "seed=N" and "force" run in order: "click:name" clicks that object, and
	/// "30:Horizontal=0.5,Vertical" holds Horizontal at 0.5 and Vertical at 1 for 30 frames; a line
	/// is printed after each step.
	/// </summary>
	static void Main(string[] args)
	{
		// Each seed argument replaces the generator, so the last one wins.
		foreach (string arg in args.Where(a => a.StartsWith("seed=")))
			Random.seed = int.Parse(arg.Substring(5));
		force = args.Contains("force");
		// The builder is registered before the first frame because the load at that frame's end
		// looks it up here, and it builds nothing without it.
		Scene.levels[3] = BuildLevel;
		new GameObject("gameFlow").AddComponent<gameFlowHandler>();
		// This only records the level. The first Frame removes root objects not kept by
		// DontDestroyOnLoad and then calls BuildLevel, so the level's scripts first wake on the
		// next frame.
		Application.LoadLevel(3);
		Scene.Frame(1 / 60f);
		// Frames run so far; a 30-frame step from here leaves it at 31.
		int frame = 1;
		foreach (string step in args.Where(a => !a.StartsWith("seed=") && a != "force"))
		{
			if (step.StartsWith("click:"))
			{
				// Inactive or removed objects are not found, so clicking one does nothing, though
				// the line still prints.
				GameObject target = GameObject.Find(step.Substring(6));
				if (target)
					Scene.Click(target);
			}
			else
			{
				string[] parts = step.Split(':');
				// Input lasts for one step; a click step runs no frames and leaves it unchanged.
				Input.held.Clear();
				foreach (string input in parts.Skip(1).SelectMany(p => p.Split(',')))
				{
					string[] pair = input.Split('=');
					// A name without "=" is held at 1; the invariant culture parses "0.5" alike in
					// every locale.
					Input.held[pair[0]] = pair.Length > 1 ? float.Parse(pair[1], CultureInfo.InvariantCulture) : 1;
				}
				// A count of 0 or less runs no frame but still prints.
				for (int i = int.Parse(parts[0]); i > 0; i--, frame++)
					Scene.Frame(1 / 60f);
			}
			Print(frame);
		}
	}

	static void Print(int frame)
	{
		GameObject char01 = GameObject.Find("char01");
		string where = char01 ? "char01 " + char01.transform.position + " yaw " + char01.transform.eulerAngles.y.ToString("F0", CultureInfo.InvariantCulture) : "char01 gone";
		System.Console.WriteLine("frame " + frame + "  " + where + "  " + GameObject.Find("lifeText").guiText.text + "  " + GameObject.Find("scoreText").guiText.text
			+ "  level " + Application.loadedLevel + "  enemies " + Count("Enemy") + "  humans " + Count("human") + "  powerUps " + Count("powerUp") + "  ground " + Count("ground")
			+ "  youLose " + Shown("youLose") + "  restart " + Shown("restart") + "  gameOver " + Shown("gameOver"));
	}

	/// <summary>
	/// Only live objects count, so prefabs and inactive objects are left out.
	/// </summary>
	static int Count(string tag) { return GameObject.FindGameObjectsWithTag(tag).Length; }

	static string Shown(string name)
	{
		GameObject go = GameObject.Find(name);
		// A missing object reads "off", as a disabled texture does.
		return go && go.guiTexture.enabled ? "on" : "off";
	}

	static GameObject Box(string name, string tag, float x, float y, float z, float size, bool body)
	{
		GameObject go = new GameObject(name) { tag = tag };
		go.transform.position = new Vector3(x, y, z);
		go.AddComponent<Collider>().size = new Vector3(size, size, size);
		if (body)
			go.AddComponent<Rigidbody>();
		return go;
	}

	static AudioClip Clip(string name) { return new AudioClip { name = name }; }
	static Material Paint(string name) { return new Material { name = name }; }

	static GameObject Text(string name, string text)
	{
		GameObject go = new GameObject(name);
		go.AddComponent<GUIText>().text = text;
		return go;
	}

	static GameObject Screen(string name)
	{
		// It sits high above the play area and is a trigger, so the physics step pushes no body
		// out of it; the texture starts disabled.
		GameObject go = Box(name, "Untagged", 0, 50, 0, 1, false);
		go.collider.isTrigger = true;
		go.AddComponent<GUITexture>().enabled = false;
		return go;
	}

	static GameObject Enemy(string name, bool simple, bool seeker, bool flying)
	{
		// As a prefab the box is outside the scene, so it neither runs nor counts until
		// instantiated.
		GameObject go = Scene.Prefab(Box(name, "Enemy", 0, 0, 0, 1, true));
		EnemyMove move = go.AddComponent<EnemyMove>();
		move.maxSpeed = 3;
		move.moveForce = 20;
		move.useSimpleMove = simple;
		move.peopleSeeker = seeker;
		move.isFlying = flying;
		go.rigidbody.useGravity = !flying;
		return go;
	}

	static GameObject Seed()
	{
		GameObject go = Scene.Prefab(Box("seed", "powerUp", 0, 0, 0, 0.5f, true));
		// The first collider, 0.5 wide and solid, is what the physics step pushes out of solids;
		// this one keeps the default edge of 1 and, as a trigger, reports contacts as
		// OnTriggerEnter.
		go.AddComponent<Collider>().isTrigger = true;
		go.AddComponent<Rotate>().ry = 2;
		GameObject sparkle = Scene.Prefab(new GameObject("sparkle"));
		sparkle.AddComponent<DieOnSeconds>().SecsUntilDeath = 1;
		powerUps pickUp = go.AddComponent<powerUps>();
		pickUp.paricleEffectPrefab = sparkle;
		pickUp.powerUpSound = Clip("seed");
		return go;
	}

	static GameObject Bullet(string name)
	{
		GameObject go = Scene.Prefab(Box(name, "Untagged", 0, 0, 0, 0.3f, true));
		go.rigidbody.useGravity = false;
		return go;
	}

	// Level 3, the one gameFlowHandler reloads.
	public static void BuildLevel()
	{
		GameObject char01 = Box("char01", "Player", 0, 1.5f, 0, 1, true);
		char01.AddComponent<MoveCharacter>().moveWithForce = force;
		ShotBuilder shots = char01.AddComponent<ShotBuilder>();
		shots.shotPrefab1 = Bullet("bullet");
		shots.shotPrefab2 = Bullet("spreadBullet");
		shots.shotPrefab3 = Bullet("fastBullet");
		shots.shotPrefab4 = Bullet("bomb");
		shots.shootSound1 = Clip("shoot");
		shots.shotSpeed = 12;
		PlayerHealth health = char01.AddComponent<PlayerHealth>();
		GameObject explosion = Scene.Prefab(new GameObject("explosion"));
		explosion.AddComponent<DieOnSeconds>().SecsUntilDeath = 1;
		health.explosionPrefab = explosion;
		health.linkToGUI = Text("lifeText", "LIFE: 100");
		health.collisionForce = 4;
		health.dieSound = Clip("die");
		health.getHitSound = Clip("hit");
		char01.AddComponent<characterData>().linkToGUI = Text("scoreText", "SCORE: 0");
		char01.AddComponent<bottomHeavy>().amntY = 0.3f;
		GameObject leshy = new GameObject("Leshy");
		leshy.transform.position = new Vector3(0, 1.2f, 0);
		// Setting the parent keeps the world pose, so Leshy stays at (0, 1.2, 0) with a local
		// offset of (0, -0.3, 0).
		leshy.transform.parent = char01.transform;
		leshy.AddComponent<rotator>();

		new GameObject("tileHolder");
		GameObject safetyZone = Box("safetyZone", "Untagged", 0, 1, 0, 4, false);
		// In a raycast mask, layer 10 is the bit 1 << 10 = 1024; the stub's raycasts hit triggers
		// too.
		safetyZone.layer = 10;
		safetyZone.collider.isTrigger = true;

		newLevelHandler level = new GameObject("levelHandler").AddComponent<newLevelHandler>();
		level.enemyPrefab1 = Enemy("chaser", false, false, false);
		level.enemyPrefab2 = Enemy("walker", true, false, false);
		level.enemyPrefab3 = Enemy("seeker", false, true, false);
		level.enemyPrefab4 = Enemy("flyer", false, false, true);
		level.humanPrefab = Scene.Prefab(Box("villager", "human", 0, 0, 0, 1, true));
		level.itemPrefab1 = Seed();
		level.itemPrefab2 = Seed();
		level.minePrefab = Scene.Prefab(Box("mine", "Enemy", 0, 0, 0, 0.6f, true));
		level.groundPrefab1 = Scene.Prefab(Box("tile", "ground", 0, 0, 0, 2, false));
		level.obstaclePrefab1 = Scene.Prefab(Box("rock", "obstacle", 0, 0, 0, 1, false));
		level.obstaclePrefab2 = Scene.Prefab(Box("stump", "obstacle", 0, 0, 0, 2, false));
		level.obstaclePrefab3 = Scene.Prefab(Box("log", "obstacle", 0, 0, 0, 1, false));
		level.obstaclePrefab4 = Scene.Prefab(Box("crate", "obstacle", 0, 0, 0, 1, false));
		level.decorationPrefab1 = Scene.Prefab(new GameObject("flower") { tag = "decoration" });
		level.maxHumans = 3;
		level.maxEnemies = 6;
		level.maxItems = 3;
		level.worldSizeMinX = level.worldSizeMinZ = 8;
		level.worldSizeMaxX = level.worldSizeMaxZ = 12;
		level.pitFrequency = 2;
		level.currentStage = 1;
		level.enableGenerateTerrain = level.enableGenerateEnemies = level.enableGenerateHumans = true;
		level.enableGenerateItems = level.enableGenerateObstacles = true;

		// A seed copied into the scene 3 units beside the player, present from the first frame.
		Object.Instantiate(level.itemPrefab1, new Vector3(3, 1.5f, 0), char01.transform.rotation);

		zoneActivate zone = Box("zone", "Untagged", -4, 1.5f, 0, 2, false).AddComponent<zoneActivate>();
		zone.collider.isTrigger = true;
		zone.zoneID = "zone1";
		zone.zoneID_reveal = "zone1_reveal";
		zone.swapMaterial1 = Paint("mossyStone");
		zone.swapMaterial2 = Paint("mossyBark");
		zone.swapMaterial3 = Paint("mossyLeaves");
		zone.zoneSound = Clip("zone");
		zone.rumbleSound = Clip("rumble");
		GameObject shrine = new GameObject("shrine") { tag = "zone1" };
		shrine.AddComponent<Renderer>().materials = new[] { Paint("stone"), Paint("bark"), Paint("leaves") };
		GameObject reveal = new GameObject("hiddenPath") { tag = "zone1_reveal" };
		// Inactive objects are skipped by Find, tag searches and the loop until activated.
		GameObject stones = new GameObject("pathStones") { active = false };
		stones.transform.parent = reveal.transform;
		GameObject camera = new GameObject("eventCamera") { active = false };
		zone.eventCamera = camera.AddComponent<Camera>();
		zone.specialEventObject = Box("fallingTree", "Untagged", -4, 4, 3, 1, true);
		// The physics step skips kinematic bodies, so the tree stays at height 4 while this flag
		// is set.
		zone.specialEventObject.rigidbody.isKinematic = true;

		GameObject slope = Box("slope", "Untagged", 0, 1, 6, 1, false);
		// The collider's half extents become (1.5, 0.5, 2), and the -15 degree tilt about x turns
		// the faces that bodies are pushed out along.
		slope.transform.localScale = new Vector3(3, 1, 4);
		slope.transform.eulerAngles = new Vector3(-15, 0, 0);

		GameObject watcher = new GameObject("watcher");
		watcher.transform.position = new Vector3(-3, 3, -3);
		watcher.AddComponent<LookAtObject>().transformSource = char01.transform;

		Screen("youLose");
		Screen("restart").AddComponent<restartButton>().level = 3;
		Screen("gameOver");
	}
}
