// Stand-in for the Unity engine's object model (Object, GameObject, Component, Transform,
// Behaviour, MonoBehaviour and coroutines). It draws nothing; Engine.cs runs the frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;
		public string name;

		public static implicit operator bool(Object o) => !ReferenceEquals(o, null) && !o.destroyed;
		public static bool operator ==(Object a, Object b) => (!a && !b) || (a && ReferenceEquals(a, b));
		public static bool operator !=(Object a, Object b) => !(a == b);
		public override bool Equals(object o) => o is Object other ? this == other : o == null && !this;
		public override int GetHashCode() => RuntimeHelpers.GetHashCode(this);

		public static void Destroy(Object obj) => Engine.Destroy(obj, 0);
		public static void Destroy(Object obj, float t) => Engine.Destroy(obj, t);
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Engine.Instantiate(original, position, rotation);
		public static void DontDestroyOnLoad(Object target) => ((target as GameObject) ?? ((Component)target).gameObject).kept = true;
	}

	public class Component : Object
	{
		internal GameObject go;
		public GameObject gameObject => go;
		public Transform transform => go.transform;
		public string tag => go.tag;
		public T GetComponent<T>() => go.GetComponent<T>();
		public T GetComponentInChildren<T>() => go.GetComponentInChildren<T>();
		public T[] GetComponentsInChildren<T>() => go.GetComponentsInChildren<T>();
	}

	public class Behaviour : Component
	{
		internal bool isEnabled = true, awoken, started, live;
		public bool enabled
		{
			get => isEnabled;
			set { isEnabled = value; if (this is MonoBehaviour b) Engine.Refresh(b); }
		}
	}

	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine, null);
		public Coroutine StartCoroutine(string methodName) => StartCoroutine(methodName, null);
		public Coroutine StartCoroutine(string methodName, object value) =>
			Engine.StartCoroutine(this, (IEnumerator)Engine.Call(this, methodName, value), methodName);
		public void StopCoroutine(string methodName) => Engine.StopCoroutines(this, methodName);
		public void StopAllCoroutines() => Engine.StopCoroutines(this, null);
		public void InvokeRepeating(string methodName, float time, float repeatRate) =>
			Engine.invokes.Add(new Engine.Repeat { owner = this, method = methodName, next = Time.time + time, rate = repeatRate });
	}

	public sealed class Coroutine
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal string method;
		internal int frame;
		internal float until;
		internal bool done;
	}

	public sealed class WaitForSeconds
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
	public sealed class RequireComponent : Attribute
	{
		internal Type type;
		public RequireComponent(Type requiredComponent) { type = requiredComponent; }
	}

	public class ScriptableObject : Object { }
	public abstract class StateMachineBehaviour : ScriptableObject { }

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool kept, prefab;
		public string tag = "Untagged";
		public int layer;
		public bool activeSelf { get; private set; } = true;
		public Transform transform { get; }
		public GameObject gameObject => this;

		public GameObject(string name = "New Game Object")
		{
			this.name = name;
			transform = (Transform)Attach(typeof(Transform));
			Engine.objects.Add(this);
		}

		internal bool activeInHierarchy => activeSelf && !destroyed && (transform.parentTransform == null || transform.parentTransform.go.activeInHierarchy);

		public void SetActive(bool value)
		{
			if (activeSelf == value) return;
			activeSelf = value;
			Engine.RefreshTree(this);
		}

		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
		public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();
		/// <summary>
		/// Includes inactive objects in the search, unlike Unity, whose GetComponentsInChildren and
		/// GetComponentInChildren skip inactive objects unless told to include them.
		/// </summary>
		public T[] GetComponentsInChildren<T>() => Tree().SelectMany(g => g.components.OfType<T>()).ToArray();

		internal IEnumerable<GameObject> Tree()
		{
			yield return this;
			foreach (Transform child in transform.children.ToArray())
				foreach (GameObject g in child.go.Tree()) yield return g;
		}

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

		internal Component AddComponent(Type type)
		{
			foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (!r.type.IsAbstract && !components.Any(c => r.type.IsInstanceOfType(c)))
					AddComponent(r.type);
			Component component = Attach(type);
			if (component is MonoBehaviour b) Engine.Refresh(b);
			return component;
		}

		internal Component Attach(Type type)
		{
			Component component = (Component)Activator.CreateInstance(type, true);
			component.go = this;
			component.name = name;
			components.Add(component);
			return component;
		}

		/// <summary>
		/// Quietly skips when no component has the method, whereas Unity's SendMessage by default
		/// logs an error when nothing receives it.
		/// </summary>
		public void SendMessage(string methodName)
		{
			foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().ToArray())
				if (Engine.Find(b.GetType(), methodName) != null) Engine.Call(b, methodName, null);
		}

		public static GameObject Find(string name) => Engine.Live().FirstOrDefault(g => g.name == name);
		public static GameObject FindGameObjectWithTag(string tag) => Engine.Live().FirstOrDefault(g => g.tag == tag);
	}

	public class Transform : Component, IEnumerable
	{
		internal Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition { get; set; }
		public Vector3 localScale { get; set; } = new Vector3(1, 1, 1);
		public Quaternion rotation { get; set; } = Quaternion.identity;

		internal Vector3 lossyScale => parentTransform == null ? localScale : Engine.Scale(parentTransform.lossyScale, localScale);

		public Vector3 position
		{
			// Ignores the parent's rotation, unlike Unity, where a rotated parent also turns the
			// world positions of its children.
			get => parentTransform == null ? localPosition : parentTransform.position + Engine.Scale(parentTransform.lossyScale, localPosition);
			set
			{
				if (parentTransform == null) { localPosition = value; return; }
				Vector3 s = parentTransform.lossyScale, d = value - parentTransform.position;
				localPosition = new Vector3(s.x == 0 ? 0 : d.x / s.x, s.y == 0 ? 0 : d.y / s.y, s.z == 0 ? 0 : d.z / s.z);
			}
		}

		public Transform parent
		{
			get => parentTransform;
			set
			{
				Vector3 world = position;
				parentTransform?.children.Remove(this);
				parentTransform = value;
				value?.children.Add(this);
				position = world;
				Engine.RefreshTree(go);
			}
		}

		/// <summary>
		/// Matches direct children by exact name only; Unity's Transform.Find also accepts a
		/// slash-separated path to deeper descendants.
		/// </summary>
		public Transform Find(string name) => children.FirstOrDefault(c => c.go.name == name);
		public Transform GetChild(int index) => children[index];
		public void Translate(float x, float y, float z) => position += new Vector3(x, y, z);
		public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();
	}
}

namespace UnityEngine.SceneManagement
{
	// The scripts only name this namespace; a type is needed for it to exist in the assembly.
	internal static class SceneMarker { }
}
