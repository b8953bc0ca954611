// Stand-in for the engine's drawing, sound and animation components and assets. Nothing is drawn,
// played or animated: each keeps the values set on it (an AudioSource what it played, an Animator
// the state and bools it was given). Missing art is a blank object. Written for this project from
// what src/ calls.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Texture : Object { }
	public class Sprite : Object { }
	public class Mesh : Object { }

	public class Material : Object
	{
		public Color color = Color.white;
		public Texture mainTexture;
		readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();
		public void SetTextureOffset(string propertyName, Vector2 offset) { offsets[propertyName] = offset; }
		public Vector2 GetTextureOffset(string propertyName) { return offsets.TryGetValue(propertyName, out Vector2 v) ? v : Vector2.zero; }
		public Material() { }
		internal Material(Material source)
		{
			name = source.name; color = source.color; mainTexture = source.mainTexture;
			foreach (var o in source.offsets) offsets[o.Key] = o.Value;
		}
	}

	public class AudioClip : Object
	{
		public float length { get; private set; }
		/// <summary>A blank clip of the given length in seconds.</summary>
		public AudioClip(string name, float length) { this.name = name; this.length = length; }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material sharedMaterial;
		bool ownMaterial;
		/// <summary>This renderer's own copy of its material, made on first use.</summary>
		public Material material
		{
			get
			{
				if (!ownMaterial) { sharedMaterial = sharedMaterial == null ? new Material() : new Material(sharedMaterial); ownMaterial = true; }
				return sharedMaterial;
			}
			set { sharedMaterial = value; ownMaterial = true; }
		}
	}

	public class MeshRenderer : Renderer { }
	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
	}
	public class ParticleSystemRenderer : Renderer { }

	public class MeshFilter : Component { public Mesh mesh; }

	public class TextMesh : Component
	{
		public string text = "";
		public Color color = Color.white;
	}

	public class Light : Behaviour
	{
		public Color color = Color.white;
		public float intensity = 1;
		public float range = 10;
	}

	public class Camera : Behaviour
	{
		public float orthographicSize = 5;
		public Color backgroundColor;
		public float farClipPlane = 1000;
	}

	public class ParticleSystem : Component
	{
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1;
		public float pitch = 1;
		public bool loop;
		public bool isPlaying { get; private set; }
		/// <summary>Every clip this source was asked to play, in order.</summary>
		public readonly List<AudioClip> played = new List<AudioClip>();
		public void Play() { isPlaying = true; played.Add(clip); }
		public void Stop() { isPlaying = false; }
		public void PlayOneShot(AudioClip shot) { played.Add(shot); }
	}

	public class Animator : Behaviour
	{
		public float speed = 1;
		/// <summary>The last state it was told to play.</summary>
		public string state { get; private set; }
		readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
		/// <summary>The pose its clips give its own object: the local rotation it held when a state was
		/// first played. The engine writes it after Update, over what a script set.</summary>
		internal Quaternion? pose;
		public void Play(string stateName) { state = stateName; if (pose == null) pose = transform.localRotation; }
		public void SetBool(string name, bool value) { bools[name] = value; }
		public bool GetBool(string name) { return bools.TryGetValue(name, out bool v) && v; }
	}
}
