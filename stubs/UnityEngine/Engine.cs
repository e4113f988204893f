// Stand-in for the Unity engine's player loop: scene loading, frames, messages, coroutines,
// Instantiate and Destroy. EngineHost is the host's side, used by the example and the tests.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class EngineHost
	{
		public static bool QuitRequested { get; internal set; }

		public static void AddScene(string name, Action build) => Engine.scenes.Add((name, build));
		public static void LoadScene(int index) => Engine.Load(index);
		public static void LoadScene(string name) => Engine.Load(Engine.scenes.FindIndex(s => s.name == name));
		public static void Frame() => Engine.Frame();

		public static void Run(float seconds)
		{
			for (int i = 0; i < Math.Round(seconds * 60) && !QuitRequested; i++) Engine.Frame();
		}

		public static void MakePrefab(GameObject prefab)
		{
			foreach (GameObject g in prefab.Tree()) { g.prefab = true; Engine.objects.Remove(g); }
		}

		public static void PressKey(KeyCode key) { Input.held.Add(key); Input.down.Add(key); }
		public static void ReleaseKey(KeyCode key) => Input.held.Remove(key);
		public static void Click(Vector3 screenPoint) { Input.mousePosition = screenPoint; Input.clicked = true; }

		public static void ApplicationPause(bool paused)
		{
			foreach (MonoBehaviour b in Engine.Behaviours().Where(b => b.live))
				if (Engine.Find(b.GetType(), "OnApplicationPause") != null) Engine.Call(b, "OnApplicationPause", paused);
		}

		public static void Reset()
		{
			foreach (GameObject g in Engine.objects) { g.destroyed = true; g.components.ForEach(c => c.destroyed = true); }
			Engine.objects.Clear();
			Engine.scenes.Clear();
			Engine.destroys.Clear();
			Engine.coroutines.Clear();
			Engine.invokes.Clear();
			Engine.loaded = Engine.pendingLoad = -1;
			Engine.fixedTime = 0;
			Time.time = Time.realtimeSinceStartup = 0;
			Time.timeScale = 1;
			Input.held.Clear();
			Input.down.Clear();
			Input.clicked = false;
			PlayerPrefs.values = null;
			AudioListener.pause = false;
			AudioListener.volume = 1;
			LayerMask.names.Clear();
			Physics2D.ignored.Clear();
			Physics2D.touching.Clear();
			EasyButton.ClearEvents();
			EasyTouch.ClearEvents();
			QuitRequested = false;
		}
	}

	internal static class Engine
	{
		internal class Repeat { internal MonoBehaviour owner; internal string method; internal float next, rate; }

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();
		internal static readonly List<(Object obj, float at)> destroys = new List<(Object, float)>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<Repeat> invokes = new List<Repeat>();
		internal static int loaded = -1, pendingLoad = -1, frameCount;
		internal static float fixedTime;
		static bool building;
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

		internal static IEnumerable<GameObject> Live() => objects.Where(g => g.activeInHierarchy).ToArray();
		internal static IEnumerable<MonoBehaviour> Behaviours() => Live().SelectMany(g => g.components.OfType<MonoBehaviour>().ToArray());
		internal static IEnumerable<T> LiveComponents<T>() where T : Component =>
			Live().SelectMany(g => g.components.OfType<T>()).Where(c => !(c is Behaviour b) || b.enabled);
		internal static Vector3 Scale(Vector3 a, Vector3 b) => new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);

		internal static MethodInfo Find(Type type, string name)
		{
			if (methods.TryGetValue((type, name), out MethodInfo found)) return found;
			for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(m => m.Name == name);
			return methods[(type, name)] = found;
		}

		internal static object Call(MonoBehaviour b, string name, object arg)
		{
			MethodInfo m = Find(b.GetType(), name);
			if (m == null) return null;
			try { return m.Invoke(b, m.GetParameters().Length == 0 ? null : new[] { arg }); }
			// The engine logs a script's exception and goes on with the frame.
			catch (TargetInvocationException e) { Console.Error.WriteLine(e.InnerException); return null; }
		}

		internal static void Refresh(MonoBehaviour b)
		{
			bool active = !b.destroyed && !b.go.prefab && !building && b.go.activeInHierarchy && objects.Contains(b.go);
			if (active && !b.awoken) { b.awoken = true; Call(b, "Awake", null); }
			bool on = active && b.isEnabled && b.go.activeInHierarchy && !b.destroyed;
			if (on != b.live) { b.live = on; Call(b, on ? "OnEnable" : "OnDisable", null); }
			if (!b.go.activeInHierarchy) StopCoroutines(b, null);
		}

		internal static void RefreshTree(GameObject root)
		{
			foreach (GameObject g in root.Tree().ToArray())
				foreach (MonoBehaviour b in g.components.OfType<MonoBehaviour>().ToArray()) Refresh(b);
		}

		internal static void Load(int index)
		{
			foreach (GameObject g in objects.Where(g => g.transform.parent == null && !g.kept).ToArray()) DestroyNow(g);
			loaded = index;
			building = true;
			try { scenes[index].build(); }
			finally { building = false; }
			foreach (GameObject g in objects.ToArray())
				foreach (MonoBehaviour b in g.components.OfType<MonoBehaviour>().ToArray()) Refresh(b);
		}

		internal static void Frame()
		{
			frameCount++;
			// Every Frame counts as exactly 1/60 s scaled by timeScale, and real time as exactly
			// 1/60 s. Unity instead measures each frame's actual duration.
			Time.deltaTime = Time.timeScale / 60f;
			Time.time += Time.deltaTime;
			Time.realtimeSinceStartup += 1 / 60f;
			foreach (MonoBehaviour b in Behaviours())
				if (b.live && !b.started) { b.started = true; Call(b, "Start", null); }
			for (fixedTime += Time.deltaTime; fixedTime >= 0.02f - 1e-5f; fixedTime -= 0.02f)
			{
				Send("FixedUpdate");
				Physics2D.Step(0.02f);
			}
			Send("Update");
			foreach (Coroutine c in coroutines.ToArray())
				if (!c.done && frameCount >= c.frame && Time.time >= c.until) Step(c);
			coroutines.RemoveAll(c => c.done);
			foreach (Repeat r in invokes.ToArray())
				for (; r.owner && r.owner.go.activeInHierarchy && Time.time >= r.next; r.next += r.rate) Call(r.owner, r.method, null);
			invokes.RemoveAll(r => !r.owner);
			Send("LateUpdate");
			foreach (var d in destroys.Where(d => d.at <= Time.time).ToArray())
			{
				destroys.Remove(d);
				if (d.obj is GameObject g) DestroyNow(g);
				else if (d.obj is Component c && c) { c.destroyed = true; c.go.components.Remove(c); if (c is MonoBehaviour b) Refresh(b); }
			}
			Input.down.Clear();
			Input.clicked = false;
			if (pendingLoad >= 0) { int index = pendingLoad; pendingLoad = -1; Load(index); }
		}

		static void Send(string message)
		{
			foreach (MonoBehaviour b in Behaviours())
				if (b.live && b.started) Call(b, message, null);
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string method)
		{
			Coroutine c = new Coroutine { owner = owner, routine = routine, method = method };
			coroutines.Add(c);
			Step(c);
			return c;
		}

		static void Step(Coroutine c)
		{
			bool next = false;
			try { next = c.owner && c.owner.go.activeInHierarchy && c.routine.MoveNext(); }
			catch (Exception e) { Console.Error.WriteLine(e); }
			if (!next) { c.done = true; return; }
			WaitForSeconds wait = c.routine.Current as WaitForSeconds;
			// Any yielded value other than WaitForSeconds waits one frame here, a nested coroutine
			// included. Unity waits for a yielded coroutine to finish.
			c.frame = wait == null ? frameCount + 1 : 0;
			c.until = wait == null ? float.MinValue : Time.time + wait.seconds;
		}

		internal static void StopCoroutines(MonoBehaviour owner, string method)
		{
			foreach (Coroutine c in coroutines)
				if (c.owner == (object)owner && (method == null || c.method == method)) c.done = true;
		}

		internal static void Destroy(Object obj, float t)
		{
			if (obj) destroys.Add((obj, Time.time + t));
		}

		static void DestroyNow(GameObject root)
		{
			if (!root) return;
			root.SetActive(false);
			foreach (GameObject g in root.Tree().ToArray())
			{
				g.destroyed = true;
				g.components.ForEach(c => c.destroyed = true);
				objects.Remove(g);
			}
			root.transform.parentTransform?.children.Remove(root.transform);
		}

		internal static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			GameObject copy = Clone(source, null, map);
			foreach (var pair in map.ToArray())
				if (pair.Key is Component c && !(c is Transform)) CopyFields(c, pair.Value, map);
			copy.name = source.name + "(Clone)";
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			if (!building) RefreshTree(copy);
			return (Object)map[original];
		}

		static GameObject Clone(GameObject source, Transform parent, Dictionary<object, object> map)
		{
			GameObject copy = new GameObject(source.name) { tag = source.tag, layer = source.layer };
			if (!source.activeSelf) copy.SetActive(false);
			map[source] = copy;
			map[source.transform] = copy.transform;
			copy.transform.parentTransform = parent;
			parent?.children.Add(copy.transform);
			copy.transform.localPosition = source.transform.localPosition;
			copy.transform.localScale = source.transform.localScale;
			copy.transform.rotation = source.transform.rotation;
			foreach (Component c in source.components.Where(c => !(c is Transform)))
				map[c] = copy.Attach(c.GetType());
			foreach (Transform child in source.transform.children) Clone(child.go, copy.transform, map);
			return copy;
		}

		static void CopyFields(object source, object target, Dictionary<object, object> map)
		{
			for (Type t = source.GetType(); t != typeof(Object) && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (f.DeclaringType != typeof(Component) && (t != typeof(Behaviour) || f.Name == "isEnabled") && !f.IsInitOnly)
						f.SetValue(target, Remap(f.GetValue(source), map));
		}

		static object Remap(object value, Dictionary<object, object> map)
		{
			switch (value)
			{
				case null: return null;
				case Object o: return map.TryGetValue(o, out object copy) ? copy : o;
				case Array a when !a.GetType().GetElementType().IsPrimitive:
					Array array = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
					for (int i = 0; i < a.Length; i++) array.SetValue(Remap(a.GetValue(i), map), i);
					return array;
				case IList list when value.GetType().IsGenericType:
					IList newList = (IList)Activator.CreateInstance(value.GetType());
					foreach (object item in list) newList.Add(Remap(item, map));
					return newList;
				default:
					if (!value.GetType().IsClass || value is string || value is Delegate || !value.GetType().IsDefined(typeof(SerializableAttribute), false)) return value;
					object clone = Activator.CreateInstance(value.GetType(), true);
					CopyFields(value, clone, map);
					return clone;
			}
		}
	}
}
