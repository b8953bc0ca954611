// Stand-in for the engine's object model: Object (with the engine's null), GameObject, Component,
// Behaviour, MonoBehaviour, Transform and RectTransform. Written for this project from what src/
// calls; the frame loop, messages and cloning behind it are in Runtime.cs.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public class Object
	{
		[NonSerialized] internal bool destroyed;
		[NonSerialized] internal bool destroyPending;
		[NonSerialized] string objectName = "";

		public virtual string name { get { return objectName; } set { objectName = value ?? ""; } }

		static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }

		/// <summary>A destroyed object equals null, as in the engine.</summary>
		public static bool operator ==(Object a, Object b)
		{
			bool an = IsNull(a), bn = IsNull(b);
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !IsNull(o); }
		public override bool Equals(object o) { return o is Object u ? this == u : (o == null && IsNull(this)); }
		public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }
		/// <summary>
		/// The short type name is used here, so a cube gives "Cube (GameObject)"; Unity's ToString
		/// gives the full type name, "Cube (UnityEngine.GameObject)".
		/// </summary>
		public override string ToString() { return name + " (" + GetType().Name + ")"; }

		/// <summary>As in the engine, using a destroyed object throws.</summary>
		internal void Alive()
		{
			if (destroyed) throw new MissingReferenceException("The object of type '" + GetType().Name + "' has been destroyed but you are still trying to access it.");
		}

		/// <summary>Destroys at the end of the frame.</summary>
		public static void Destroy(Object obj) { Runtime.Destroy(obj); }
		public static void DontDestroyOnLoad(Object target) { Runtime.DontDestroyOnLoad(target); }

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Runtime.Instantiate(original, position, rotation); }
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return (T)Runtime.Instantiate(original, position, rotation); }
	}

	/// <summary>
	/// This exception is internal here, so code outside this assembly can catch it only as a plain
	/// Exception; Unity's MissingReferenceException is public.
	/// </summary>
	internal sealed class MissingReferenceException : Exception
	{
		public MissingReferenceException(string message) : base(message) { }
	}

	public sealed class GameObject : Object
	{
		[NonSerialized] internal readonly List<Component> components = new List<Component>();
		[NonSerialized] internal bool activeSelfValue = true;
		[NonSerialized] internal bool asset;
		[NonSerialized] internal bool keepOnLoad;
		[NonSerialized] internal Transform transformValue;
		/// <summary>
		/// Any string is accepted as a tag here; Unity throws when the tag is not defined in the
		/// project's tag list.
		/// </summary>
		public string tag = "Untagged";
		public int layer;

		public GameObject(string name) : this(name, false) { }
		internal GameObject(string name, bool rect)
		{
			this.name = name;
			transformValue = rect ? new RectTransform() : new Transform();
			transformValue.gameObjectValue = this;
			components.Add(transformValue);
			Runtime.AddRoot(this);
		}

		public Transform transform { get { Alive(); return transformValue; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return activeSelfValue; } }
		[NonSerialized] internal bool activeKnown, activeCached;
		public bool activeInHierarchy
		{
			get
			{
				if (!activeKnown)
				{
					activeCached = activeSelfValue && !asset && (transformValue.parentValue == null || transformValue.parentValue.gameObjectValue.activeInHierarchy);
					activeKnown = true;
				}
				return activeCached;
			}
		}

		public void SetActive(bool value) { Alive(); Runtime.SetActive(this, value); }

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type) { Alive(); return Runtime.AddComponent(this, type); }

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public Component GetComponent(Type type)
		{
			Alive();
			foreach (Component c in components)
				if (type.IsInstanceOfType(c) && !c.destroyed) return c;
			return null;
		}
		public T GetComponentInChildren<T>() where T : Component
		{
			foreach (T c in GetComponentsInChildren<T>()) return c;
			return null;
		}
		public T[] GetComponentsInChildren<T>() where T : Component
		{
			List<T> list = new List<T>();
			Runtime.Walk(this, false, go => { foreach (Component c in go.components) if (c is T t && !c.destroyed) list.Add(t); });
			return list.ToArray();
		}

		public void SendMessage(string methodName) { Runtime.Send(this, methodName, null, false, SendMessageOptions.RequireReceiver, false); }
		public void SendMessage(string methodName, object value) { Runtime.Send(this, methodName, value, true, SendMessageOptions.RequireReceiver, false); }
		public void SendMessage(string methodName, SendMessageOptions options) { Runtime.Send(this, methodName, null, false, options, false); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { Runtime.Send(this, methodName, value, true, options, false); }
		public void BroadcastMessage(string methodName) { Runtime.Send(this, methodName, null, false, SendMessageOptions.RequireReceiver, true); }
		public void BroadcastMessage(string methodName, object value) { Runtime.Send(this, methodName, value, true, SendMessageOptions.RequireReceiver, true); }
		public void BroadcastMessage(string methodName, SendMessageOptions options) { Runtime.Send(this, methodName, null, false, options, true); }
		public void BroadcastMessage(string methodName, object value, SendMessageOptions options) { Runtime.Send(this, methodName, value, true, options, true); }

		/// <summary>Finds an active object in the scene by name, or by a path of names.</summary>
		public static GameObject Find(string name) { return Runtime.Find(name); }
	}

	public class Component : Object
	{
		[NonSerialized] internal GameObject gameObjectValue;
		[NonSerialized] internal bool awoken;

		public GameObject gameObject { get { Alive(); return gameObjectValue; } }
		public Transform transform { get { Alive(); return gameObjectValue == null ? null : gameObjectValue.transformValue; } }
		public override string name { get { return gameObjectValue.name; } set { gameObjectValue.name = value; } }
		public string tag { get { return gameObjectValue.tag; } set { gameObjectValue.tag = value; } }

		public T GetComponent<T>() { return gameObjectValue.GetComponent<T>(); }
		public Component GetComponent(Type type) { return gameObjectValue.GetComponent(type); }
		public T GetComponentInChildren<T>() where T : Component { return gameObjectValue.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>() where T : Component { return gameObjectValue.GetComponentsInChildren<T>(); }

		public void SendMessage(string methodName) { gameObjectValue.SendMessage(methodName); }
		public void SendMessage(string methodName, object value) { gameObjectValue.SendMessage(methodName, value); }
		public void SendMessage(string methodName, SendMessageOptions options) { gameObjectValue.SendMessage(methodName, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { gameObjectValue.SendMessage(methodName, value, options); }
		public void BroadcastMessage(string methodName) { gameObjectValue.BroadcastMessage(methodName); }
		public void BroadcastMessage(string methodName, object value) { gameObjectValue.BroadcastMessage(methodName, value); }
		public void BroadcastMessage(string methodName, SendMessageOptions options) { gameObjectValue.BroadcastMessage(methodName, options); }
		public void BroadcastMessage(string methodName, object value, SendMessageOptions options) { gameObjectValue.BroadcastMessage(methodName, value, options); }
	}

	public class Behaviour : Component
	{
		[NonSerialized] internal bool enabledValue = true;
		public bool enabled
		{
			get { return enabledValue; }
			set { Runtime.SetEnabled(this, value); }
		}
	}

	public class MonoBehaviour : Behaviour
	{
		[NonSerialized] internal bool started;

		public Coroutine StartCoroutine(IEnumerator routine) { return Runtime.StartCoroutine(this, routine); }
		public Coroutine StartCoroutine_Auto(IEnumerator routine) { return Runtime.StartCoroutine(this, routine); }
		public static void print(object message) { Debug.Log(message); }
	}

	public class YieldInstruction { }
	public sealed class Coroutine : YieldInstruction { [NonSerialized] internal bool done; }
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
	public sealed class WaitForEndOfFrame : YieldInstruction { }

	public class Transform : Component, IEnumerable
	{
		[NonSerialized] internal Transform parentValue;
		[NonSerialized] internal readonly List<Transform> children = new List<Transform>();
		internal Vector3 localPositionValue;
		internal Quaternion localRotationValue = Quaternion.identity;
		internal Vector3 localScaleValue = Vector3.one;

		// The world position, rotation and scale, kept until this or a parent's transform changes.
		[NonSerialized] bool worldKnown;
		[NonSerialized] Vector3 worldPosition, worldScale;
		[NonSerialized] Quaternion worldRotation;

		/// <summary>Forgets the kept world values and active state of this object and all below it.</summary>
		internal void Changed()
		{
			worldKnown = false;
			if (gameObjectValue != null) gameObjectValue.activeKnown = false;
			foreach (Transform c in children) c.Changed();
		}

		void Know()
		{
			if (worldKnown) return;
			if (parentValue == null) { worldPosition = localPositionValue; worldRotation = localRotationValue; worldScale = localScaleValue; }
			else
			{
				worldPosition = parentValue.TransformPoint(localPositionValue);
				worldRotation = parentValue.rotation * localRotationValue;
				worldScale = Vector3.Scale(parentValue.lossyScale, localScaleValue);
			}
			worldKnown = true;
		}

		public Vector3 localPosition { get { return localPositionValue; } set { localPositionValue = value; Changed(); } }
		/// <summary>
		/// localRotation is internal in this stub, as are lossyScale, TransformPoint and
		/// InverseTransformPoint below; Unity makes all four public.
		/// </summary>
		internal Quaternion localRotation { get { return localRotationValue; } set { localRotationValue = value; Changed(); } }
		public Vector3 localScale { get { return localScaleValue; } set { localScaleValue = value; Changed(); } }
		public Vector3 localEulerAngles { get { return localRotationValue.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }

		public Vector3 position
		{
			get { Know(); return worldPosition; }
			set { localPosition = parentValue == null ? value : parentValue.InverseTransformPoint(value); }
		}
		public Quaternion rotation
		{
			get { Know(); return worldRotation; }
			set { localRotation = parentValue == null ? value : Quaternion.Inverse(parentValue.rotation) * value; }
		}
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		internal Vector3 lossyScale { get { Know(); return worldScale; } }
		public Vector3 forward { get { return rotation * Vector3.forward; } }
		public Vector3 right { get { return rotation * Vector3.right; } }
		public Vector3 up { get { return rotation * Vector3.up; } }

		internal Vector3 TransformPoint(Vector3 p)
		{
			Know();
			return worldPosition + worldRotation * Vector3.Scale(worldScale, p);
		}
		internal Vector3 InverseTransformPoint(Vector3 p)
		{
			if (parentValue != null) p = parentValue.InverseTransformPoint(p);
			Vector3 d = Quaternion.Inverse(localRotationValue) * (p - localPositionValue);
			return new Vector3(Div(d.x, localScaleValue.x), Div(d.y, localScaleValue.y), Div(d.z, localScaleValue.z));
		}
		static float Div(float a, float b) { return b == 0 ? 0 : a / b; }

		/// <summary>Setting the parent keeps the world position, rotation and scale.</summary>
		public Transform parent { get { return parentValue; } set { SetParent(value, true); } }
		public void SetParent(Transform p, bool worldPositionStays) { Runtime.SetParent(this, p, worldPositionStays); }

		public Transform root { get { Transform t = this; while (t.parentValue != null) t = t.parentValue; return t; } }
		public int childCount { get { return children.Count; } }

		/// <summary>A child by name, or by a path such as "a/b".</summary>
		public Transform Find(string path)
		{
			Transform t = this;
			foreach (string part in path.Split('/'))
			{
				Transform next = null;
				foreach (Transform c in t.children) if (c.name == part && !c.destroyed) { next = c; break; }
				if (next == null) return null;
				t = next;
			}
			return t;
		}

		/// <summary>
		/// This enumerates a copy of the child list taken at the call, so reparenting or removing
		/// children inside a foreach skips none of them; Unity's enumerator walks the live child
		/// list by index, where such changes shift the remaining children.
		/// </summary>
		public IEnumerator GetEnumerator() { return new List<Transform>(children).GetEnumerator(); }
	}

	public class RectTransform : Transform
	{
		/// <summary>
		/// Only sizeDelta is kept, and nothing in this class reads it, so it has no effect on
		/// position or scale; Unity's RectTransform also has anchors, a pivot and a rect that drive
		/// layout.
		/// </summary>
		public Vector2 sizeDelta;
	}
}
