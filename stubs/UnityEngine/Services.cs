// Stand-in for the Unity engine: input, time, screen, levels, prefs, web requests, GUI, physics and
// the components the scripts use. Nothing is drawn or played; the start's show prints what would be.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;

namespace UnityEngine
{
	public enum KeyCode { Escape }
	public enum TouchPhase { Moved }

	public struct Touch
	{
		public TouchPhase phase;
		public Vector2 deltaPosition;
	}

	// Set by the start for one frame; the frame loop clears it.
	public static class Input
	{
		public static Vector3 mousePosition;
		public static bool mouseDown;
		public static KeyCode? key;
		public static Touch[] touches = new Touch[0];
		public static string inputString = "";
		public static int touchCount { get { return touches.Length; } }
		public static bool GetMouseButtonDown(int button) { return button == 0 && mouseDown; }
		public static bool GetKeyDown(KeyCode k) { return key == k; }
		/// <summary>
		/// True only on the frame a key command sets, just like GetKeyDown; in Unity it stays true
		/// while the key is held.
		/// </summary>
		public static bool GetKey(KeyCode k) { return key == k; }
	}

	public static class Time
	{
		/// <summary>
		/// Fixed in this stub, so each frame advances time by 1/30 s, whereas Unity's deltaTime is
		/// the measured length of the last frame.
		/// </summary>
		public const float deltaTime = 1 / 30f;
		public static float time { get; internal set; }
		public static float timeSinceLevelLoad { get; internal set; }
	}

	public static class Screen
	{
		/// <summary>
		/// A fixed 480 by 800 here, while Unity reports the real screen or window size.
		/// </summary>
		public static int width { get { return 480; } }
		public static int height { get { return 800; } }
	}

	public static class Application
	{
		public static string loadedLevelName { get; internal set; }
		public static void LoadLevel(string name) { Engine.nextLevel = name; }
		public static void Quit() { Engine.quit = true; }
		/// <summary>
		/// Only logs the URL, whereas Unity opens it with the system's browser or handler.
		/// </summary>
		public static void OpenURL(string url) { Debug.Log("OpenURL " + url); }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
	}

	public static class Resources
	{
		public static Object Load(string path)
		{
			Engine.resources.TryGetValue(path, out Object o);
			return o;
		}
	}

	// Kept in the file that PLAYERPREFS names, a "key<TAB>value" line each.
	public static class PlayerPrefs
	{
		static string file = Environment.GetEnvironmentVariable("PLAYERPREFS") ?? "playerprefs.txt";
		static Dictionary<string, string> prefs;

		static Dictionary<string, string> Prefs
		{
			get
			{
				if (prefs == null)
					prefs = File.Exists(file) ? File.ReadAllLines(file).Select(l => l.Split('\t', 2)).ToDictionary(kv => kv[0], kv => kv[1]) : new Dictionary<string, string>();
				return prefs;
			}
		}

		static void Save() { File.WriteAllLines(file, Prefs.Select(kv => kv.Key + "\t" + kv.Value)); }
		public static bool HasKey(string key) { return Prefs.ContainsKey(key); }
		public static string GetString(string key) { return Prefs.TryGetValue(key, out string v) ? v : ""; }
		public static void SetString(string key, string value) { Prefs[key] = value; Save(); }
		public static void DeleteAll() { Prefs.Clear(); Save(); }
	}

	// A real GET (HttpClient follows http_proxy), done before the constructor returns.
	public class WWW
	{
		static HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
		public string text = "";

		public WWW(string url)
		{
			// A failure leaves text empty and is only logged; Unity's WWW also reports it in an
			// error field, which this stub lacks.
			try { text = client.GetStringAsync(url).Result; }
			catch (Exception e) { Debug.Log("WWW " + url + ": " + e.GetBaseException().Message); }
		}

		public static string EscapeURL(string s) { return Uri.EscapeDataString(s); }
	}

	public class GUIStyle { public int fontSize; }
	public class GUISkin { public GUIStyle label = new GUIStyle(); }
	public static class GUI { public static GUISkin skin = new GUISkin(); }
	public class GUILayoutOption { }

