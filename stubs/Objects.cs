// Stand-in of the Unity engine: objects, their components, and the host's hand on them.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		string objectName;
		internal bool destroyed;

		public virtual string name { get { return objectName; } set { objectName = value; } }
		internal virtual bool dead { get { return destroyed; } }

		// A destroyed object counts as null, as in Unity.
		public static implicit operator bool(Object o) { return !ReferenceEquals(o, null) && !o.dead; }
		public static bool operator ==(Object a, Object b) { return !a || !b ? !a && !b : ReferenceEquals(a, b); }
		public static bool operator !=(Object a, Object b) { return !(a == b); }

		/// <summary>
		/// Here the original must be a GameObject or the cast throws, and cloned fields still point
		/// at the prefab's objects; Unity takes any Object and points such references at the
		/// copies.
		/// </summary>
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			GameObject copy = ((GameObject)original).Copy(null);
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			return copy;
		}

		public static void Destroy(Object obj) { Destroy(obj, 0); }
		/// <summary>
		/// A component passed here makes the cast throw, where Unity would remove just that
		/// component.
		/// </summary>
		public static void Destroy(Object obj, float t) { Scene.Destroy((GameObject)obj, t); }
		public static void DontDestroyOnLoad(Object target) { ((GameObject)target).kept = true; }
	}

	public sealed class GameObject : Object
	{
		public string tag = "Untagged";
		public int layer;
		public bool active = true;
		internal bool inScene = true, kept;
		internal List<Component> components = new List<Component>();

		public GameObject(string name)
		{
			this.name = name;
			AddComponent<Transform>();
			Scene.objects.Add(this);
		}

		public GameObject gameObject { get { return this; } }
		public Transform transform { get { return (Transform)components[0]; } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public GUIText guiText { get { return GetComponent<GUIText>(); } }
		public GUITexture guiTexture { get { return GetComponent<GUITexture>(); } }
		// Active itself and under active parents.
		internal bool live { get { return !dead && active && (transform.parent == null || transform.parent.gameObject.live); } }

		/// <summary>
		/// Unity runs Awake as soon as a script is added to an active object; here Awake waits for
		/// the next Frame.
		/// </summary>
		public T AddComponent<T>() where T : Component, new()
		{
			T c = new T();
			Attach(c);
			return c;
		}

		void Attach(Component c)
		{
			c.gameObject = this;
			components.Add(c);
			if (c is MonoBehaviour)
				Scene.behaviours.Add((MonoBehaviour)c);
		}

		public T GetComponent<T>() where T : Component { return components.OfType<T>().FirstOrDefault(); }

		// A copy in the scene, with copies of the components and their field values, and of the children.
		internal GameObject Copy(Transform parent)
		{
			GameObject copy = new GameObject(name) { tag = tag, layer = layer, active = active };
			copy.components.Clear();
			foreach (Component c in components)
			{
				Component k = c.Copy();
				if (k is MonoBehaviour)
					((MonoBehaviour)k).awoken = ((MonoBehaviour)k).started = false;
				copy.Attach(k);
			}
			copy.transform.children = new List<Transform>();
			copy.transform.SetParent(parent);
			foreach (Transform child in transform.children)
				child.gameObject.Copy(copy.transform);
			return copy;
		}

		public bool CompareTag(string tag) { return this.tag == tag; }

		public void SendMessage(string methodName, object value)
		{
			if (!Scene.Send(this, methodName, value))
				Debug.Log("SendMessage " + methodName + " has no receiver!");
		}

		public void SetActiveRecursively(bool state)
		{
			active = state;
			foreach (Transform child in transform.children)
				child.gameObject.SetActiveRecursively(state);
		}

		/// <summary>
		/// This matches the whole name only; Unity also reads a name with "/" as a path through the
		/// hierarchy.
		/// </summary>
		public static GameObject Find(string name) { return Scene.Live().FirstOrDefault(g => g.name == name); }
		public static GameObject FindWithTag(string tag) { return FindGameObjectWithTag(tag); }
		public static GameObject FindGameObjectWithTag(string tag) { return FindGameObjectsWithTag(tag).FirstOrDefault(); }
		/// <summary>
		/// An undefined tag yields an empty array here, whereas Unity throws.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag(string tag) { return Scene.Live().Where(g => g.tag == tag).ToArray(); }
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		/// <summary>
		/// Only the getter is overridden, so setting a component's name stores it unseen, where
		/// Unity would rename the game object.
		/// </summary>
		public override string name { get { return gameObject.name; } }
		internal override bool dead { get { return gameObject.dead; } }

		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } }
		public bool active { get { return gameObject.active; } set { gameObject.active = value; } }
		public Rigidbody rigidbody { get { return gameObject.rigidbody; } }
		public Collider collider { get { return gameObject.collider; } }

		internal Component Copy() { return (Component)MemberwiseClone(); }
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;

		public void StartCoroutine(IEnumerator routine) { Scene.StartCoroutine(this, routine); }
	}

	public sealed class Transform : Component
	{
		Vector3 localPosition;
		Quaternion localRotation = Quaternion.identity;
		Transform parentTransform;
		internal List<Transform> children = new List<Transform>();
		public Vector3 localScale = new Vector3(1, 1, 1);

		// Setting the parent keeps the world pose.
		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				Vector3 p = position;
				Quaternion r = rotation;
				SetParent(value);
				position = p;
				rotation = r;
			}
		}

		internal void SetParent(Transform value)
		{
			if (parentTransform != null)
				parentTransform.children.Remove(this);
			parentTransform = value;
			if (value != null)
				value.children.Add(this);
		}

		public Vector3 position
		{
			// Parent scale is ignored here, unlike Unity, where it also stretches a child's world
			// position.
			get { return parent == null ? localPosition : parent.position + parent.rotation.Rotate(localPosition); }
			set { localPosition = parent == null ? value : parent.rotation.inverse.Rotate(value - parent.position); }
		}

		public Quaternion rotation
		{
			get { return parent == null ? localRotation : Quaternion.Mul(parent.rotation, localRotation); }
			set { localRotation = parent == null ? value : Quaternion.Mul(parent.rotation.inverse, value); }
		}

		public Vector3 eulerAngles { get { return rotation.euler; } set { rotation = Quaternion.Euler(value); } }
		public Vector3 localEulerAngles { get { return localRotation.euler; } set { localRotation = Quaternion.Euler(value); } }
		public Vector3 forward { get { return rotation.Rotate(Vector3.Axis(2, 1)); } }
		public Vector3 up { get { return rotation.Rotate(Vector3.up); } }
		public Vector3 right { get { return rotation.Rotate(Vector3.Axis(0, 1)); } }

		public void LookAt(Transform target)
		{
			Vector3 toTarget = target.position - position;
			if (toTarget != Vector3.zero)
				rotation = Quaternion.LookRotation(toTarget);
		}

		public void Translate(Vector3 translation, Space relativeTo)
		{
			position = position + translation;
		}

		// Degrees about the local axes.
		public void Rotate(float xAngle, float yAngle, float zAngle)
		{
			localRotation = Quaternion.Mul(localRotation, Quaternion.Euler(new Vector3(xAngle, yAngle, zAngle)));
		}
	}

	public enum Space { World }
	public enum ForceMode { Impulse }
	public enum RigidbodyConstraints { None }

	public sealed class Rigidbody : Component
	{
		public Vector3 velocity, angularVelocity, centerOfMass;
		public bool useGravity = true, isKinematic;
		public RigidbodyConstraints constraints;

		// Mass 1: an impulse adds straight to the velocity.
		public void AddForce(Vector3 force, ForceMode mode) { velocity = velocity + force; }
	}

	// A box: size times the object's localScale, centred on its position, turned with it.
	public sealed class Collider : Component
	{
		public bool isTrigger;
		public Vector3 size = new Vector3(1, 1, 1);

		internal Vector3 half { get { Vector3 s = transform.localScale; return new Vector3(size.x * s.x, size.y * s.y, size.z * s.z) / 2; } }
	}

	public sealed class Collision
	{
		public GameObject gameObject { get; internal set; }
	}

	public sealed class Renderer : Component
	{
		Material[] list = new Material[0];

		// Hands back a copy, as in Unity.
		public Material[] materials { get { return (Material[])list.Clone(); } set { list = (Material[])value.Clone(); } }
	}

	public sealed class Material : Object { }
	public sealed class AudioClip : Object { }
	public sealed class Camera : Behaviour { }
	public sealed class GUITexture : Behaviour { }

	public sealed class GUIText : Behaviour
	{
		public string text;
	}

	public sealed class AudioSource : Behaviour
	{
		// There is no sound here: the clip and the point are printed.
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume)
		{
			Debug.Log("sound " + (clip ? clip.name : "none") + " at " + position);
		}
	}
}
