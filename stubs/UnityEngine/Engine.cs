// Part of the plain stand-in of the Unity engine: the frame loop, the lifecycle messages, coroutines,
// Instantiate and Destroy, scene loading and SendMessage. Nothing here renders.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	internal static class Engine
	{
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<KeyValuePair<Object, float>> pendingDestroy = new List<KeyValuePair<Object, float>>();
		internal static List<KeyValuePair<string, LoadSceneMode>> pendingLoads = new List<KeyValuePair<string, LoadSceneMode>>();
		internal static int building;
		internal static List<GameObject> built = new List<GameObject>();
		internal static int activeScene = -1;
		static readonly Dictionary<(Type, string), MethodInfo> messageCache = new Dictionary<(Type, string), MethodInfo>();

		internal static void Reset()
		{
			foreach (var g in objects) { g.destroyed = true; foreach (var c in g.components) c.destroyed = true; }
			objects = new List<GameObject>();
			coroutines = new List<Coroutine>();
			pendingDestroy.Clear();
			pendingLoads = new List<KeyValuePair<string, LoadSceneMode>>();
			building = 0;
			built = new List<GameObject>();
			activeScene = -1;
			Physics2D.Reset();
			Camera.visibility.Clear();
		}

		internal static IEnumerable<GameObject> SceneObjects() { return objects.Where(g => g.activeInHierarchy).ToList(); }

		internal static IEnumerable<Object> FindObjects(Type type)
		{
			if (typeof(GameObject).IsAssignableFrom(type)) return SceneObjects();
			return SceneObjects().SelectMany(g => g.components).Where(type.IsInstanceOfType).ToList();
		}

		internal static void Register(GameObject g)
		{
			objects.Add(g);
			if (building > 0) built.Add(g);
		}

		internal static void KeepOnLoad(Object target)
		{
			var g = target as GameObject ?? (target as Component)?.gameObject;
			if (g != null) g.transform.root.gameObject.keepOnLoad = true;
		}

		static bool Live(GameObject g) { return !g.asset && building == 0 && g.activeInHierarchy; }

		internal static Component AddComponent(GameObject g, Type type)
		{
			if (type.IsAbstract || type.IsInterface) return null;
			foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
				foreach (var t in new[] { req.m_Type0, req.m_Type1, req.m_Type2 })
					if (t != null && !t.IsAbstract && g.GetComponent(t) == null) AddComponent(g, t);
			var c = Create(type);
			c.owner = g;
			InitSerialized(c, 0);
			g.components.Add(c);
			if (Live(g)) Wake(c);
			return c;
		}

		/// <summary>A script without a parameterless constructor is made as Unity makes it: its own constructor does not run, its bases' do.</summary>
		static Component Create(Type type)
		{
			const BindingFlags any = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
			var t = type;
			while (t.GetConstructor(any, null, Type.EmptyTypes, null) == null) t = t.BaseType;
			if (t == type) return (Component)Activator.CreateInstance(type, true);
			var c = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);
			t.GetConstructor(any, null, Type.EmptyTypes, null).Invoke(c, null);
			return (Component)c;
		}

		/// <summary>As Unity's serializer does, no serialized string, array, list or class field of a script stays null.</summary>
		static void InitSerialized(object o, int depth)
		{
			if (depth > 7) return;
			for (var t = o.GetType(); t != null && t.Assembly != engineAssembly && t != typeof(object); t = t.BaseType)
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					var ft = f.FieldType;
					if (f.IsNotSerialized || f.IsInitOnly || !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null || !Serializable(ft) || f.GetValue(o) != null) continue;
					if (ft == typeof(string)) f.SetValue(o, "");
					else if (ft.IsArray) f.SetValue(o, Array.CreateInstance(ft.GetElementType(), 0));
					else if (ft.IsGenericType) f.SetValue(o, Activator.CreateInstance(ft));
					else if (ft.IsClass && !ft.IsAbstract && !typeof(Object).IsAssignableFrom(ft) && ft.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
					{
						var value = Activator.CreateInstance(ft, true);
						InitSerialized(value, depth + 1);
						f.SetValue(o, value);
					}
				}
		}

		// ---------- lifecycle ----------

		static void Wake(Component c)
		{
			if (c.destroyed) return;
			if (!c.awoken) { c.awoken = true; Call(c, "Awake"); }
			if (!c.destroyed && c is Behaviour b && b.enabled && !c.enabledSent && c.owner.activeInHierarchy) { c.enabledSent = true; Call(c, "OnEnable"); }
		}

		static void Sleep(Component c)
		{
			if (c.enabledSent) { c.enabledSent = false; Call(c, "OnDisable"); }
		}

		static IEnumerable<GameObject> Subtree(GameObject g)
		{
			yield return g;
			foreach (var child in g.transform.children.ToList())
				foreach (var d in Subtree(child.gameObject)) yield return d;
		}

		internal static void ActivationChanged(GameObject g, bool wasActive)
		{
			if (g.asset || building > 0) return;
			bool now = g.activeInHierarchy;
			if (now == wasActive) return;
			foreach (var o in Subtree(g).ToList())
			{
				if (now && o.activeInHierarchy) foreach (var c in o.components.ToList()) Wake(c);
				if (!now)
				{
					foreach (var c in o.components.ToList()) Sleep(c);
					coroutines.RemoveAll(r => r.owner.gameObject == o);
				}
			}
		}

		internal static void EnabledChanged(Behaviour b)
		{
			if (b.owner == null || b.owner.asset || building > 0 || !b.owner.activeInHierarchy) return;
			if (b.enabled) Wake(b); else Sleep(b);
		}

		internal static void ParentChanged(GameObject g)
		{
			var parent = g.transform.parent;
			if (parent != null && parent.gameObject.asset && !g.asset)
				foreach (var o in Subtree(g).ToList()) { o.asset = true; objects.Remove(o); built.Remove(o); }
		}

		/// <summary>Runs the objects created while building (a scene, or a host's batch): Awake and OnEnable.</summary>
		internal static void EndBuild()
		{
			if (--building > 0) return;
			var list = built;
			built = new List<GameObject>();
			foreach (var g in list)
				if (!g.destroyed && g.activeInHierarchy)
					foreach (var c in g.components.ToList()) Wake(c);
		}

		// ---------- messages ----------

		internal static MethodInfo FindMessage(Type type, string name)
		{
			var key = (type, name);
			if (messageCache.TryGetValue(key, out var m)) return m;
			for (var t = type; t != null && t != typeof(Component); t = t.BaseType)
			{
				m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(x => x.Name == name);
				if (m != null) break;
			}
			messageCache[key] = m;
			return m;
		}

		/// <summary>Calls a message method by name, on any access level; returns false when there is none.</summary>
		internal static bool Call(Component c, string name, params object[] args)
		{
			var m = FindMessage(c.GetType(), name);
			if (m == null) return false;
			var ps = m.GetParameters();
			object[] pass = ps.Length == 0 ? null : ps.Select((p, i) => i < args.Length ? args[i] : (p.HasDefaultValue ? p.DefaultValue : null)).ToArray();
			try
			{
				var result = m.Invoke(c, pass);
				if (result is IEnumerator e && c is MonoBehaviour mb) StartCoroutine(mb, e);
			}
			catch (TargetInvocationException ex) { Report(ex.InnerException); }
			catch (ArgumentException ex) { Report(ex); }
			return true;
		}

		internal static void Report(Exception ex)
		{
			Host.exceptions.Add(ex);
			Debug.LogError(ex.GetType().Name + ": " + ex.Message + " " + (ex.StackTrace ?? "").Split('\n').FirstOrDefault()?.Trim());
		}

		internal static void Send(IEnumerable<GameObject> targets, string name, object value, SendMessageOptions options)
		{
			bool received = false;
			foreach (var g in targets.ToList())
			{
				if (!g.activeInHierarchy) continue;
				foreach (var c in g.components.ToList())
					if (!c.destroyed && (value == null ? Call(c, name) : Call(c, name, value))) received = true;
			}
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + name + " has no receiver!");
		}

		internal static void Broadcast(string name, params object[] args)
		{
			foreach (var g in SceneObjects())
				foreach (var c in g.components.ToList())
					if (!c.destroyed && g.activeInHierarchy && (!(c is Behaviour b) || b.enabled)) Call(c, name, args);
		}

		// ---------- Instantiate / Destroy ----------

		internal static Object Instantiate(Object original, Vector3? position, Quaternion? rotation, Transform parent)
		{
			if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			var sourceObject = original as GameObject ?? ((Component)original).gameObject;
			var map = new Dictionary<Object, Object>();
			var copy = CloneObject(sourceObject, map);
			foreach (var pair in map.ToList())
				if (pair.Key is Component from && !(from is Transform)) CopyFields(from, (Component)pair.Value, map);
			copy.name = sourceObject.name + "(Clone)";
			if (parent != null) copy.transform.SetParent(parent, false);
			if (position.HasValue) copy.transform.position = position.Value;
			if (rotation.HasValue) copy.transform.rotation = rotation.Value;
			if (building == 0 && copy.activeInHierarchy)
				foreach (var g in Subtree(copy).ToList())
					if (g.activeInHierarchy) foreach (var c in g.components.ToList()) Wake(c);
			return map[original];
		}

		static GameObject CloneObject(GameObject source, Dictionary<Object, Object> map)
		{
			var copy = new GameObject(source.name) { tag = source.tag, layer = source.layer };
			copy.active = source.active;
			map[source] = copy;
			map[source.transform] = copy.transform;
			copy.transform.localPosition = source.transform.localPosition;
			copy.transform.localRotation = source.transform.localRotation;
			copy.transform.localScale = source.transform.localScale;
			foreach (var c in source.components)
			{
				if (c is Transform) continue;
				var n = Create(c.GetType());
				n.owner = copy;
				copy.components.Add(n);
				map[c] = n;
			}
			foreach (var child in source.transform.children)
			{
				var childCopy = CloneObject(child.gameObject, map);
				childCopy.transform.SetParent(copy.transform, false);
			}
			return copy;
		}

		static readonly Assembly engineAssembly = typeof(Engine).Assembly;

		static void CopyFields(object from, object to, Dictionary<Object, Object> map)
		{
			for (var t = from.GetType(); t != null && t != typeof(Component) && t != typeof(object); t = t.BaseType)
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					bool engineField = t.Assembly == engineAssembly;
					if (f.IsNotSerialized || f.IsInitOnly && !engineField) continue;
					if (!engineField && !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
					var value = f.GetValue(from);
					if (engineField || Serializable(f.FieldType)) f.SetValue(to, CloneValue(value, map, engineField));
				}
		}

		static bool Serializable(Type t)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
			if (t.IsArray) return Serializable(t.GetElementType());
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0]);
			if (t.Assembly == engineAssembly && (t.IsValueType || t.IsSerializable)) return true;
			return t.IsSerializable && !typeof(Delegate).IsAssignableFrom(t) && !t.IsGenericType && !t.IsInterface;
		}

		static object CloneValue(object value, Dictionary<Object, Object> map, bool engineField)
		{
			switch (value)
			{
				case null: return null;
				case Object o: return map.TryGetValue(o, out var mapped) ? mapped : o;
				case string _: return value;
				case Array a:
					var arr = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
					for (int i = 0; i < a.Length; i++) arr.SetValue(CloneValue(a.GetValue(i), map, engineField), i);
					return arr;
				case IList list when value.GetType().IsGenericType:
					var copy = (IList)Activator.CreateInstance(value.GetType());
					foreach (var item in list) copy.Add(CloneValue(item, map, engineField));
					return copy;
				case IDictionary dict when engineField:
					var d = (IDictionary)Activator.CreateInstance(value.GetType());
					foreach (DictionaryEntry e in dict) d[e.Key] = CloneValue(e.Value, map, engineField);
					return d;
				case Delegate _: return engineField ? value : null;
			}
			var type = value.GetType();
			if (type.IsPrimitive || type.IsEnum || type.Assembly == engineAssembly && type.IsValueType) return value;
			if (!type.IsSerializable && !engineField) return null;
			object result = type.IsValueType ? value : (type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
				? Activator.CreateInstance(type, true) : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type));
			for (var t = type; t != null && t != typeof(object); t = t.BaseType)
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!f.IsNotSerialized) f.SetValue(result, CloneValue(f.GetValue(value), map, engineField || t.Assembly == engineAssembly));
			return result;
		}

		internal static void ScheduleDestroy(Object obj, float delay)
		{
			pendingDestroy.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj.destroyed) return;
			if (obj is GameObject g)
			{
				var parent = g.transform.parent;
				DestroyTree(g, g.activeInHierarchy);
				if (parent != null) parent.children.Remove(g.transform);
			}
			else if (obj is Transform) Debug.LogError("Can't destroy Transform component.");
			else if (obj is Component c)
			{
				Sleep(c);
				if (c.awoken) Call(c, "OnDestroy");
				c.destroyed = true;
				c.owner.components.Remove(c);
				coroutines.RemoveAll(r => r.owner == c);
			}
			else obj.destroyed = true;
		}

		/// <summary>An object goes before its children, so its OnDestroy still finds them (and may let them go);
		/// it stays whole until all of its OnDestroy calls have run.</summary>
		static void DestroyTree(GameObject o, bool live)
		{
			var components = o.components.ToList();
			foreach (var c in components)
			{
				if (live) Sleep(c);
				if (c.awoken && !o.asset) Call(c, "OnDestroy");
			}
			foreach (var c in components) c.destroyed = true;
			o.destroyed = true;
			objects.Remove(o);
			coroutines.RemoveAll(r => r.owner.gameObject == o);
			foreach (var child in o.transform.children.ToList()) DestroyTree(child.gameObject, live);
		}

		static void RunDestroys()
		{
			var due = pendingDestroy.Where(p => p.Value <= Time.time).ToList();
			foreach (var p in due) pendingDestroy.Remove(p);
			foreach (var p in due) DestroyNow(p.Key);
		}

		// ---------- coroutines ----------

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			var co = new Coroutine { owner = owner };
			co.stack.Push(routine);
			if (!owner.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				co.done = true;
				return co;
			}
			coroutines.Add(co);
			Advance(co);
			return co;
		}

		/// <summary>Moves a coroutine on until it waits for something that is not yet there.</summary>
		static void Advance(Coroutine co)
		{
			co.waiting = null;
			co.advancedFrame = Time.frameCount;
			while (co.stack.Count > 0 && !co.done)
			{
				var top = co.stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception ex) { Report(ex); co.done = true; break; }
				if (!more) { co.stack.Pop(); continue; }
				var y = top.Current;
				if (y is IEnumerator nested) { co.stack.Push(nested); continue; }
				if (y is Coroutine other && other.done) continue;
				if (y is AsyncOperation op && op.isDone) continue;
				if (y is WaitForSeconds w) co.resumeAt = Time.time + w.seconds;
				co.waiting = y ?? new object();
				return;
			}
			co.done = true;
			coroutines.Remove(co);
		}

		static void RunCoroutines(bool endOfFrame)
		{
			foreach (var co in coroutines.ToList())
			{
				if (co.done || co.waiting == null || !co.owner || !co.owner.gameObject.activeInHierarchy) continue;
				var y = co.waiting;
				if (y is WaitForEndOfFrame != endOfFrame) continue;
				if (y is WaitForFixedUpdate) continue;
				if (y is WaitForSeconds && Time.time < co.resumeAt) continue;
				if (y is Coroutine other && !other.done) continue;
				if (y is AsyncOperation op && !op.isDone) continue;
				// What waits since this frame (null, seconds) goes on from the next frame.
				if (!endOfFrame && co.advancedFrame == Time.frameCount) continue;
				Advance(co);
			}
		}

		static void RunFixedCoroutines()
		{
			foreach (var co in coroutines.ToList())
				if (!co.done && co.waiting is WaitForFixedUpdate && co.owner && co.owner.gameObject.activeInHierarchy) Advance(co);
		}

		// ---------- the frame ----------

		static void RunStarts()
		{
			foreach (var g in SceneObjects())
				foreach (var c in g.components.ToList())
					if (c is MonoBehaviour mb && !mb.destroyed && !mb.started && mb.awoken && mb.enabled && g.activeInHierarchy)
					{
						mb.started = true;
						Call(mb, "Start");
					}
		}

		static void RunMessage(string name)
		{
			foreach (var g in SceneObjects())
				foreach (var c in g.components.ToList())
					if (c is MonoBehaviour mb && !mb.destroyed && mb.started && mb.enabled && g.activeInHierarchy) Call(mb, name);
		}

		/// <summary>
		/// Unlike Unity's player loop, this frame sends no rendering callbacks such as OnPreRender
		/// or OnRenderObject.
		/// </summary>
		internal static void Frame()
		{
			RunLoads();
			Time.BeginFrame();
			Input.BeginFrame();
			RunStarts();
			while (Time.fixedTime + Time.fixedDeltaTime <= Time.time + 1e-5f)
			{
				Time.BeginFixed();
				RunMessage("FixedUpdate");
				Physics2D.Step(Time.fixedDeltaTime);
				RunFixedCoroutines();
				Time.EndFixed();
			}
			RunStarts();
			RunMessage("Update");
			RunCoroutines(false);
			RunMessage("LateUpdate");
			GUILayout.shown.Clear();
			// OnGUI runs once a frame in this stub, while Unity calls it once per GUI event, at
			// least once for layout and once for repaint.
			RunMessage("OnGUI");
			Camera.CheckVisibility();
			RunDestroys();
			RunCoroutines(true);
		}

		// ---------- scenes ----------

		internal static void RunLoads()
		{
			while (pendingLoads.Count > 0)
			{
				var load = pendingLoads[0];
				pendingLoads.RemoveAt(0);
				var scene = SceneManager.Registered(load.Key);
				if (load.Value == LoadSceneMode.Single)
				{
					foreach (var g in objects.Where(o => o.transform.parent == null && !o.keepOnLoad).ToList()) DestroyNow(g);
					pendingDestroy.RemoveAll(p => !p.Key);
					activeScene = scene.index;
				}
				building++;
				try { scene.build(); }
				catch (Exception ex) { Report(ex); }
				finally { EndBuild(); }
				if (load.Value == LoadSceneMode.Single) Broadcast("OnLevelWasLoaded", scene.index);
				foreach (var op in SceneManager.operations.Where(o => o.sceneName == scene.name).ToList()) { op.isDone = true; op.progress = 1f; SceneManager.operations.Remove(op); }
			}
		}
	}
}
