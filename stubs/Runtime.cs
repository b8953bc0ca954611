// Stand-in for the engine's player loop: the scene's objects, Awake/OnEnable/Start and the
// per-frame messages, coroutines, SendMessage, Instantiate's deep copy, Destroy, scene loads and
// the log. Written for this project from what src/ needs; UnityHost.Host is its public face.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	internal static class Runtime
	{
		internal static readonly List<GameObject> roots = new List<GameObject>();
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static readonly List<Collider> colliders = new List<Collider>();
		internal static readonly List<Rigidbody> bodies = new List<Rigidbody>();
		static readonly List<Animator> animators = new List<Animator>();
		static readonly List<Routine> routines = new List<Routine>();
		static readonly List<Object> toDestroy = new List<Object>();
		static readonly List<Component> pendingAwake = new List<Component>();
		internal static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		internal static readonly List<string> sceneOrder = new List<string>();
		internal static string pendingLoad;
		internal static int building;
		internal static int frame;
		internal static double time;
		internal static readonly List<string> log = new List<string>();
		internal static readonly List<string> errors = new List<string>();

		class Routine
		{
			public MonoBehaviour owner;
			public IEnumerator body;
			public Coroutine handle;
			public int resumeFrame;
			public double resumeTime;
			public bool endOfFrame;
			public Coroutine waitFor;
		}

		// ---- log ----

		internal static void Write(string kind, object message)
		{
			string line = (kind == "" ? "" : kind + ": ") + message;
			log.Add(line);
			if (kind == "Error" || kind == "Exception") errors.Add(line);
			Console.WriteLine(line);
		}

		static void Guard(Action a, string what)
		{
			try { a(); }
			catch (TargetInvocationException e) { Write("Exception", what + ": " + (e.InnerException ?? e)); }
			catch (Exception e) { Write("Exception", what + ": " + e); }
		}

		// ---- objects ----

		internal static void AddRoot(GameObject go) { roots.Add(go); }

		internal static void Walk(GameObject go, bool activeOnly, Action<GameObject> visit)
		{
			if (go.destroyed || (activeOnly && !go.activeInHierarchy)) return;
			visit(go);
			foreach (Transform c in go.transformValue.children.ToArray()) Walk(c.gameObjectValue, activeOnly, visit);
		}

		internal static bool InScene(GameObject go) { return !go.destroyed && !go.asset; }

		internal static Component AddComponent(GameObject go, Type type)
		{
			Component c = (Component)Activator.CreateInstance(type);
			c.gameObjectValue = go;
			go.components.Add(c);
			Register(c);
			if (building > 0) pendingAwake.Add(c);
			else Wake(c);
			return c;
		}

		static void Register(Component c)
		{
			if (c is MonoBehaviour mb) behaviours.Add(mb);
			if (c is Collider col) colliders.Add(col);
			if (c is Rigidbody rb) bodies.Add(rb);
			if (c is Animator an) animators.Add(an);
		}

		/// <summary>Awake, then OnEnable when enabled, once the object is active in the scene.</summary>
		static void Wake(Component c)
		{
			if (c.destroyed || c.awoken || !c.gameObjectValue.activeInHierarchy || (building > 0 && pendingAwake.Contains(c))) return;
			c.awoken = true;
			if (!(c is MonoBehaviour mb)) return;
			Call(mb, "Awake");
			if (mb.enabledValue && !mb.destroyed && mb.gameObjectValue.activeInHierarchy) Call(mb, "OnEnable");
		}

		internal static void SetActive(GameObject go, bool value)
		{
			if (go.activeSelfValue == value) return;
			bool was = go.activeInHierarchy;
			go.activeSelfValue = value;
			go.transformValue.Changed();
			if (was == go.activeInHierarchy) return;
			if (building == 0) Toggle(go, value);
		}

		static void Toggle(GameObject o, bool value)
		{
			foreach (Component c in o.components.ToArray())
			{
				if (value) { if (!c.awoken) Wake(c); else if (c is MonoBehaviour mb && mb.enabledValue) Call(mb, "OnEnable"); }
				else if (c is MonoBehaviour mb && mb.awoken && mb.enabledValue) { Call(mb, "OnDisable"); StopRoutines(mb); }
			}
			foreach (Transform t in o.transformValue.children.ToArray())
				if (t.gameObjectValue.activeSelfValue && !t.destroyed) Toggle(t.gameObjectValue, value);
		}

		internal static void SetEnabled(Behaviour b, bool value)
		{
			if (b.enabledValue == value) return;
			b.enabledValue = value;
			if (b is MonoBehaviour mb && mb.awoken && mb.gameObjectValue.activeInHierarchy)
				Call(mb, value ? "OnEnable" : "OnDisable");
		}

		internal static void SetParent(Transform t, Transform p, bool stay)
		{
			Vector3 pos = t.position; Quaternion rot = t.rotation; Vector3 scale = t.lossyScale;
			bool was = t.gameObjectValue.activeInHierarchy;
			if (t.parentValue != null) t.parentValue.children.Remove(t);
			else roots.Remove(t.gameObjectValue);
			t.parentValue = p;
			if (p != null) p.children.Add(t); else roots.Add(t.gameObjectValue);
			bool asset = p != null && p.gameObjectValue.asset;
			Walk(t.gameObjectValue, false, o => o.asset = asset);
			t.Changed();
			if (stay)
			{
				t.position = pos; t.rotation = rot;
				Vector3 ps = p == null ? Vector3.one : p.lossyScale;
				t.localScale = new Vector3(ps.x == 0 ? 0 : scale.x / ps.x, ps.y == 0 ? 0 : scale.y / ps.y, ps.z == 0 ? 0 : scale.z / ps.z);
			}
			if (!was && t.gameObjectValue.activeInHierarchy && building == 0)
				Walk(t.gameObjectValue, true, o => { foreach (Component c in o.components.ToArray()) Wake(c); });
		}

		internal static GameObject Find(string name)
		{
			if (name.Contains("/"))
			{
				string[] parts = name.TrimStart('/').Split(new[] { '/' }, 2);
				foreach (GameObject r in roots.ToArray())
					if (r.name == parts[0] && InScene(r) && r.activeInHierarchy)
					{
						Transform t = r.transformValue.Find(parts[1]);
						if (t != null && t.gameObjectValue.activeInHierarchy) return t.gameObjectValue;
					}
				return null;
			}
			GameObject found = null;
			foreach (GameObject r in roots.ToArray())
			{
				if (!InScene(r)) continue;
				Walk(r, true, o => { if (found == null && o.name == name) found = o; });
				if (found != null) return found;
			}
			return null;
		}

		internal static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObjectValue;
			if (go != null) go.transformValue.root.gameObjectValue.keepOnLoad = true;
		}

		// ---- destroy ----

		internal static void Destroy(Object obj)
		{
			if (obj == null || obj.destroyPending) return;
			obj.destroyPending = true;
			toDestroy.Add(obj);
		}

		static void DestroyNow(Object obj)
		{
			if (obj.destroyed) return;
			if (obj is GameObject go)
			{
				bool active = go.activeInHierarchy;
				foreach (Transform c in go.transformValue.children.ToArray()) DestroyNow(c.gameObjectValue);
				foreach (Component c in go.components.ToArray())
				{
					if (c is MonoBehaviour mb && mb.awoken)
					{
						if (active && mb.enabledValue) Call(mb, "OnDisable");
						Call(mb, "OnDestroy");
					}
					Forget(c);
				}
				Transform p = go.transformValue.parentValue;
				if (p != null) p.children.Remove(go.transformValue); else roots.Remove(go);
				go.destroyed = true;
			}
			else if (obj is Component comp)
			{
				// Destroying a Transform is silently ignored here; Unity also refuses it, but logs
				// an error.
				if (comp is Transform) return;
				if (comp is MonoBehaviour mb && mb.awoken)
				{
					if (mb.gameObjectValue.activeInHierarchy && mb.enabledValue) Call(mb, "OnDisable");
					Call(mb, "OnDestroy");
				}
				comp.gameObjectValue.components.Remove(comp);
				Forget(comp);
			}
			else obj.destroyed = true;
		}

		static void Forget(Component c)
		{
			c.destroyed = true;
			if (c is MonoBehaviour mb) { behaviours.Remove(mb); StopRoutines(mb); }
			if (c is Collider col) colliders.Remove(col);
			if (c is Rigidbody rb) bodies.Remove(rb);
			if (c is Animator an) animators.Remove(an);
		}

		// ---- messages ----

		static readonly Dictionary<(Type, string), MethodInfo[]> methods = new Dictionary<(Type, string), MethodInfo[]>();

		static MethodInfo[] Methods(Type type, string name)
		{
			if (methods.TryGetValue((type, name), out MethodInfo[] found)) return found;
			List<MethodInfo> list = new List<MethodInfo>();
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && m.GetParameters().Length <= 1 && !list.Any(o => o.GetBaseDefinition() == m.GetBaseDefinition()))
						list.Add(m);
			return methods[(type, name)] = list.ToArray();
		}

		/// <summary>Calls a method by name with no argument; an IEnumerator result runs as a coroutine.</summary>
		internal static void Call(MonoBehaviour mb, string name, params object[] args)
		{
			MethodInfo m = Methods(mb.GetType(), name).FirstOrDefault(x => x.GetParameters().Length == args.Length)
				?? Methods(mb.GetType(), name).FirstOrDefault(x => x.GetParameters().Length == 0);
			if (m == null) return;
			Invoke(mb, m, m.GetParameters().Length == 0 ? new object[0] : args);
		}

		static void Invoke(MonoBehaviour mb, MethodInfo m, object[] args)
		{
			Guard(() =>
			{
				object result = m.Invoke(mb, args);
				if (result is IEnumerator e) StartCoroutine(mb, e);
			}, mb.GetType().Name + "." + m.Name);
		}

		internal static void Send(GameObject go, string name, object value, bool hasValue, SendMessageOptions options, bool broadcast)
		{
			if (go.destroyed) return;
			bool received = false;
			List<GameObject> targets = new List<GameObject>();
			if (broadcast) Walk(go, true, targets.Add);
			else if (go.activeInHierarchy) targets.Add(go);
			foreach (GameObject target in targets)
				foreach (Component c in target.components.ToArray())
				{
					if (!(c is MonoBehaviour mb) || mb.destroyed) continue;
					MethodInfo[] found = Methods(mb.GetType(), name);
					if (found.Length == 0) continue;
					received = true;
					MethodInfo m = null;
					object[] args = new object[0];
					foreach (MethodInfo cand in found)
					{
						ParameterInfo[] ps = cand.GetParameters();
						if (ps.Length == 1 && hasValue && (value == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(value))) { m = cand; args = new[] { value }; break; }
						if (ps.Length == 0 && m == null) m = cand;
					}
					if (m == null)
					{
						Write("Error", "Failed to call function " + name + " of class " + mb.GetType().Name + ": it needs " + found[0].GetParameters()[0].ParameterType.Name + (hasValue ? ", was given " + (value == null ? "null" : value.GetType().Name) : ", was given nothing"));
						continue;
					}
					Invoke(mb, m, args);
				}
			if (!received && options == SendMessageOptions.RequireReceiver)
				Write("Error", "SendMessage " + name + " has no receiver! (" + go.name + ")");
		}

		// ---- coroutines ----

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator body)
		{
			Routine r = new Routine { owner = owner, body = body, handle = new Coroutine() };
			if (owner.destroyed || !owner.gameObjectValue.activeInHierarchy)
			{
				Write("Error", "Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
				r.handle.done = true;
				return r.handle;
			}
			routines.Add(r);
			Step(r);
			return r.handle;
		}

		static void StopRoutines(MonoBehaviour mb)
		{
			foreach (Routine r in routines.Where(x => x.owner == mb).ToArray()) { r.handle.done = true; routines.Remove(r); }
		}

		static void Step(Routine r)
		{
			bool more = false;
			try { more = r.body.MoveNext(); }
			catch (Exception e) { Write("Exception", r.owner.GetType().Name + " coroutine: " + e); }
			if (!more || r.owner.destroyed) { r.handle.done = true; routines.Remove(r); return; }
			object y = r.body.Current;
			r.resumeFrame = frame + 1;
			r.resumeTime = 0; r.endOfFrame = false; r.waitFor = null;
			if (y is WaitForSeconds w) r.resumeTime = time + w.seconds;
			else if (y is WaitForEndOfFrame) { r.endOfFrame = true; r.resumeFrame = frame; }
			else if (y is Coroutine c) r.waitFor = c;
		}

		static void RunRoutines(bool endOfFrame)
		{
			foreach (Routine r in routines.ToArray())
			{
				if (!routines.Contains(r)) continue;
				if (r.owner.destroyed || !r.owner.gameObjectValue.activeInHierarchy) { r.handle.done = true; routines.Remove(r); continue; }
				if (r.endOfFrame != endOfFrame || frame < r.resumeFrame) continue;
				if (r.resumeTime > 0 && time < r.resumeTime) continue;
				if (r.waitFor != null && !r.waitFor.done) continue;
				Step(r);
			}
		}

		// ---- the frame ----

		internal static void Frame(float dt)
		{
			frame++;
			// The frame's length comes from the host's dt argument rather than from a clock, so
			// game time advances only as the host steps it, unlike Unity, which measures real
			// elapsed time.
			Time.unscaledDeltaTime = dt;
			Time.deltaTime = dt * Time.timeScale;
			// smoothDeltaTime is simply this frame's scaled deltaTime; Unity smooths it over
			// several frames.
			Time.smoothDeltaTime = Time.deltaTime;
			time += Time.deltaTime;
			Input.BeginFrame();
			foreach (MonoBehaviour mb in behaviours.ToArray())
				if (!mb.destroyed && !mb.started && mb.awoken && mb.enabledValue && mb.gameObjectValue.activeInHierarchy)
				{
					mb.started = true;
					Call(mb, "Start");
				}
			// FixedUpdate runs exactly once per frame here, followed by one physics step of the
			// frame's scaled deltaTime; Unity instead runs FixedUpdate and physics at its fixed
			// timestep, which can happen zero or several times in one frame.
			Each("FixedUpdate");
			Physics.Step(Time.deltaTime);
			Each("Update");
			RunRoutines(false);
			foreach (Animator a in animators)
				if (a.pose != null && a.enabledValue && a.gameObjectValue.activeInHierarchy) a.transform.localRotation = a.pose.Value;
			Each("LateUpdate");
			// OnGUI is called once per frame with no event; Unity can call it several times a
			// frame, once for each GUI event such as layout and repaint.
			Each("OnGUI");
			RunRoutines(true);
			foreach (Object o in toDestroy.ToArray()) DestroyNow(o);
			toDestroy.Clear();
			if (pendingLoad != null) { string s = pendingLoad; pendingLoad = null; LoadNow(s); }
		}

		static void Each(string message)
		{
			foreach (MonoBehaviour mb in behaviours.ToArray())
				if (!mb.destroyed && mb.started && mb.enabledValue && mb.gameObjectValue.activeInHierarchy)
					Call(mb, message);
		}

		// ---- scenes ----

		/// <summary>Runs a scene builder: fields are filled as a scene file leaves them, and Awake and
		/// OnEnable come once every object of the scene exists.</summary>
		internal static void Build(Action build)
		{
			building++;
			try { build(); }
			finally { building--; }
			if (building > 0) return;
			Component[] wake = pendingAwake.ToArray();
			pendingAwake.Clear();
			// once the builder has set the fields, as inspector values hold no null strings
			foreach (Component c in wake) FillDefaults(c);
			foreach (Component c in wake) if (!c.gameObjectValue.asset) Wake(c);
		}

		internal static void LoadNow(string scene)
		{
			foreach (GameObject r in roots.ToArray()) if (!r.keepOnLoad) DestroyNow(r);
			foreach (Object o in toDestroy.ToArray()) if (o.destroyed) toDestroy.Remove(o);
			Application.loadedLevelName = scene;
			int index = sceneOrder.IndexOf(scene);
			if (scenes.TryGetValue(scene, out Action build)) Build(build);
			else Write("Error", "Scene '" + scene + "' couldn't be loaded because it has not been registered with the host.");
			foreach (GameObject r in roots.ToArray())
				if (r.keepOnLoad && InScene(r))
					Walk(r, true, o => { foreach (Component c in o.components.ToArray()) if (c is MonoBehaviour mb && mb.awoken) Call(mb, "OnLevelWasLoaded", index); });
		}

		internal static void Reset()
		{
			foreach (GameObject r in roots.ToArray()) DestroyNow(r);
			roots.Clear(); behaviours.Clear(); colliders.Clear(); bodies.Clear(); animators.Clear(); routines.Clear();
			toDestroy.Clear(); pendingAwake.Clear(); pendingLoad = null;
			time = 0;
			log.Clear(); errors.Clear();
			Physics.Reset();
			Time.timeScale = 1;
			Application.loadedLevelName = "";
			PlayerPrefs.DeleteAll();
		}

		// ---- defaults of a scene file ----

		internal static bool Serialized(FieldInfo f)
		{
			if (f.IsStatic || f.IsInitOnly || f.IsLiteral || f.IsNotSerialized) return false;
			if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) return false;
			return SerializableType(f.FieldType);
		}

		static bool SerializableType(Type t)
		{
			if (t.IsArray) return t.GetArrayRank() == 1 && SerializableType(t.GetElementType());
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return SerializableType(t.GetGenericArguments()[0]);
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
			if (t.Namespace == "UnityEngine" && t.IsValueType) return true;
			return t.IsSerializable && !typeof(Delegate).IsAssignableFrom(t) && !t.IsAbstract && !t.IsInterface && t.Namespace == null;
		}

		static IEnumerable<FieldInfo> Fields(Type type)
		{
			for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					yield return f;
		}

		static void FillDefaults(object o, int depth = 0)
		{
			if (o.GetType().Namespace != null || depth > 10) return;
			foreach (FieldInfo f in Fields(o.GetType()))
			{
				if (!Serialized(f) || f.FieldType.IsValueType) continue;
				object v = f.GetValue(o);
				if (v is IList set) { foreach (object e in set) if (e != null && !(e is Object)) FillDefaults(e, depth + 1); }
				else if (v != null && !(v is Object)) FillDefaults(v, depth + 1);
				if (v != null) continue;
				if (f.FieldType == typeof(string)) f.SetValue(o, "");
				else if (f.FieldType.IsArray) f.SetValue(o, Array.CreateInstance(f.FieldType.GetElementType(), 0));
				else if (f.FieldType.IsGenericType) f.SetValue(o, Activator.CreateInstance(f.FieldType));
				else if (!typeof(Object).IsAssignableFrom(f.FieldType))
				{
					object inner = Activator.CreateInstance(f.FieldType);
					FillDefaults(inner, depth + 1);
					f.SetValue(o, inner);
				}
			}
		}

		// ---- Instantiate ----

		internal static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject source = original as GameObject ?? ((Component)original).gameObjectValue;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			List<Component> made = new List<Component>();
			GameObject clone = CloneTree(source, null, map, made);
			clone.name = source.name + "(Clone)";
			foreach (var pair in map)
				if (pair.Key is Component c) CopyFields(c, (Component)pair.Value, map);
			clone.transformValue.localPositionValue = position;
			clone.transformValue.localRotationValue = rotation;
			clone.transformValue.Changed();
			if (building > 0) pendingAwake.AddRange(made);
			else Walk(clone, true, o => { foreach (Component c in o.components.ToArray()) Wake(c); });
			return map[original];
		}

		static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map, List<Component> made)
		{
			GameObject go = new GameObject(source.name, source.transformValue is RectTransform);
			roots.Remove(go);
			if (parent == null) roots.Add(go); else { go.transformValue.parentValue = parent; parent.children.Add(go.transformValue); }
			go.tag = source.tag; go.layer = source.layer; go.activeSelfValue = source.activeSelfValue;
			map[source] = go;
			map[source.transformValue] = go.transformValue;
			foreach (Component c in source.components)
			{
				if (c is Transform || c.destroyed) continue;
				Component copy = (Component)Activator.CreateInstance(c.GetType());
				copy.gameObjectValue = go;
				go.components.Add(copy);
				Register(copy);
				made.Add(copy);
				map[c] = copy;
			}
			foreach (Transform child in source.transformValue.children.ToArray())
				if (!child.destroyed) CloneTree(child.gameObjectValue, go.transformValue, map, made);
			return go;
		}

		/// <summary>Engine components copy all their state; game scripts copy their serialized fields,
		/// as a scene file would hold them. References into the copied tree point at the copy.</summary>
		static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
		{
			bool engine = from.GetType().Namespace != null && from.GetType().Namespace.StartsWith("UnityEngine");
			if (from is Behaviour b) ((Behaviour)to).enabledValue = b.enabledValue;
			foreach (FieldInfo f in Fields(from.GetType()))
			{
				if (f.IsStatic || f.IsNotSerialized || f.IsInitOnly) continue;
				if (!engine && !Serialized(f)) continue;
				f.SetValue(to, CopyValue(f.GetValue(from), map, engine));
			}
		}

		static object CopyValue(object v, Dictionary<Object, Object> map, bool shallow)
		{
			if (v == null) return null;
			if (v is Object o) return map.TryGetValue(o, out Object m) ? m : o;
			Type t = v.GetType();
			if (t.IsPrimitive || t.IsEnum || v is string || t.IsValueType) return v;
			if (v is Array a)
			{
				Array copy = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) copy.SetValue(CopyValue(a.GetValue(i), map, shallow), i);
				return copy;
			}
			if (v is IList list && t.IsGenericType)
			{
				IList copy = (IList)Activator.CreateInstance(t);
				foreach (object e in list) copy.Add(CopyValue(e, map, shallow));
				return copy;
			}
			if (shallow || !t.IsSerializable) return v;
			object inner = Activator.CreateInstance(t);
			foreach (FieldInfo f in Fields(t)) if (Serialized(f)) f.SetValue(inner, CopyValue(f.GetValue(v), map, false));
			return inner;
		}
	}
}
