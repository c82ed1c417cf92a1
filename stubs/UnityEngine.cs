// Stand-in for the Unity engine's UnityEngine module (no engine runs here): objects and components,
// the player loop that calls the scripts' messages (Engine, driven by host/), PlayerPrefs, Time,
// Application, Screen of a stand-in device, and the few other types the scripts use.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public string name;
		internal bool destroyed;

		public static void Destroy(GameObject obj)
		{
			obj.SetActive(false);
			obj.transform.siblings.Remove(obj.transform);
			MarkDestroyed(obj);
		}

		static void MarkDestroyed(GameObject obj)
		{
			obj.destroyed = true;
			obj.components.ForEach(c => c.destroyed = true);
			foreach (Transform child in obj.transform)
				MarkDestroyed(child.gameObject);
		}

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject obj = target as GameObject ?? ((Component)target).gameObject;
			obj.kept = true;
		}

		// As in Unity, a destroyed object compares equal to null.
		public static bool operator ==(Object a, Object b)
		{
			bool aNull = (object)a == null || a.destroyed, bNull = (object)b == null || b.destroyed;
			return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object other) { return this == other as Object; }
		public override int GetHashCode() { return base.GetHashCode(); }
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;

		// Runs after the given scaled seconds, even when the object was deactivated meanwhile.
		public void Invoke(string methodName, float time)
		{
			Engine.invokes.Add((Engine.time + time, this, methodName));
		}
	}

	public class GameObject : Object
	{
		public readonly Transform transform;
		internal readonly List<Component> components = new List<Component>();
		internal bool kept;
		public bool activeSelf { get; private set; }

		public bool activeInHierarchy
		{
			get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public GameObject(string name)
		{
			this.name = name;
			activeSelf = true;
			transform = AddComponent<Transform>();
			Engine.roots.Add(transform);
		}

		public void SetActive(bool value)
		{
			bool was = activeInHierarchy;
			activeSelf = value;
			if (was != activeInHierarchy && Engine.live)
				Engine.Broadcast(this, value);
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T { gameObject = this, name = name };
			components.Add(component);
			return component;
		}

		public T GetComponent<T>() where T : Component { return components.OfType<T>().FirstOrDefault(); }
		public T[] GetComponents<T>() where T : Component { return components.OfType<T>().ToArray(); }
	}

	/// <summary>Enumerates its children, as Unity's Transform does.</summary>
	public class Transform : Component, IEnumerable
	{
		readonly List<Transform> children = new List<Transform>();
		Transform parentTransform;

		internal List<Transform> siblings { get { return parentTransform == null ? Engine.roots : parentTransform.children; } }

		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				siblings.Remove(this);
				parentTransform = value;
				siblings.Add(this);
			}
		}

		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }
		public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }
	}

	/// <summary>
	/// The player loop, as Unity runs it: a scene load asked for is done when the frame ends;
	/// each frame calls Start once, then Update and OnGUI on active objects, then the due Invokes.
	/// </summary>
	public static class Engine
	{
		public static readonly List<Transform> roots = new List<Transform>();
		internal static readonly List<(double due, MonoBehaviour target, string method)> invokes = new List<(double, MonoBehaviour, string)>();
		internal static double time;
		internal static bool live;
		internal static int loadedLevel, pendingLevel = -1;
		internal static (string name, Action build)[] scenes;

		public static IEnumerable<Transform> sceneRoots { get { return roots.Where(t => !t.gameObject.kept).ToList(); } }

		/// <summary>Starts the player with the scenes in build order: every object goes, scene 0 loads.</summary>
		public static void Start(params (string name, Action build)[] buildOrder)
		{
			scenes = buildOrder;
			roots.ToList().ForEach(t => Object.Destroy(t.gameObject));
			invokes.Clear();
			time = 0;
			Time.timeScale = 1;
			pendingLevel = -1;
			Load(0);
		}

		static void Load(int index)
		{
			foreach (Transform root in sceneRoots)
				Object.Destroy(root.gameObject);
			int kept = roots.Count;
			loadedLevel = index;
			live = false;
			scenes[index].build();
			live = true;
			Time.timeSinceLevelLoad = 0;
			foreach (Transform root in roots.Skip(kept).ToList())
				if (root.gameObject.activeSelf)
					Broadcast(root.gameObject, true);
		}

		public static void Frame(float seconds)
		{
			// A load asked for in the last frame is done before this one.
			if (pendingLevel >= 0)
			{
				int index = pendingLevel;
				pendingLevel = -1;
				Load(index);
			}
			Time.deltaTime = seconds * Time.timeScale;
			Time.timeSinceLevelLoad += Time.deltaTime;
			time += Time.deltaTime;
			foreach (MonoBehaviour b in Behaviours())
				if (Live(b) && !b.started)
				{
					b.started = true;
					Send(b, "Start");
				}
			foreach (string message in new[] { "Update", "OnGUI" })
				foreach (MonoBehaviour b in Behaviours())
					if (Live(b) && b.started)
						Send(b, message);
			foreach (var call in invokes.Where(c => c.due <= time).ToList())
			{
				invokes.Remove(call);
				if (!call.target.destroyed)
					Send(call.target, call.method);
			}
		}

		static bool Live(MonoBehaviour b) { return b.enabled && !b.destroyed && b.gameObject.activeInHierarchy; }

		static List<MonoBehaviour> Behaviours()
		{
			var found = new List<MonoBehaviour>();
			Action<IEnumerable> walk = null;
			walk = level =>
			{
				foreach (Transform t in level)
					if (t.gameObject.activeSelf)
					{
						found.AddRange(t.gameObject.GetComponents<MonoBehaviour>());
						walk(t);
					}
			};
			walk(roots.ToList());
			return found;
		}

		/// <summary>OnEnable (after Awake on a first activation) or OnDisable down the hierarchy.</summary>
		internal static void Broadcast(GameObject obj, bool on)
		{
			foreach (MonoBehaviour b in obj.GetComponents<MonoBehaviour>())
			{
				if (obj.activeInHierarchy != on || obj.destroyed)
					return;
				if (on && !b.awoken)
				{
					b.awoken = true;
					Send(b, "Awake");
				}
				if (b.enabled)
					Send(b, on ? "OnEnable" : "OnDisable");
			}
			foreach (Transform child in obj.transform)
				if (child.gameObject.activeSelf)
					Broadcast(child.gameObject, on);
		}

		// Messages are found by name, private or public; an exception is logged and the loop goes on.
		static void Send(MonoBehaviour target, string message)
		{
			MethodInfo method = target.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
			try
			{
				if (method != null)
					method.Invoke(target, null);
			}
			catch (TargetInvocationException e)
			{
				Debug.Log(e.InnerException.GetType().Name + ": " + e.InnerException.Message);
			}
		}
	}

	/// <summary>Kept in a file in the working folder, so a second start sees the first one's values.</summary>
	public static class PlayerPrefs
	{
		const string FileName = "PlayerPrefs.txt";
		static Dictionary<string, string> prefs;

		static Dictionary<string, string> Prefs
		{
			get
			{
				if (prefs == null)
					prefs = File.Exists(FileName) ? File.ReadAllLines(FileName).Select(l => l.Split('\t')).ToDictionary(p => p[0], p => p[1]) : new Dictionary<string, string>();
				return prefs;
			}
		}

		static void Save() { File.WriteAllLines(FileName, Prefs.Select(p => p.Key + "\t" + p.Value)); }

		public static int GetInt(string key)
		{
			int value;
			int.TryParse(GetString(key), out value);
			return value;
		}

		public static void SetInt(string key, int value) { SetString(key, value.ToString()); }

		public static string GetString(string key)
		{
			string value;
			return Prefs.TryGetValue(key, out value) ? value : "";
		}

		public static void SetString(string key, string value)
		{
			Prefs[key] = value;
			Save();
		}

		public static void DeleteAll()
		{
			Prefs.Clear();
			Save();
		}
	}

	public static class Time
	{
		public static float timeScale = 1, deltaTime, timeSinceLevelLoad;
	}

	public enum RuntimePlatform { Android }

	public static class Application
	{
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		public static int loadedLevel { get { return Engine.loadedLevel; } }
		public static void LoadLevel(int index) { Engine.pendingLevel = index; }
		public static void LoadLevel(string name) { LoadLevel(Array.FindIndex(Engine.scenes, s => s.name == name)); }
		public static void OpenURL(string url) { Console.WriteLine("OpenURL " + url); }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
	}

	public static class Mathf
	{
		public static float Lerp(float a, float b, float t) { return a + (b - a) * Math.Clamp(t, 0f, 1f); }
	}

	/// <summary>The stand-in device's screen.</summary>
	public static class Screen
	{
		public static int width = 1080, height = 1920;
		public static float dpi = 480;
	}

	public class AudioClip : Object { }

	/// <summary>No sound device here: a played clip is not heard.</summary>
	public class AudioSource : Behaviour
	{
		public void PlayOneShot(AudioClip clip) { }
	}

	public class HideInInspector : Attribute { }
	public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
	public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
	public class RequireComponent : Attribute { public RequireComponent(Type type) { } }
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		public static void LoadScene(int sceneBuildIndex) { Application.LoadLevel(sceneBuildIndex); }
	}
}
