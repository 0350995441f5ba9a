// A stand-in for the Unity engine: only the members that this project's scripts call, written from
// those calls, and PlayerLoop, the host's part, which runs the frames that the engine would run.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public struct Vector3
	{
		public float x, y, z;
		public static readonly Vector3 zero = new Vector3(0f, 0f, 0f);

		public Vector3(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
	}

	// Holds the rotation as Euler angles in degrees.
	public struct Quaternion
	{
		public Vector3 eulerAngles;
	}

	public struct Color
	{
		public float r, g, b, a;
		public static readonly Color white = new Color(1f, 1f, 1f, 1f);
		public static readonly Color black = new Color(0f, 0f, 0f, 1f);
		public static readonly Color red = new Color(1f, 0f, 0f, 1f);
		public static readonly Color gray = new Color(0.5f, 0.5f, 0.5f, 1f);

		public Color(float r, float g, float b, float a)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}
	}

	public static class Mathf
	{
		public static float Sin(float f) { return (float)Math.Sin(f); }
		public static float Cos(float f) { return (float)Math.Cos(f); }
	}

	public static class Random
	{
		static System.Random generator = new System.Random();

		public static void InitState(int seed) { generator = new System.Random(seed); }
		public static float Range(float min, float max) { return min + (float)generator.NextDouble() * (max - min); }
		// The max is excluded.
		public static int Range(int min, int max) { return generator.Next(min, max); }
	}

	public static class Time
	{
		public static float deltaTime { get; internal set; }
	}

	public static class Cursor
	{
		public static bool visible { get; set; } = true;
	}

	public static class Application
	{
		public static void Quit() { PlayerLoop.quit = true; }
	}

	public class Object
	{
		public static Object Instantiate(Object original)
		{
			GameObject source = ((Component)original).gameObject;
			GameObject copy = new GameObject { tag = source.tag };
			copy.transform = (Transform)source.transform.CopyTo(copy);
			foreach (Component component in source.components)
				copy.components.Add(component.CopyTo(copy));
			return copy.components[source.components.IndexOf((Component)original)];
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			Component copy = (Component)Instantiate(original);
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			return copy;
		}

		// Takes the object out of the scene t seconds of play later, at the end of that frame.
		public static void Destroy(GameObject gameObject, float t = 0f)
		{
			double due = PlayerLoop.time + t;
			if (!PlayerLoop.destroys.TryGetValue(gameObject, out double planned) || due < planned)
				PlayerLoop.destroys[gameObject] = due;
		}

		public static T[] FindObjectsOfType<T>() where T : Object
		{
			return PlayerLoop.scene.SelectMany(o => o.components).OfType<T>().ToArray();
		}
	}

	public class GameObject : Object
	{
		public string tag = "Untagged";
		public Transform transform { get; internal set; }
		internal List<Component> components = new List<Component>();

		// A template (a prefab) is kept out of the scene: only its copies are.
		public GameObject(bool inScene = true)
		{
			transform = new Transform { gameObject = this };
			if (inScene)
				PlayerLoop.scene.Add(this);
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T { gameObject = this };
			components.Add(component);
			return component;
		}

		public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }

		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			return PlayerLoop.scene.Where(o => o.tag == tag).ToArray();
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }

		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
		// One GameObject holds all of a prefab's components, so the children are the object itself.
		public T GetComponentInChildren<T>() { return gameObject.GetComponent<T>(); }

		internal virtual Component CopyTo(GameObject owner)
		{
			Component copy = (Component)MemberwiseClone();
			copy.gameObject = owner;
			return copy;
		}
	}

	public class Transform : Component
	{
		public Vector3 position;
		public Vector3 localScale = new Vector3(1f, 1f, 1f);
		public Quaternion rotation;

		public void Rotate(Vector3 eulers) { rotation.eulerAngles = rotation.eulerAngles + eulers; }
		public void Translate(Vector3 translation) { position = position + translation; }
	}

	public class Material
	{
		public Color color = Color.white;
	}

	public class Renderer : Component
	{
		public Material material = new Material();

		internal override Component CopyTo(GameObject owner)
		{
			Renderer copy = (Renderer)base.CopyTo(owner);
			copy.material = new Material { color = material.color };
			return copy;
		}
	}

	public class TextMesh : Component
	{
		public string text;
		public Color color = Color.white;
		public float characterSize = 1f;
	}

	public class MonoBehaviour : Component
	{
		internal bool started;

		// Calls the script's own method of that name, private ones included.
		public void Invoke(string methodName, float time)
		{
			MethodInfo method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (method == null)
				Console.Error.WriteLine("Invoke: " + GetType().Name + " has no method " + methodName);
			else
				method.Invoke(this, null);
		}

		internal override Component CopyTo(GameObject owner)
		{
			MonoBehaviour copy = (MonoBehaviour)base.CopyTo(owner);
			copy.started = false;
			return copy;
		}
	}

	// The host's part, not Unity's API: the scene, and one call a frame.
	public static class PlayerLoop
	{
		internal static List<GameObject> scene = new List<GameObject>();
		internal static Dictionary<GameObject, double> destroys = new Dictionary<GameObject, double>();
		internal static double time;
		internal static bool quit;

		public static void NewScene()
		{
			scene.Clear();
			destroys.Clear();
			time = 0;
			quit = false;
		}

		// Starts the scripts new to the scene, updates every live one, then takes out the objects
		// whose destroy is due. Returns false once Application.Quit was called.
		public static bool Frame(float deltaTime)
		{
			Time.deltaTime = deltaTime;
			time += deltaTime;
			MonoBehaviour[] scripts = Object.FindObjectsOfType<MonoBehaviour>();
			foreach (MonoBehaviour script in scripts.Where(s => !s.started))
			{
				script.started = true;
				script.Invoke("Start", 0f);
			}
			foreach (MonoBehaviour script in scripts)
				script.Invoke("Update", 0f);
			scene.RemoveAll(o => destroys.TryGetValue(o, out double due) && due <= time && destroys.Remove(o));
			return !quit;
		}
	}
}
