// Stand-in for the Unity engine's components (UnityEngine, UnityEngine.AI, UnityEngine.UI,
// UnityEngine.Video, UnityEngine.Events, UnityEngine.Analytics): plain data with the members that the
// scripts use. Sounds are recorded, not played; the animator has no controller, so no transitions;
// the agent keeps its destination but does not walk; a camera only projects points to the screen.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class AudioClip : Object { }

	public class AudioSource : Behaviour
	{
		public float volume = 1f;
		public AudioClip clip;

		/// <summary>Every clip played, in order.</summary>
		public List<AudioClip> played { get; } = new List<AudioClip>();

		public void PlayOneShot(AudioClip clip) { played.Add(clip); }

		public void Play() { played.Add(clip); }
	}

	public struct AnimatorStateInfo
	{
		internal string name;

		public bool IsName(string name) => this.name == name;
	}

	public class Animator : Behaviour
	{
		Dictionary<string, bool> bools = new Dictionary<string, bool>();
		string state;

		public void SetBool(string name, bool value) { bools[name] = value; }

		public bool GetBool(string name) => bools.TryGetValue(name, out bool b) && b;

		public void Play(string stateName) { state = stateName; }

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo { name = state };

		/// <summary>There are no transitions, so there is never a next state.</summary>
		public AnimatorStateInfo GetNextAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo();
	}

	public class MeshRenderer : Component
	{
		public bool enabled = true;
	}

	public class Collider : Component
	{
		public bool enabled = true;
	}

	public class BoxCollider : Collider { }

	public struct ContactPoint
	{
		public Vector3 point;
	}

	public class Collision
	{
		public ContactPoint[] contacts;
	}

	public class Camera : Behaviour
	{
		/// <summary>A perspective projection with a 60 degree field of view onto Screen's pixels; z is the depth in front of the camera.</summary>
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 p = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float f = Screen.height / 2f / MathF.Tan(30f * Mathf.Deg2Rad);
			return new Vector3(Screen.width / 2f + p.x * f / p.z, Screen.height / 2f + p.y * f / p.z, p.z);
		}
	}

	/// <summary>Holds an image's bytes as they came; there is no decoder, so they are encoded back unchanged.</summary>
	public class Texture2D : Object
	{
		internal byte[] data;

		public byte[] EncodeToJPG() => data;
	}

	/// <summary>Reads a file:// address at once, an http(s) one in the background; error is set on failure.</summary>
	public class WWW
	{
		static readonly HttpClient client = new HttpClient();
		Task task;
		public byte[] bytes;
		public string error;

		public WWW(string url)
		{
			if (url.StartsWith("file://"))
			{
				try { bytes = File.ReadAllBytes(url.Substring(7)); }
				catch (Exception e) { error = e.Message; }
			}
			else
			{
				task = Task.Run(async () =>
				{
					try { bytes = await client.GetByteArrayAsync(url); }
					catch (Exception e) { error = e.Message; }
				});
			}
		}

		public bool isDone => task == null || task.IsCompleted;

		public Texture2D texture => new Texture2D { data = bytes };
	}
}

namespace UnityEngine.AI
{
	public class NavMeshAgent : Behaviour
	{
		public float speed = 3.5f;
		public Vector3 destination;
		public bool isStopped;

		public bool SetDestination(Vector3 target)
		{
			destination = target;
			return true;
		}

		public void Stop() { isStopped = true; }

		public void Resume() { isStopped = false; }
	}
}

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	public class UnityEvent
	{
		event UnityAction listeners;

		public void AddListener(UnityAction call) { listeners += call; }

		public void Invoke() { listeners?.Invoke(); }
	}
}

namespace UnityEngine.UI
{
	public class Button : MonoBehaviour
	{
		public Events.UnityEvent onClick { get; } = new Events.UnityEvent();
	}

	public class RawImage : MonoBehaviour
	{
		public Texture2D texture;
	}

	public class Text : MonoBehaviour
	{
		public string text;
	}
}

namespace UnityEngine.Video
{
	public class VideoPlayer : Behaviour
	{
		public string url;
	}
}

namespace UnityEngine.Analytics
{
	public static class AnalyticsEvent
	{
		public static void Custom(string customEventName) { Debug.Log("Analytics " + customEventName); }
	}
}
