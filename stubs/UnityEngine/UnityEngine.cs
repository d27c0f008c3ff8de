// A plain stand-in for the Unity engine, which hosts the game's scripts and cannot run here: only
// the members that the scripts and the example call. Nothing is drawn and nothing is simulated.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {

	public class Object {
		public string name;
		bool destroyed;

		public static implicit operator bool (Object obj) => obj is not null && !obj.destroyed;

		// The object leaves the scene at once.
		public static void Destroy (Object obj) {
			obj.destroyed = true;
			// A destroyed component stays in its object's list and FindObjectsOfType still finds
			// it, unlike Unity, which removes it from its object.
			GameObject.scene.Remove (obj as GameObject);
		}

		// A new, active object with new components of the same kinds as the original's.
		public static T Instantiate<T> (T original) where T : Object {
			var source = original as GameObject;
			// Copies keep default field values, a zero position and the bare name, unlike Unity,
			// which copies fields and position and adds (Clone) to the name.
			var copy = new GameObject (source.name);
			foreach (var component in source.components)
				copy.AddComponent (component.GetType ());
			return copy as T;
		}

		public static T[] FindObjectsOfType<T> () where T : Object =>
			GameObject.scene.Where (go => go.activeSelf).SelectMany (go => go.components.OfType<T> ()).ToArray ();
	}

	public class GameObject : Object {
		internal static readonly List<GameObject> scene = new List<GameObject> ();
		internal readonly List<Component> components = new List<Component> ();
		public readonly Transform transform;
		public bool activeSelf { get; private set; } = true;

		public GameObject (string name) {
			this.name = name;
			transform = new Transform { gameObject = this };
			scene.Add (this);
		}

		public void SetActive (bool value) => activeSelf = value;

		public static GameObject CreatePrimitive (PrimitiveType type) {
			var primitive = new GameObject (type.ToString ());
			primitive.AddComponent<MeshRenderer> ();
			primitive.AddComponent<BoxCollider> ();
			return primitive;
		}

		public T AddComponent<T> () where T : Component => (T)AddComponent (typeof (T));

		internal Component AddComponent (Type type) {
			var component = (Component)Activator.CreateInstance (type);
			component.gameObject = this;
			components.Add (component);
			return component;
		}

		/// <summary>
		/// The transform is not in the component list, so GetComponent&lt;Transform&gt;() gives
		/// null here, while Unity returns the object's Transform.
		/// </summary>
		public T GetComponent<T> () where T : Component => components.OfType<T> ().FirstOrDefault ();

		// The stand-in has no hierarchy: the object itself is its only child.
		public T GetComponentInChildren<T> () where T : Component => GetComponent<T> ();
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public T GetComponent<T> () where T : Component => gameObject.GetComponent<T> ();
		public T GetComponentInChildren<T> () where T : Component => gameObject.GetComponentInChildren<T> ();
	}

	public class Transform : Component {
		public Vector3 position;
	}

	public class MonoBehaviour : Component { }
	public class Rigidbody : Component { }
	public class BoxCollider : Component { }

	public class MeshRenderer : Component {
		public Material material;
	}

	public class Shader {
		/// <summary>
		/// Any name gives a new shader here; Unity gives null for a shader it cannot find.
		/// </summary>
		public static Shader Find (string name) => new Shader ();
	}

	public class Material : Object {
		public Color color;
		public Material (Shader shader) { }
	}

	public class Texture2D : Object { }

	public enum PrimitiveType { Cube }

	public record struct Vector3 (float x, float y, float z) {
		public static Vector3 up => new Vector3 (0, 1, 0);
		public static Vector3 left => new Vector3 (-1, 0, 0);
		public static Vector3 operator - (Vector3 v) => new Vector3 (-v.x, -v.y, -v.z);
	}

	public record struct Color (float r, float g, float b, float a) {
		public static Color blue => new Color (0, 0, 1, 1);
		public static Color cyan => new Color (0, 1, 1, 1);
		public static Color white => new Color (1, 1, 1, 1);
		public static Color green => new Color (0, 1, 0, 1);
		public static Color red => new Color (1, 0, 0, 1);
		public static Color yellow => new Color (1, 1, 0, 1);
		public static Color black => new Color (0, 0, 0, 1);
	}

	public struct RaycastHit {
		public Transform transform;
	}

	public static class Physics {
		// The nearest unit box (half-width 0.5) of an active object with a BoxCollider that the ray
		// enters within maxDistance; a box that holds the origin is not hit.
		public static bool Raycast (Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance) {
			hit = default;
			foreach (var box in Object.FindObjectsOfType<BoxCollider> ()) {
				float enter = float.NegativeInfinity, exit = float.PositiveInfinity;
				var centre = box.transform.position;
				foreach (var (start, step, middle) in new[] { (origin.x, direction.x, centre.x), (origin.y, direction.y, centre.y), (origin.z, direction.z, centre.z) }) {
					float near = (middle - 0.5f - start) / step, far = (middle + 0.5f - start) / step;
					enter = Math.Max (enter, Math.Min (near, far));
					exit = Math.Min (exit, Math.Max (near, far));
				}
				if (enter > 0 && enter <= exit && enter <= maxDistance) {
					maxDistance = enter;
					hit.transform = box.transform;
				}
			}
			return hit.transform != null;
		}
	}

	public static class Random {
		static readonly System.Random generator = new System.Random ();

		// max is excluded.
		public static int Range (int min, int max) => generator.Next (min, max);
	}

	public static class Debug {
		public static void Log (object message) => Console.WriteLine (message);
	}
}

namespace UnityEngine.UI {

	public struct ColorBlock {
		public Color normalColor;
		public Color highlightedColor;
	}

	public class Button : Component {
		public ColorBlock colors;
	}

	public class Text : Component {
		public string text;
	}
}