	// Records what an OnGUI pass draws into Engine.gui, a line per horizontal group.
	public static class GUILayout
	{
		static string line;

		static void Put(string text)
		{
			if (text.Length == 0)
				return;
			if (line == null)
				Engine.gui.Add(text);
			else
				line += (line.Length > 0 ? " " : "") + text;
		}

		public static GUILayoutOption Width(float width) { return null; }
		public static GUILayoutOption Height(float height) { return null; }
		public static void BeginHorizontal(params GUILayoutOption[] options) { line = ""; }
		public static void EndHorizontal() { string l = line; line = null; Put(l); }
		public static void FlexibleSpace() { }
		public static void Label(string text, GUIStyle style, params GUILayoutOption[] options) { Put(text); }
		public static void Box(string text, params GUILayoutOption[] options) { Put(text); }
		public static void EndScrollView() { }

		public static Vector2 BeginScrollView(Vector2 scrollPosition, params GUILayoutOption[] options)
		{
			Put("scroll " + scrollPosition.y);
			return scrollPosition;
		}

		// The frame's typed text goes into the field; '\b' erases a character.
		public static string TextField(string text, int maxLength, GUIStyle style, params GUILayoutOption[] options)
		{
			foreach (char c in Input.inputString)
				text = c != '\b' ? text + c : text.Length > 0 ? text.Substring(0, text.Length - 1) : text;
			if (text.Length > maxLength)
				text = text.Substring(0, maxLength);
			Put("[" + text + "]");
			return text;
		}
	}

	public struct Ray { public Vector3 origin, direction; }
	public struct RaycastHit { public Transform transform; }
	public class SphereCollider : Component { public float radius = 0.5f; }

	// Orthographic, looking along +z.
	public class Camera : Behaviour
	{
		public float orthographicSize = 5;
		/// <summary>
		/// The first Camera found, with no tag check; Unity's Camera.main is the first enabled
		/// camera tagged MainCamera.
		/// </summary>
		public static Camera main { get { return (Camera)Object.FindObjectOfType(typeof(Camera)); } }

		public Ray ScreenPointToRay(Vector3 p)
		{
			float unit = 2 * orthographicSize / Screen.height;
			return new Ray { origin = transform.position + new Vector3((p.x - Screen.width / 2f) * unit, (p.y - Screen.height / 2f) * unit, 0), direction = new Vector3(0, 0, 1) };
		}
	}

	public static class Physics
	{
		// The nearest sphere that the ray enters within distance.
		public static bool Raycast(Ray ray, out RaycastHit hit, float distance)
		{
			hit = new RaycastHit();
			float best = distance;
			// Only SphereColliders are tested, with no layer mask, while Unity hits every collider
			// type.
			foreach (SphereCollider c in Object.FindObjectsOfType(typeof(SphereCollider)))
			{
				Vector3 d = c.transform.position - ray.origin;
				float along = d.x * ray.direction.x + d.y * ray.direction.y + d.z * ray.direction.z;
				float across = d.magnitude * d.magnitude - along * along;
				float enter = along - (float)Math.Sqrt(c.radius * c.radius - across);
				if (across <= c.radius * c.radius && enter >= 0 && enter <= best)
				{
					best = enter;
					hit.transform = c.transform;
				}
			}
			return hit.transform != null;
		}
	}

	public class ParticleSystem : Component
	{
		public struct Particle
		{
			public Vector3 position;
			public Color color;
			public float size;
		}

		public Particle[] particles = new Particle[0];
		public void Stop() { }
		public void SetParticles(Particle[] points, int size) { particles = points.Take(size).ToArray(); }
	}

	public class TextMesh : Component
	{
		public string text;
		public Color color;
		public int fontSize;
	}

	// No animation or trail is drawn here.
	public class Animator : Behaviour
	{
		public void SetLayerWeight(int layerIndex, float weight) { }
		public void SetInteger(string name, int value) { }
	}

	public class TrailRenderer : Behaviour { }
	public class Texture2D : Object { }
	public class AudioClip : Object { }

	public class AudioSource : Behaviour
	{
		public void PlayOneShot(AudioClip clip) { Debug.Log("PlayOneShot " + clip.name); }
	}
}
