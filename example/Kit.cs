// Small helpers for building scenes in code, as the inspector would set them up.
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityHost;

public static class Kit
{
	/// <summary>A new object, under parent when one is given, at a local position.</summary>
	public static GameObject Obj(string name, GameObject parent = null, Vector3? localPosition = null)
	{
		GameObject go = new GameObject(name);
		Place(go, parent, localPosition);
		return go;
	}

	/// <summary>A UI object (with a RectTransform).</summary>
	public static GameObject UI(string name, GameObject parent = null, Vector3? localPosition = null)
	{
		GameObject go = Host.UIObject(name);
		Place(go, parent, localPosition);
		return go;
	}

	static void Place(GameObject go, GameObject parent, Vector3? localPosition)
	{
		if (parent != null) go.transform.SetParent(parent.transform, false);
		go.transform.localPosition = localPosition ?? Vector3.zero;
	}

	/// <summary>Adds a component and sets its fields.</summary>
	public static T Add<T>(this GameObject go, Action<T> set = null) where T : Component
	{
		T c = go.AddComponent<T>();
		set?.Invoke(c);
		return c;
	}

	public static GameObject Inactive(this GameObject go) { go.SetActive(false); return go; }
	public static GameObject Tagged(this GameObject go, string tag) { go.tag = tag; return go; }

	public static BoxCollider Box(this GameObject go, Vector3 size, bool trigger = false)
	{
		return go.Add<BoxCollider>(c => { c.size = size; c.isTrigger = trigger; });
	}

	public static Rigidbody Body(this GameObject go, bool kinematic, bool gravity = true)
	{
		return go.Add<Rigidbody>(r => { r.isKinematic = kinematic; r.useGravity = gravity; });
	}

	public static AudioSource Sound(this GameObject go) { return go.Add<AudioSource>(); }

	public static Text Text(string name, GameObject parent, string text = "")
	{
		return UI(name, parent).Add<Text>(t => t.text = text);
	}

	public static Image Image(string name, GameObject parent)
	{
		return UI(name, parent).Add<Image>();
	}

	// ---- blank placeholders for art and sound ----
	public static AudioClip Clip(string name, float length = 1) { return new AudioClip(name, length); }
	public static Sprite Sprite(string name) { return new Sprite { name = name }; }
	public static Texture Texture(string name) { return new Texture { name = name }; }
	public static Mesh Mesh(string name) { return new Mesh { name = name }; }
	public static Material Material(string name) { return new Material { name = name }; }
}
