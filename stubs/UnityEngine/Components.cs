// Stand-in for the Unity engine's audio, animation, renderers, assets, UI, EventSystems and
// Networking types. Nothing is drawn or heard: a playing clip is logged.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class AudioClip : Object
	{
		public float length;
		public AudioClip(string name, float length) { this.name = name; this.length = length; }
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1;
		public float pitch = 1;

		public void Play()
		{
			if (AudioListener.volume > 0) Debug.Log("Playing " + clip.name);
		}
	}

	public static class AudioListener
	{
		public static float volume = 1;
	}

	public class Animator : Behaviour
	{
		[NonSerialized] Dictionary<string, bool> parameters;

		Dictionary<string, bool> Parameters { get { return parameters ?? (parameters = new Dictionary<string, bool>()); } }

		public void SetBool(string name, bool value) { Parameters[name] = value; }
		public bool GetBool(string name) { bool v; return Parameters.TryGetValue(name, out v) && v; }
		/// <summary>
		/// A trigger stays set here until SetBool clears it, unlike Unity, where a transition that
		/// uses the trigger resets it.
		/// </summary>
		public void SetTrigger(string name) { Parameters[name] = true; }
	}

	public class LineRenderer : Component
	{
		Vector3[] positions = new Vector3[0];

		public void SetVertexCount(int count) { Array.Resize(ref positions, count); }
		/// <summary>
		/// An index past the count set by SetVertexCount throws IndexOutOfRangeException here,
		/// whereas Unity logs an error and leaves the line as it is.
		/// </summary>
		public void SetPosition(int index, Vector3 position) { positions[index] = position; }
		public Vector3 GetPosition(int index) { return positions[index]; }
	}

	public class Texture : Object
	{
		public Texture(string name) { this.name = name; }
	}

	public class Sprite : Object
	{
		public Sprite(string name) { this.name = name; }
	}

	public class Material
	{
		public Texture mainTexture;
	}

	public class SpriteRenderer : Component
	{
		public Sprite sprite;
		public int sortingOrder;
	}

	public class MeshRenderer : Component
	{
		[NonSerialized] Material instance;

		// Each renderer gets its own material.
		public Material material { get { return instance ?? (instance = new Material()); } }
	}
}

namespace UnityEngine.UI
{
	public class RawImage : Behaviour
	{
		public Color color = new Color(1, 1, 1, 1);
	}
}

namespace UnityEngine.EventSystems
{
	public class PointerEventData { }

	public interface IPointerClickHandler
	{
		void OnPointerClick(PointerEventData eventData);
	}
}

namespace UnityEngine.Networking
{
	public class DownloadHandler
	{
		public string text { get; internal set; }
	}

	public class UnityWebRequestAsyncOperation : AsyncOperation
	{
		internal Task task;
		public override bool isDone { get { return task.IsCompleted; } }
	}

	// A real HTTP GET.
	public class UnityWebRequest
	{
		static readonly HttpClient client = new HttpClient();
		string url;

		public DownloadHandler downloadHandler { get; private set; }
		public string error { get; private set; }

		public static UnityWebRequest Get(string url) { return new UnityWebRequest { url = url, downloadHandler = new DownloadHandler() }; }

		public UnityWebRequestAsyncOperation SendWebRequest()
		{
			return new UnityWebRequestAsyncOperation { task = Task.Run(Send) };
		}

		async Task Send()
		{
			try
			{
				using (HttpResponseMessage response = await client.GetAsync(url))
				{
					downloadHandler.text = await response.Content.ReadAsStringAsync();
					if (!response.IsSuccessStatusCode)
						error = "HTTP/1.1 " + (int)response.StatusCode + " " + response.ReasonPhrase;
				}
			}
			catch (Exception e)
			{
				error = "Cannot connect to destination host: " + e.Message;
			}
		}
	}
}
