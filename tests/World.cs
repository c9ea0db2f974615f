using UnityEngine;

// Small scenes of real objects on the stand-in, joined as the example joins the game's.
static class World
{
	public static Vector3 V(float x, float y, float z) { return new Vector3(x, y, z); }

	public static GameObject Box(string name, string tag, Vector3 at, Vector3 size, bool body)
	{
		GameObject go = new GameObject(name) { tag = tag };
		go.transform.position = at;
		go.AddComponent<Collider>().size = size;
		if (body)
			go.AddComponent<Rigidbody>();
		return go;
	}

	// A floor whose top is at y 1, and char01 standing on it at x 0, z 0 unless told otherwise.
	public static GameObject Floor() { return Box("floor", "ground", V(0, 0, 0), V(40, 2, 40), false); }
	public static GameObject Player() { return Player(V(0, 1.5f, 0)); }
	public static GameObject Player(Vector3 at) { return Box("char01", "Player", at, V(1, 1, 1), true); }

	public static GameObject Text(string name)
	{
		GameObject go = new GameObject(name);
		go.AddComponent<GUIText>();
		return go;
	}

	// A GUITexture object, off, that can be clicked.
	public static GameObject Screen(string name)
	{
		GameObject go = Box(name, "Untagged", V(0, 50, 0), V(1, 1, 1), false);
		go.AddComponent<GUITexture>().enabled = false;
		return go;
	}

	public static void Run(int frames)
	{
		for (int i = 0; i < frames; i++)
			Scene.Frame(1 / 60f);
	}
}
