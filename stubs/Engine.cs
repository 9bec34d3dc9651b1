// Stand-in for the Unity engine's core: objects, components, transforms, scripts, coroutines and the frame loop the host drives.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		string objectName;
		internal bool destroyed;

		public virtual string name { get => objectName; set => objectName = value; }

		internal virtual bool Alive => !destroyed;

		static bool IsNull(Object o) => o is null || !o.Alive;

		public static bool operator ==(Object a, Object b) => IsNull(a) ? IsNull(b) : ReferenceEquals(a, b);
		public static bool operator !=(Object a, Object b) => !(a == b);
		public static implicit operator bool(Object o) => !IsNull(o);
		public override bool Equals(object other) => other is Object o ? this == o : other is null && IsNull(this);
		public override int GetHashCode() => base.GetHashCode();
		/// <summary>
		/// Gives the bare name, unlike Unity, which adds the type, as in "Robot
		/// (UnityEngine.GameObject)".
		/// </summary>
		public override string ToString() => name;

		/// <summary>
		/// Only a GameObject original works here: the cast throws for a component, which Unity
		/// clones and returns. Only public fields are copied, so private fields Unity would
		/// serialize keep their defaults, and no Awake runs during the call, unlike Unity.
		/// </summary>
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
		{
			var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			GameObject copy = CloneTree((GameObject)(Object)original, null, map);
			foreach (var pair in map)
			{
				for (Type type = pair.Key.GetType(); type != typeof(Object); type = type.BaseType)
				{
					foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
					{
						field.SetValue(pair.Value, Remap(field.GetValue(pair.Key), map));
					}
				}
			}
			copy.name = original.name + "(Clone)";
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			return (T)(Object)copy;
		}

		static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			var copy = new GameObject(source.name);
			copy.SetActive(source.activeSelf);
			copy.transform.SetParent(parent, false);
			map[source] = copy;
			map[source.transform] = copy.transform;
			foreach (Component component in source.components.Skip(1))
			{
				var clone = (Component)Activator.CreateInstance(component.GetType(), true);
				copy.Attach(clone);
				map[component] = clone;
			}
			foreach (Transform child in source.transform)
			{
				CloneTree(child.gameObject, copy.transform, map);
			}
			return copy;
		}

		static object Remap(object value, Dictionary<Object, Object> map)
		{
			if (value is Object o)
			{
				return map.TryGetValue(o, out Object mapped) ? mapped : o;
			}
			if (value is Array array)
			{
				var copy = (Array)array.Clone();
				for (int i = 0; i < copy.Length; i++)
				{
					copy.SetValue(Remap(copy.GetValue(i), map), i);
				}
				return copy;
			}
			return value;
		}

		/// <summary>
		/// A component passed here throws at the cast, unlike Unity, which then removes just that
		/// component.
		/// </summary>
		public static void Destroy(Object obj, float t = 0f)
		{
			Host.destroys.Add(((GameObject)obj, t));
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		bool active = true;

		public string tag = "Untagged";
		public int layer;

		public GameObject(string name = "New Game Object")
		{
			this.name = name;
			Attach(new Transform());
			Host.objects.Add(this);
		}

		public Transform transform => (Transform)components[0];
		public bool activeSelf => active;
		public bool activeInHierarchy => active && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);

		/// <summary>
		/// Only sets the flag: Host calls Awake and OnEnable at the start of the next frame and
		/// never calls OnDisable, unlike Unity, which calls them inside SetActive.
		/// </summary>
		public void SetActive(bool value) => active = value;

		internal void Attach(Component component)
		{
			component.owner = this;
			components.Add(component);
		}

		/// <summary>
		/// Awake and OnEnable wait for the next Host frame, unlike Unity, which runs them inside
		/// AddComponent on an active object.
		/// </summary>
		public T AddComponent<T>() where T : Component, new()
		{
			var component = new T();
			Attach(component);
			return component;
		}

		public bool CompareTag(string value) => tag == value;
		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
		public T GetComponentInChildren<T>() => transform.GetComponentsInChildren<T>().FirstOrDefault();

		public static GameObject Find(string name) => Host.objects.FirstOrDefault(o => o.activeInHierarchy && o.name == name);
		public static GameObject FindGameObjectWithTag(string tag) => Host.objects.FirstOrDefault(o => o.activeInHierarchy && o.tag == tag);
	}

	public class Component : Object
	{
		internal GameObject owner;

		public GameObject gameObject => owner;
		public Transform transform => owner.transform;
		public override string name { get => owner.name; set => owner.name = value; }
		public string tag { get => owner.tag; set => owner.tag = value; }

		internal override bool Alive => owner.Alive;

		public bool CompareTag(string value) => owner.tag == value;
		public T GetComponent<T>() => owner.GetComponent<T>();
		public Component GetComponent(Type type) => owner.components.FirstOrDefault(type.IsInstanceOfType);

		public T[] GetComponentsInChildren<T>()
		{
			var found = owner.components.OfType<T>().ToList();
			foreach (Transform child in transform)
			{
				found.AddRange(child.GetComponentsInChildren<T>());
			}
			return found.ToArray();
		}

		/// <summary>
		/// options is ignored, so a message nobody receives passes silently, unlike Unity, which
		/// reports an error for RequireReceiver.
		/// </summary>
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			foreach (MonoBehaviour script in owner.components.OfType<MonoBehaviour>().ToList())
			{
				script.Call(methodName, value);
			}
		}
	}

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public class Transform : Component, IEnumerable
	{
		Transform parentTransform;
		readonly List<Transform> children = new List<Transform>();

		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		public Transform parent { get => parentTransform; set => SetParent(value, true); }

		internal void SetParent(Transform value, bool keepWorld)
		{
			Vector3 p = position;
			Quaternion r = rotation;
			parentTransform?.children.Remove(this);
			parentTransform = value;
			value?.children.Add(this);
			if (keepWorld)
			{
				position = p;
				rotation = r;
			}
		}

		public Vector3 position
		{
			// Parent scale is ignored here, unlike Unity, which scales the local position by the
			// parent's scale.
			get => parentTransform is null ? localPosition : parentTransform.position + parentTransform.rotation * localPosition;
			set => localPosition = parentTransform is null ? value : Quaternion.Inverse(parentTransform.rotation) * (value - parentTransform.position);
		}

		public Quaternion rotation
		{
			get => parentTransform is null ? localRotation : parentTransform.rotation * localRotation;
			set => localRotation = parentTransform is null ? value : Quaternion.Inverse(parentTransform.rotation) * value;
		}

		public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
		public Vector3 localEulerAngles { get => localRotation.eulerAngles; set => localRotation = Quaternion.Euler(value); }
		public Transform root => parentTransform is null ? this : parentTransform.root;

		public Transform GetChild(int index) => children[index];
		public Transform FindChild(string name) => children.FirstOrDefault(c => c.name == name);
		public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();

		public void LookAt(Transform target) => rotation = Quaternion.LookRotation(target.position - position);
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		internal bool awoken, started, wasEnabled;

		internal void Call(string message, object argument = null)
		{
			var key = (GetType(), message);
			if (!methods.TryGetValue(key, out MethodInfo method))
			{
				methods[key] = method = GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
					.FirstOrDefault(m => m.Name == message && m.GetParameters().Length <= 1);
			}
			if (method != null && Alive)
			{
				method.Invoke(this, method.GetParameters().Length == 0 ? null : new[] { argument });
			}
		}

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			var coroutine = new Coroutine { owner = this, routine = routine, frame = Host.frame };
			if (coroutine.Step())
			{
				Host.coroutines.Add(coroutine);
			}
			return coroutine;
		}

		public static void print(object message) => Debug.Log(message);
	}

	public sealed class Coroutine
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal float wait;
		internal int frame;

		internal bool Step()
		{
			if (!routine.MoveNext())
			{
				return false;
			}
			wait = (routine.Current as WaitForSeconds)?.seconds ?? 0f;
			return true;
		}
	}

	public sealed class WaitForSeconds
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds) => this.seconds = seconds;
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspectorAttribute : Attribute { }

	public static class Time
	{
		public static float deltaTime;
		public static float timeScale = 1f;
	}

	public static class Screen
	{
		public static int width => 1280;
		public static int height => 720;
	}

	public static class QualitySettings
	{
		static int level;

		public static void SetQualityLevel(int index) => level = index;
		public static int GetQualityLevel() => level;
	}

	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine(message);
		public static void DrawRay(Vector3 start, Vector3 dir) { }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
	}

	public static class PlayerPrefs
	{
		const string FileName = "PlayerPrefs.txt";
		static Dictionary<string, string> values;

		/// <summary>
		/// Values stay in memory until Save writes PlayerPrefs.txt in the working directory; unlike
		/// Unity, nothing is saved when the program ends.
		/// </summary>
		static Dictionary<string, string> Values => values ??= System.IO.File.Exists(FileName)
			? System.IO.File.ReadAllLines(FileName).Select(l => l.Split('=')).ToDictionary(p => p[0], p => p[1])
			: new Dictionary<string, string>();

		internal static void Clear() => values = new Dictionary<string, string>();

		public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out string v) ? int.Parse(v) : defaultValue;
		public static void SetInt(string key, int value) => Values[key] = value.ToString();
		public static float GetFloat(string key, float defaultValue = 0f) =>
			Values.TryGetValue(key, out string v) ? float.Parse(v, System.Globalization.CultureInfo.InvariantCulture) : defaultValue;
		public static void SetFloat(string key, float value) => Values[key] = value.ToString(System.Globalization.CultureInfo.InvariantCulture);
		public static void Save() => System.IO.File.WriteAllLines(FileName, Values.Select(p => p.Key + "=" + p.Value));
	}

	public static class Host
	{
		const float Frame = 1f / 30f;
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<(GameObject obj, float t)> destroys = new List<(GameObject, float)>();
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		internal static string pendingScene;
		internal static float pendingTime;
		internal static int frame;

		public static float loadTime;

		public static void Register(string scene, Action build) => scenes[scene] = build;

		internal static bool HasScene(string scene) => scenes.ContainsKey(scene);

		public static void Clear()
		{
			ClearScene();
			pendingScene = null;
			loadTime = 0f;
			Time.timeScale = 1f;
			PlayerPrefs.Clear();
		}

		static void ClearScene()
		{
			objects.ForEach(o => o.destroyed = true);
			objects.Clear();
			coroutines.Clear();
			destroys.Clear();
			Physics.touching.Clear();
		}

		public static void Run(float seconds)
		{
			for (int n = (int)MathF.Round(seconds / Frame); n > 0; n--)
			{
				RunFrame();
			}
		}

		static List<MonoBehaviour> Scripts() => objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();

		static bool Runs(MonoBehaviour s) => s.Alive && s.enabled && s.gameObject.activeInHierarchy;

		static void RunFrame()
		{
			frame++;
			// Each frame lasts exactly 1/30 s times timeScale, unlike Unity, where deltaTime is
			// the measured frame time.
			Time.deltaTime = Frame * Time.timeScale;
			foreach (MonoBehaviour s in objects.SelectMany(o => o.components.OfType<MonoBehaviour>()).Where(s => !Runs(s)))
			{
				s.wasEnabled = false;
			}
			foreach (MonoBehaviour s in Scripts())
			{
				if (!s.awoken && s.gameObject.activeInHierarchy)
				{
					s.awoken = true;
					s.Call("Awake");
				}
				if (!s.wasEnabled && Runs(s))
				{
					s.wasEnabled = true;
					s.Call("OnEnable");
				}
			}
			foreach (MonoBehaviour s in Scripts().Where(s => !s.started))
			{
				if (Runs(s))
				{
					s.started = true;
					s.Call("Start");
				}
			}
			Physics.Step(Time.deltaTime);
			Scripts().Where(s => s.started && Runs(s)).ToList().ForEach(s => s.Call("Update"));
			foreach (Coroutine c in coroutines.ToList())
			{
				if (!c.owner.Alive || !c.owner.gameObject.activeInHierarchy)
				{
					coroutines.Remove(c);
				}
				else if (c.frame != frame && (c.wait -= Time.deltaTime) <= 1e-4f)
				{
					c.frame = frame;
					if (!c.Step())
					{
						coroutines.Remove(c);
					}
				}
			}
			Scripts().Where(s => s.started && Runs(s)).ToList().ForEach(s => s.Call("LateUpdate"));
			for (int i = destroys.Count - 1; i >= 0; i--)
			{
				var (obj, t) = destroys[i];
				destroys[i] = (obj, t -= Time.deltaTime);
				if (t <= 1e-4f)
				{
					destroys.RemoveAt(i);
					DestroyNow(obj);
				}
			}
			if (pendingScene != null && (pendingTime -= Time.deltaTime) <= 1e-4f)
			{
				string scene = pendingScene;
				pendingScene = null;
				ClearScene();
				scenes[scene]();
			}
		}

		static void DestroyNow(GameObject obj)
		{
			foreach (Transform child in obj.transform)
			{
				DestroyNow(child.gameObject);
			}
			obj.destroyed = true;
			obj.transform.SetParent(null, false);
			objects.Remove(obj);
		}
	}
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		public static void LoadScene(string sceneName) => Load(sceneName, 0f);

		/// <summary>
		/// Returns nothing and waits Host.loadTime seconds of scaled time, unlike Unity, which
		/// returns an AsyncOperation and loads in the background.
		/// </summary>
		public static void LoadSceneAsync(string sceneName) => Load(sceneName, Host.loadTime);

		static void Load(string sceneName, float time)
		{
			if (!Host.HasScene(sceneName))
			{
				Debug.Log("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings");
				return;
			}
			Host.pendingScene = sceneName;
			Host.pendingTime = time;
		}
	}
}
