// Stand-in for Unity's built-in components: Camera, Canvas, renderers, Animator, AudioSource, UI and the event system.
using System;

namespace UnityEngine
{
	// An orthographic view of Screen.width x Screen.height.
	public class Camera : Behaviour
	{
		public float orthographicSize = 5f;

		public static Camera main
		{
			get
			{
				foreach (GameObject go in Engine.Objects)
				{
					// Ignores whether the Camera component is enabled, unlike Unity, which returns
					// only an enabled camera tagged MainCamera.
					if (go.tag == "MainCamera" && go.activeInHierarchy && go.GetComponent<Camera>() != null) return go.GetComponent<Camera>();
				}
				return null;
			}
		}

		public int pixelWidth { get { return Screen.width; } }

		public int pixelHeight { get { return Screen.height; } }

		public Vector3 ScreenToWorldPoint(Vector3 point)
		{
			float unit = 2f * orthographicSize / Screen.height;
			Vector3 c = transform.position;
			return new Vector3(c.x + (point.x - Screen.width / 2f) * unit, c.y + (point.y - Screen.height / 2f) * unit, c.z + point.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 point)
		{
			float unit = 2f * orthographicSize / Screen.height;
			Vector3 c = transform.position;
			return new Vector3((point.x - c.x) / unit + Screen.width / 2f, (point.y - c.y) / unit + Screen.height / 2f, point.z - c.z);
		}
	}

	public class Canvas : Behaviour { }

	public class Renderer : Component
	{
		public bool enabled = true;
	}

	public class SpriteRenderer : Renderer
	{
		public Color color = Color.white;
	}

	public struct AnimatorStateInfo
	{
		internal string state;

		public bool IsName(string name) { return state == name; }

		// Blank clips last 0 s.
		public float length { get { return 0f; } }
	}

	// Play makes that state current from then on.
	public class Animator : Behaviour
	{
		public string state = "";

		public void Play(string stateName) { state = stateName; }

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer) { return new AnimatorStateInfo { state = state }; }
	}

	public class AudioSource : Behaviour
	{
		public int priority = 128;
		public AudioClip clip;
		private float volumeValue = 1f;
		public bool loop;
		private float playedAt = -1f;

		public float volume { get { return volumeValue; } set { volumeValue = Math.Max(0f, Math.Min(1f, value)); } }

		// Playing while the clip's length has not passed, in real time.
		public bool isPlaying
		{
			get { return clip != null && playedAt >= 0f && (loop || Time.realtimeSinceStartup < playedAt + clip.length); }
		}

		public void Play()
		{
			if (clip == null) return;
			playedAt = Time.realtimeSinceStartup;
			Console.WriteLine("[sound] " + clip.name);
		}
	}
}

namespace UnityEngine.UI
{
	public class Text : Behaviour
	{
		public string text = "";
	}

	public class Image : Behaviour
	{
		public Sprite sprite;
	}
}

namespace UnityEngine.EventSystems
{
	public class EventSystem : Behaviour
	{
		public static EventSystem current = new EventSystem();

		/// <summary>
		/// Always false in this stub, whereas Unity reports whether the pointer is over a UI
		/// object, so UI never blocks world input here.
		/// </summary>
		public bool IsPointerOverGameObject(int pointerId) { return false; }
	}
}

namespace UnityEngine.SceneManagement
{
	// Only named in using lines.
	public static class Marker { }
}
