// Stand-in for the Unity engine's services: time, input, application and scenes, saved
// preferences, logging, audio (nothing is heard), animation (no clips), renderers (nothing is
// drawn) and the orthographic camera.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
		public static float realtimeSinceStartup { get; internal set; }
		public static float timeScale { get; set; } = 1;
	}

	public enum KeyCode { Escape, Home, Menu, LeftArrow, RightArrow }

	public static class Input
	{
		internal static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();
		internal static bool clicked;
		public static Vector3 mousePosition { get; internal set; }
		public static bool GetKey(KeyCode key) => held.Contains(key);
		public static bool GetKeyDown(KeyCode key) => down.Contains(key);
		/// <summary>
		/// Only the left button can report a click here; Unity also reports buttons 1 and 2.
		/// </summary>
		public static bool GetMouseButtonDown(int button) => button == 0 && clicked;
		/// <summary>
		/// Jumps straight to -1, 0 or 1 from the arrow keys only, unlike Unity's default Horizontal
		/// axis, which also reads A and D and eases toward its target.
		/// </summary>
		public static float GetAxis(string axisName) =>
			axisName == "Horizontal" ? (GetKey(KeyCode.RightArrow) ? 1 : 0) - (GetKey(KeyCode.LeftArrow) ? 1 : 0) : 0;
	}

	public static class Application
	{
		public static int targetFrameRate { get; set; }
		public static void Quit() => EngineHost.QuitRequested = true;
		// The engine keeps this folder in place, so a script can write into it at once.
		public static string persistentDataPath => Directory.CreateDirectory(Environment.GetEnvironmentVariable("GAME_DATA_PATH") ?? "data").FullName;
		public static int loadedLevel => Engine.loaded;
		public static string loadedLevelName => Engine.loaded < 0 ? "" : Engine.scenes[Engine.loaded].name;
		public static void LoadLevel(int index) => Engine.pendingLoad = index;
		public static void LoadLevel(string name) => Engine.pendingLoad = Engine.scenes.FindIndex(s => s.name == name);
	}

	public static class Screen
	{
		/// <summary>
		/// A fixed size, where Unity reports the real window's size.
		/// </summary>
		public static int width => 1280;
		public static int height => 720;
	}

	public static class PlayerPrefs
	{
		internal static Dictionary<string, int> values;
		static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");

		static Dictionary<string, int> Values => values ??= File.Exists(FilePath)
			? File.ReadAllLines(FilePath).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1]))
			: new Dictionary<string, int>();

		public static int GetInt(string key, int defaultValue) => Values.TryGetValue(key, out int v) ? v : defaultValue;
		public static void SetInt(string key, int value) => Values[key] = value;

		public static void Save() => File.WriteAllLines(FilePath, Values.Select(p => p.Key + "=" + p.Value));
	}

	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine(message);
		public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
		public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
	}

	public sealed class AudioClip : Object { }

	public class AudioSource : Behaviour
	{
		public AudioClip clip { get; set; }
		public bool loop { get; set; }
		public float volume { get; set; } = 1;
		public bool ignoreListenerPause { get; set; }
		public bool isPlaying { get; private set; }
		/// <summary>
		/// isPlaying stays true until Stop, even for a clip that does not loop, whereas in Unity it
		/// turns false when the clip ends.
		/// </summary>
		public void Play() => isPlaying = true;
		public void Stop() => isPlaying = false;
		public void PlayOneShot(AudioClip clip) { }
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { }
	}

	public static class AudioListener
	{
		public static bool pause { get; set; }
		public static float volume { get; set; } = 1;
	}

	public class Animator : Behaviour
	{
		readonly Dictionary<string, float> parameters = new Dictionary<string, float>();
		public float speed { get; set; } = 1;
		public bool GetBool(string name) => parameters.TryGetValue(name, out float v) && v != 0;
		public void SetBool(string name, bool value) => parameters[name] = value ? 1 : 0;
		public void SetTrigger(string name) => parameters[name] = 1;
		public void SetFloat(string name, float value) => parameters[name] = value;
		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo();
	}

	public struct AnimatorStateInfo
	{
		/// <summary>
		/// Matches only an empty name, so a check for any real state is false; Unity compares
		/// against the name of the current state.
		/// </summary>
		public bool IsName(string name) => name == "";
	}

	public class Renderer : Component
	{
		public bool enabled { get; set; } = true;
		public string sortingLayerName { get; set; } = "Default";
		public int sortingOrder { get; set; }
		public Bounds bounds => new Bounds { center = transform.position, size = transform.lossyScale };
	}

	public class SpriteRenderer : Renderer
	{
		public Color color { get; set; } = Color.white;
	}

	public class LineRenderer : Renderer
	{
		internal Vector3[] points = new Vector3[2];
		public void SetPosition(int index, Vector3 position) => points[index] = position;
	}

	public class ParticleSystem : Component
	{
		public float duration = 1;
	}

	public class Camera : Behaviour
	{
		float? fixedAspect;
		public float orthographicSize = 5;
		public float aspect { get => fixedAspect ?? Screen.width / (float)Screen.height; set => fixedAspect = value; }

		public static Camera main => Engine.Live().Where(g => g.tag == "MainCamera")
			.Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c && c.enabled);

		Vector3 Half => new Vector3(orthographicSize * aspect, orthographicSize, 0);

		public Vector3 WorldToViewportPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			return new Vector3((p.x - c.x) / (2 * Half.x) + 0.5f, (p.y - c.y) / (2 * Half.y) + 0.5f, p.z - c.z);
		}

		public Vector3 ViewportToWorldPoint(Vector3 v)
		{
			Vector3 c = transform.position;
			return new Vector3(c.x + (v.x - 0.5f) * 2 * Half.x, c.y + (v.y - 0.5f) * 2 * Half.y, c.z + v.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 s) => ViewportToWorldPoint(new Vector3(s.x / Screen.width, s.y / Screen.height, s.z));
		public Ray ScreenPointToRay(Vector3 s) => new Ray(ScreenToWorldPoint(new Vector3(s.x, s.y, 0)), new Vector3(0, 0, 1));
	}

	public static class GeometryUtility
	{
		public static Plane[] CalculateFrustumPlanes(Camera camera)
		{
			Vector3 low = camera.ViewportToWorldPoint(Vector3.zero), high = camera.ViewportToWorldPoint(new Vector3(1, 1));
			return new[]
			{
				new Plane { normal = Vector3.right, distance = -low.x }, new Plane { normal = Vector3.left, distance = high.x },
				new Plane { normal = Vector3.up, distance = -low.y }, new Plane { normal = Vector3.down, distance = high.y },
			};
		}

		public static bool TestPlanesAABB(Plane[] planes, Bounds bounds) => planes.All(p =>
			p.normal.x * bounds.center.x + p.normal.y * bounds.center.y + p.distance
			+ Math.Abs(p.normal.x * bounds.size.x / 2) + Math.Abs(p.normal.y * bounds.size.y / 2) >= 0);
	}
}
