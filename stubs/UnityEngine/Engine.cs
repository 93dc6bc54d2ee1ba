// Stand-in for the Unity engine: the level, its objects and components, and the frame loop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		public static Dictionary<string, Action> levels = new Dictionary<string, Action>();
		public static Dictionary<string, Object> resources = new Dictionary<string, Object>();
		public static List<GameObject> objects = new List<GameObject>();
		public static List<string> gui = new List<string>();
		public static bool quit;
		internal static string nextLevel;
		internal static List<MonoBehaviour> starting = new List<MonoBehaviour>();
		internal static List<Coroutine> coroutines = new List<Coroutine>();
		internal static List<KeyValuePair<GameObject, float>> destroys = new List<KeyValuePair<GameObject, float>>();
		static int frame, levelFrame;
		static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

		// Private methods of base classes count too, as Unity finds them.
		internal static MethodInfo Method(Type t, string name)
		{
			if (methods.TryGetValue((t, name), out MethodInfo m))
				return m;
			for (Type b = t; m == null && b != typeof(MonoBehaviour); b = b.BaseType)
				m = b.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
			return methods[(t, name)] = m;
		}

		internal static object Call(MonoBehaviour c, string name)
		{
			MethodInfo m = Method(c.GetType(), name);
			try { return m?.Invoke(c, BindingFlags.DoNotWrapExceptions, null, null, null); }
			catch (Exception e) { Debug.Log(e.GetType().Name + " in " + c.GetType().Name + "." + name + ": " + e.Message); }
			return null;
		}

		internal static void Run(MonoBehaviour owner, IEnumerator routine)
		{
			var co = new Coroutine { owner = owner, routine = routine, frame = frame };
			if (co.Step())
				coroutines.Add(co);
		}

		static IEnumerable<MonoBehaviour> Behaviours()
		{
			foreach (GameObject go in objects.ToArray())
				foreach (Component c in go.components.ToArray())
					if (c is MonoBehaviour m && m.started && m.enabled)
						yield return m;
		}

		/// <summary>
		/// Only Start, Update and OnGUI are called in this stub, with OnGUI once a frame. Unity
		/// also calls Awake, OnEnable, LateUpdate and others, and calls OnGUI once per GUI event.
		/// </summary>
		public static void Frame()
		{
			while (starting.Count > 0)
			{
				MonoBehaviour[] batch = starting.ToArray();
				starting.Clear();
				foreach (MonoBehaviour m in batch)
				{
					if (!objects.Contains(m.gameObject))
						continue;
					// Start runs here even on a disabled script, whereas Unity waits until the
					// script is enabled.
					m.started = true;
					if (Call(m, "Start") is IEnumerator routine)
						Run(m, routine);
				}
			}
			foreach (MonoBehaviour m in Behaviours())
				Call(m, "Update");
			foreach (Coroutine co in coroutines.ToArray())
				if (co.frame < frame && co.Ready() && !co.Step())
					coroutines.Remove(co);
			gui.Clear();
			foreach (MonoBehaviour m in Behaviours())
				Call(m, "OnGUI");
			foreach (var d in destroys.ToArray())
				if (d.Value <= Time.time)
				{
					objects.Remove(d.Key);
					destroys.Remove(d);
				}
			frame++;
			Time.time = frame * Time.deltaTime;
			Input.mouseDown = false;
			Input.key = null;
			Input.touches = new Touch[0];
			Input.inputString = "";
			if (nextLevel != null)
			{
				string name = nextLevel;
				nextLevel = null;
				objects.Clear();
				starting.Clear();
				coroutines.Clear();
				destroys.Clear();
				levelFrame = frame;
				Application.loadedLevelName = name;
				levels[name]();
			}
			Time.timeSinceLevelLoad = (frame - levelFrame) * Time.deltaTime;
		}
	}

	internal class Coroutine
	{
		public MonoBehaviour owner;
		public IEnumerator routine;
		public int frame;

		public bool Ready()
		{
			return !(routine.Current is WaitForSeconds w) || w.until <= Time.time;
		}

		// A routine that throws ends there.
		public bool Step()
		{
			try { return routine.MoveNext(); }
			catch (Exception e) { Debug.Log(e.GetType().Name + " in " + owner.GetType().Name + " coroutine: " + e.Message); }
			return false;
		}
	}

	public class WaitForSeconds
	{
		internal float until;
		public WaitForSeconds(float seconds) { until = Time.time + seconds; }
	}

	public class Object
	{
		public string name;

		// A copy of a GameObject with copies of its components, in the level; of a component, its copy.
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
		{
			// This stub ignores the rotation and copies components field by field, so a field
			// pointing at the source's own components keeps pointing there. Unity applies the
			// rotation and remaps such references to the copy.
			GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
			var copy = new GameObject(source.name) { tag = source.tag, layer = source.layer };
			copy.components.Clear();
			foreach (Component c in source.components)
			{
				var k = (Component)c.MemberwiseClone();
				k.gameObject = copy;
				copy.Add(k);
			}
			copy.transform = copy.GetComponent<Transform>();
			copy.transform.position = position;
			return original is GameObject ? (T)(Object)copy : (T)(Object)copy.GetComponent(original.GetType());
		}

		public static void Destroy(GameObject go, float t)
		{
			// When its time comes, the object is only dropped from Engine.objects; Unity also
			// calls OnDestroy on its scripts, which this stub never does.
			Engine.destroys.Add(new KeyValuePair<GameObject, float>(go, Time.time + t));
		}

		public static Object FindObjectOfType(Type t)
		{
			Object[] all = FindObjectsOfType(t);
			return all.Length > 0 ? all[0] : null;
		}

		public static Object[] FindObjectsOfType(Type t)
		{
			var found = new List<Component>();
			foreach (GameObject go in Engine.objects)
				found.AddRange(go.components.FindAll(t.IsInstanceOfType));
			Array result = Array.CreateInstance(t, found.Count);
			Array.Copy(found.ToArray(), result, found.Count);
			return (Object[])result;
		}
	}

	public class GameObject : Object
	{
		public string tag;
		public int layer;
		public Transform transform;
		internal List<Component> components = new List<Component>();

		public GameObject(string name)
		{
			this.name = name;
			transform = AddComponent<Transform>();
			Engine.objects.Add(this);
		}

		internal void Add(Component c)
		{
			components.Add(c);
			if (c is MonoBehaviour m)
			{
				m.started = false;
				Engine.starting.Add(m);
			}
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T c = new T { gameObject = this };
			Add(c);
			return c;
		}

		public Component GetComponent(Type t)
		{
			return components.Find(t.IsInstanceOfType);
		}

		public T GetComponent<T>() where T : Component
		{
			return (T)GetComponent(typeof(T));
		}

		public static GameObject Find(string name)
		{
			return Engine.objects.Find(go => go.name == name);
		}

		public static GameObject FindGameObjectWithTag(string tag)
		{
			return Engine.objects.Find(go => go.tag == tag);
		}

		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			return Engine.objects.FindAll(go => go.tag == tag).ToArray();
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;
		public Transform transform { get { return gameObject.transform; } }
		public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }
		public Component GetComponent(Type t) { return gameObject.GetComponent(t); }
		public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started;

		public void StartCoroutine(string methodName)
		{
			Engine.Run(this, (IEnumerator)Engine.Method(GetType(), methodName).Invoke(this, null));
		}
	}

	public enum Space { World }

	public class Transform : Component
	{
		public Vector3 position;
		public Vector3 localScale = new Vector3(1, 1, 1);
		public Quaternion localRotation = Quaternion.identity;

		public void Translate(Vector3 translation, Space relativeTo) { position += translation; }

		// Nothing reads a facing back, so turning is not kept.
		public void LookAt(Vector3 worldPosition, Vector3 worldUp) { }
		public void Rotate(float x, float y, float z) { }
		public void Rotate(Vector3 eulers) { }
	}
}
