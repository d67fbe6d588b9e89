// Stand-in for the game engine's runtime loop (UnityEngine): the host calls that a start program uses
// to register and load scenes and run frames, and the life cycle, messages, coroutines, Instantiate,
// Destroy and scene loads that the engine performs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Host
	{
		internal static List<GameObject> roots = new List<GameObject>();
		internal static List<Behaviour> behaviours = new List<Behaviour>();
		static List<Coroutine> coroutines = new List<Coroutine>();
		static List<Object> pendingDestroy = new List<Object>();
		static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static string pendingScene;
		static HashSet<GameObject> seen = new HashSet<GameObject>();
		static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		internal static bool building;
		internal static float levelLoadTime;
		public static bool quitRequested { get; internal set; }

		public static void RegisterScene(string name, Action builder) { scenes[name] = builder; }

		/// <summary>Forgets every object and all engine state, for a fresh start in the same process.</summary>
		public static void Reset()
		{
			foreach (GameObject go in roots.ToArray()) DestroyNow(go);
			roots.Clear(); behaviours.Clear(); coroutines.Clear(); pendingDestroy.Clear();
			pendingScene = null; seen.Clear(); quitRequested = false; Time.Reset(); Input.Clear();
			Physics.Reset(); AudioListener.volume = 1;
		}

		public static void LoadScene(string name)
		{
			pendingScene = name;
			LoadPendingScene();
		}

		internal static void RequestScene(string name) { pendingScene = name; }

		/// <summary>Detaches an object built by a scene from the scene, so that it serves as a prefab.</summary>
		public static GameObject MakePrefab(GameObject go)
		{
			go.transform.parent = null;
			roots.Remove(go);
			go.isPrefab = true;
			return go;
		}

		/// <summary>Runs one frame of the given length in seconds.</summary>
		public static void Frame(float seconds)
		{
			Time.Advance(seconds);
			foreach (Behaviour b in behaviours.ToArray())
				if (b.isOn && !b.started && !b.destroyed)
				{
					b.started = true;
					object r = Call(b, "Start");
					if (r is IEnumerator e && b is MonoBehaviour mb) StartCoroutine(mb, e, null);
				}
			// Each frame runs Start, Update and coroutines, then one physics pass. No FixedUpdate
			// or LateUpdate is ever called, unlike Unity, whose fixed physics steps come before
			// Update.
			foreach (Behaviour b in behaviours.Where(x => x.isOn && x.started).ToArray())
				if (b.isOn && !b.destroyed)
				{
					b.EngineUpdate();
					Call(b, "Update");
				}
			foreach (Coroutine c in coroutines.ToArray())
			{
				if (c.done || c.wait is WaitForEndOfFrame) continue;
				if (c.wait is WaitForSeconds && Time.time < c.resumeTime) continue;
				if (c.wait is Coroutine w && !w.done) continue;
				Step(c);
			}
			Physics.Simulate();
			SendVisibility();
			foreach (Coroutine c in coroutines.ToArray())
				if (!c.done && c.wait is WaitForEndOfFrame) Step(c);
			foreach (Object o in pendingDestroy.ToArray()) DestroyNow(o);
			pendingDestroy.Clear();
			LoadPendingScene();
			Input.EndFrame();
		}

		/// <summary>Sends OnBecameVisible or OnBecameInvisible to an object whose position has come into the view
		/// of an enabled camera, or has left the view of all of them.</summary>
		static void SendVisibility()
		{
			// Visibility here tests only the object's position point against each enabled camera,
			// and only for objects with a script that has either method, whereas Unity decides by
			// each renderer's bounds.
			Camera[] cameras = behaviours.OfType<Camera>().Where(c => c.isOn).ToArray();
			HashSet<GameObject> now = new HashSet<GameObject>();
			foreach (Behaviour b in behaviours.ToArray())
				if (b is MonoBehaviour && !b.destroyed && b.gameObject.activeInHierarchy && !now.Contains(b.gameObject)
					&& (Method(b.GetType(), "OnBecameVisible") != null || Method(b.GetType(), "OnBecameInvisible") != null)
					&& cameras.Any(c => c.Sees(b.gameObject)))
					now.Add(b.gameObject);
			foreach (GameObject go in now.Except(seen).ToArray()) Send(go, "OnBecameVisible", null, false, false);
			foreach (GameObject go in seen.Except(now).ToArray()) Send(go, "OnBecameInvisible", null, false, false);
			seen = now;
		}

		/// <summary>Sends an engine message (such as OnApplicationPause) to every object.</summary>
		public static void SendToAll(string methodName, object value)
		{
			foreach (GameObject go in ActiveObjects().ToList()) Send(go, methodName, value, value != null, false);
		}

		static void LoadPendingScene()
		{
			if (pendingScene == null) return;
			string name = pendingScene;
			pendingScene = null;
			foreach (GameObject go in roots.ToArray())
				if (!go.keepOnLoad) DestroyNow(go);
			levelLoadTime = Time.time;
			building = true;
			try { scenes[name](); }
			finally { building = false; }
			foreach (GameObject go in roots.ToArray()) Refresh(go);
		}

		public static IEnumerable<GameObject> ActiveObjects()
		{
			foreach (GameObject root in roots.ToArray())
				foreach (GameObject go in Walk(root))
					yield return go;
		}

		static IEnumerable<GameObject> Walk(GameObject go)
		{
			if (!go.activeInHierarchy) yield break;
			yield return go;
			foreach (Transform child in go.transform.children.ToArray())
				foreach (GameObject g in Walk(child.gameObject))
					yield return g;
		}

		internal static void Refresh(GameObject go)
		{
			if (building) return;
			bool active = go.activeInHierarchy;
			foreach (Component c in go.components.ToArray())
				if (c is Behaviour b) b.Apply(active);
			foreach (Transform child in go.transform.children.ToArray())
				Refresh(child.gameObject);
		}

		static MethodInfo Method(Type type, string name)
		{
			if (methods.TryGetValue((type, name), out MethodInfo m)) return m;
			for (Type t = type; t != null && m == null; t = t.BaseType)
				m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.Where(x => x.Name == name && x.GetParameters().Length <= 1)
					.OrderBy(x => x.GetParameters().Length).FirstOrDefault();
			methods[(type, name)] = m;
			return m;
		}

		internal static object Call(Component c, string name)
		{
			MethodInfo m = Method(c.GetType(), name);
			if (m == null || m.GetParameters().Length != 0) return null;
			return Invoke(m, c, null);
		}

		static object Invoke(MethodInfo m, object target, object[] args)
		{
			try { return m.Invoke(target, args); }
			catch (TargetInvocationException e) { Debug.LogError(e.InnerException); return null; }
		}

		internal static void Send(GameObject go, string name, object value, bool hasValue, bool requireReceiver)
		{
			if (!go.activeInHierarchy) return;
			bool received = false;
			foreach (Component c in go.components.ToArray())
			{
				if (!(c is MonoBehaviour mb) || c.destroyed) continue;
				MethodInfo m = Method(c.GetType(), name);
				if (m == null) continue;
				received = true;
				ParameterInfo[] ps = m.GetParameters();
				if (ps.Length == 1 && value != null && !ps[0].ParameterType.IsInstanceOfType(value))
				{
					Debug.LogError("SendMessage " + name + ": " + value + " does not fit " + ps[0].ParameterType.Name);
					continue;
				}
				object r = Invoke(m, c, ps.Length == 0 ? null : new object[] { value });
				if (r is IEnumerator e) StartCoroutine(mb, e, null);
			}
			if (!received && requireReceiver) Debug.LogError("SendMessage " + name + " has no receiver!");
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			Coroutine c = new Coroutine { owner = owner, methodName = methodName };
			if (routine == null) { c.done = true; return c; }
			if (!owner.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
				c.done = true;
				return c;
			}
			c.stack.Push(routine);
			owner.routines.Add(c);
			coroutines.Add(c);
			Step(c);
			return c;
		}

		internal static void Stop(Coroutine c)
		{
			c.done = true;
			c.owner.routines.Remove(c);
			coroutines.Remove(c);
		}

		static void Step(Coroutine c)
		{
			while (!c.done)
			{
				IEnumerator top = c.stack.Peek();
				bool moved;
				try { moved = top.MoveNext(); }
				catch (Exception e) { Debug.LogError(e); Stop(c); return; }
				if (c.done) return;
				if (!moved)
				{
					c.stack.Pop();
					if (c.stack.Count == 0) { Stop(c); return; }
					continue;
				}
				object y = top.Current;
				if (y is IEnumerator nested) { c.stack.Push(nested); continue; }
				c.wait = y;
				if (y is WaitForSeconds w) c.resumeTime = Time.time + w.seconds;
				return;
			}
		}

		internal static void Destroy(Object o)
		{
			if (!ReferenceEquals(o, null) && !pendingDestroy.Contains(o)) pendingDestroy.Add(o);
		}

		static void DestroyNow(Object o)
		{
			if (o.destroyed) return;
			if (o is GameObject go)
			{
				foreach (Transform child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
				foreach (Component c in go.components.ToArray()) DestroyNow(c);
				if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
				roots.Remove(go);
				go.destroyed = true;
				return;
			}
			Component comp = (Component)o;
			if (comp is Behaviour b)
			{
				// Destruction calls only OnDisable; OnDestroy is never sent in this stub, unlike
				// Unity.
				if (b.isOn) { b.isOn = false; Call(b, "OnDisable"); }
				if (b is MonoBehaviour mb) mb.StopAllCoroutines();
				behaviours.Remove(b);
			}
			comp.destroyed = true;
			if (!(comp is Transform)) comp.gameObject.components.Remove(comp);
		}

		internal static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			GameObject copy = CloneTree(source, null, map);
			foreach (object o in map.Values.ToArray())
				if (o is Component c && !(c is Transform)) RemapFields(c, map, typeof(Component));
			copy.name = source.name + "(Clone)";
			roots.Add(copy);
			copy.transform.localPosition = position;
			copy.transform.localRotation = rotation;
			Refresh(copy);
			return (Object)map[original];
		}

		static GameObject CloneTree(GameObject source, Transform parent, Dictionary<object, object> map)
		{
			GameObject go = new GameObject(source.name, false);
			go.tag = source.tag;
			go.layer = source.layer;
			go.activeSelfField = source.activeSelfField;
			Transform t = go.transform, st = source.transform;
			t.localPosition = st.localPosition;
			t.localRotation = st.localRotation;
			t.localScale = st.localScale;
			if (parent != null) t.AttachTo(parent);
			map[source] = go;
			map[st] = t;
			foreach (Component c in source.components)
			{
				if (c is Transform || c.destroyed) continue;
				Component copy = (Component)c.CloneRaw();
				copy.ResetCopy();
				copy.gameObject = go;
				go.components.Add(copy);
				map[c] = copy;
			}
			foreach (Transform child in st.children)
				CloneTree(child.gameObject, t, map);
			return go;
		}

		static readonly MethodInfo memberwiseClone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

		static void RemapFields(object target, Dictionary<object, object> map, Type stopAt)
		{
			for (Type t = target.GetType(); t != null && t != stopAt && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.FieldType.IsValueType || f.FieldType == typeof(string)) continue;
					object v = f.GetValue(target);
					object nv = Remap(v, map);
					if (!ReferenceEquals(v, nv)) f.SetValue(target, nv);
				}
		}

		static object Remap(object v, Dictionary<object, object> map)
		{
			if (v == null) return null;
			if (v is Object) return map.TryGetValue(v, out object m) ? m : v;
			if (v is Array a)
			{
				Type et = a.GetType().GetElementType();
				if (et.IsValueType || et == typeof(string)) return v;
				Array copy = (Array)a.Clone();
				for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(copy.GetValue(i), map), i);
				return copy;
			}
			// Lists and other System.Collections.Generic values are returned unchanged, so a clone
			// shares the original's list object, whereas Unity's Instantiate gives the copy its
			// own list.
			if (Attribute.IsDefined(v.GetType(), typeof(SerializableAttribute)) && !(v is Delegate) && v.GetType().Namespace != "System.Collections.Generic")
			{
				object copy = memberwiseClone.Invoke(v, null);
				RemapFields(copy, map, typeof(object));
				return copy;
			}
			return v;
		}
	}
}
