// Stand-in for the Unity engine's camera, animator, audio, renderer, UI and navigation components; nothing is drawn or heard.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public static Camera main => Host.objects.Where(o => o.activeInHierarchy && o.CompareTag("MainCamera"))
			.Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);

		/// <summary>
		/// Assumes a fixed 60-degree vertical view, unlike Unity, which uses the camera's own field
		/// of view.
		/// </summary>
		public Ray ScreenPointToRay(Vector3 position)
		{
			float tan = MathF.Tan(30 * Mathf.Deg2Rad);
			var local = new Vector3((position.x / Screen.width * 2 - 1) * tan * Screen.width / Screen.height, (position.y / Screen.height * 2 - 1) * tan, 1);
			return new Ray(transform.position, transform.rotation * local);
		}
	}

	public class Animator : Behaviour
	{
		public Dictionary<string, string> states = new Dictionary<string, string>();
		readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();

		public List<string> triggers { get; } = new List<string>();

		public void SetBool(string name, bool value) => bools[name] = value;
		public bool GetBool(string name) => bools.TryGetValue(name, out bool value) && value;
		public void SetTrigger(string name) => triggers.Add(name);

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) =>
			new AnimatorStateInfo { state = states.FirstOrDefault(s => GetBool(s.Key)).Value };
	}

	public struct AnimatorStateInfo
	{
		internal string state;

		public bool IsName(string name) => state == name;
	}

	public class AudioClip : Object { }

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public float volume = 1f;

		public bool isPlaying { get; private set; }

		public void Play() => isPlaying = true;
		public void Stop() => isPlaying = false;
		public void Pause() => isPlaying = false;
	}

	public class Renderer : Behaviour { }
}

namespace UnityEngine.UI
{
	public class Slider : Behaviour
	{
		public float value;
	}

	public class Image : Behaviour
	{
		public Color color = Color.white;
	}

	public class Text : Behaviour
	{
		public string text = "";
		public Color color = Color.white;
	}
}

namespace UnityEngine.EventSystems
{
	public class EventSystem : MonoBehaviour { }
}

namespace UnityEngine.AI
{
	public class NavMeshAgent : MonoBehaviour
	{
		public float speed = 3.5f;
		Vector3 destination;
		bool hasPath, stopped;

		public void SetDestination(Vector3 target)
		{
			destination = target;
			hasPath = true;
		}

		public void Stop() => stopped = true;
		public void Resume() => stopped = false;

		/// <summary>
		/// Walks straight at the destination, ignoring obstacles and the navigation mesh, unlike
		/// Unity, which follows a computed path.
		/// </summary>
		void Update()
		{
			if (hasPath && !stopped)
			{
				Vector3 way = destination - transform.position;
				float step = speed * Time.deltaTime;
				transform.position = way.magnitude <= step ? destination : transform.position + way.normalized * step;
			}
		}
	}
}
