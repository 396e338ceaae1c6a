// Stand-in for the Unity engine's player loop, which is not rebuilt here: the host side that a
// test or the host program drives. One Frame() call runs messages, Start, FixedUpdate, the trigger
// and collision messages, Update, coroutines, end-of-frame work, pending destroys and a pending
// level load. Physics sends messages only: rigid-body motion (forces, falling, pushing) is not
// simulated, so nothing moves a rigid body but the scripts.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Engine state lives in static lists and dictionaries shared by every test until Engine.Reset
	/// clears them. Frames advance only when the host calls Frame, with a fixed time step, not on a
	/// clock of their own. Contact messages come from overlapping boxes.
	/// </summary>
	public sealed class Coroutine
	{
		internal IEnumerator body;
		internal MonoBehaviour owner;
		internal object waitFor;
		internal int frame;
		internal float since;
		internal bool done;
	}

	public static class Engine
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<Coroutine> routines = new List<Coroutine>();
		static readonly List<KeyValuePair<Object, float>> doomed = new List<KeyValuePair<Object, float>>();
		static readonly List<Action> messages = new List<Action>();
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		static string levelToLoad;
		static Dictionary<KeyValuePair<Collider, Collider>, bool> touching = new Dictionary<KeyValuePair<Collider, Collider>, bool>();

		/// <summary>Exceptions thrown by the scripts: logged and kept, and the frame goes on, as in Unity.</summary>
		public static readonly List<Exception> errors = new List<Exception>();

		/// <summary>Forgets the whole scene and the engine's state (for a new test or a new start).</summary>
		public static void Reset()
		{
			foreach (GameObject go in objects) { go.destroyed = true; foreach (Component c in go.components) c.destroyed = true; }
			objects.Clear(); routines.Clear(); doomed.Clear(); messages.Clear(); scenes.Clear(); errors.Clear(); touching.Clear();
			levelToLoad = null;
			Time.Reset(); Input.Reset(); Application.Reset(); Screen.Reset(); PlayerPrefs.Reset(); Debug.logs.Clear();
			QualitySettings.level = 0; Handheld.moviesPlayed.Clear(); Social.Reset();
		}

		/// <summary>Scenes in build order, and the builder that makes each one's objects when it loads.</summary>
		public static void AddScene(string name, Action builder)
		{
			List<string> names = new List<string>(Application.sceneNames);
			if (!names.Contains(name)) names.Add(name);
			Application.sceneNames = names.ToArray();
			scenes[name] = builder;
		}
		/// <summary>Loads a scene at once, as the engine does with the first scene.</summary>
		public static void LoadScene(string name) { Application.LoadLevel(name); LoadPendingLevel(); }

		/// <summary>Keeps the object out of the scene: it is found, updated or started only through copies.</summary>
		public static GameObject MakePrefab(GameObject go) { go.prefab = true; return go; }

		internal static IEnumerable<GameObject> Live()
		{
			foreach (GameObject go in objects.ToArray())
				if (go.InScene) yield return go;
		}
		static List<MonoBehaviour> Behaviours()
		{
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (GameObject go in Live())
				foreach (Component c in go.components.ToArray())
					if (c is MonoBehaviour && !c.destroyed) list.Add((MonoBehaviour)c);
			return list;
		}
		static bool Runs(MonoBehaviour m) { return !m.destroyed && m.isEnabled && m.go.InScene && m.go.activeInHierarchy; }

		public static void Frames(int count) { for (int i = 0; i < count; i++) Frame(); }
		public static void RunFor(float seconds) { float end = Time.time + seconds; while (Time.time < end) Frame(); }

		public static void Frame()
		{
			Time.frameCount++;
			Time.time += Time.frameDeltaTime;
			Time.deltaTime = Time.frameDeltaTime;
			Action[] queued = messages.ToArray();
			messages.Clear();
			foreach (Action a in queued) Guard(a);
			foreach (MonoBehaviour m in Behaviours())
				if (m.go.activeInHierarchy) Awaken(m);
			foreach (MonoBehaviour m in Behaviours())
				if (Runs(m) && !m.started)
				{
					m.started = true;
					object r = Call(m, "Start", null);
					if (r is IEnumerator) StartCoroutine(m, (IEnumerator)r);
				}
			// FixedUpdate runs exactly once per frame here, with deltaTime set to fixedDeltaTime,
			// while Unity runs it zero or more times per frame as real time requires.
			Time.deltaTime = Time.fixedDeltaTime;
			Each("FixedUpdate");
			SendContacts();
			Time.deltaTime = Time.frameDeltaTime;
			// No LateUpdate or OnGUI message is ever sent, unlike Unity, which calls LateUpdate
			// after Update every frame.
			Each("Update");
			foreach (GameObject go in Live())
				foreach (Component c in go.components)
					if (c is Animation && go.activeInHierarchy) ((Animation)c).Advance(Time.deltaTime);
			RunRoutines(false);
			RunRoutines(true);
			LoadPendingLevel();
			for (int i = 0; i < doomed.Count; i++)
				if (doomed[i].Value <= Time.time) { Object o = doomed[i].Key; doomed.RemoveAt(i--); DestroyNow(o); }
			Input.EndFrame();
		}

		/// <summary>Calls the message on the behaviours running when the phase starts (not on those a
		/// script switches on during it).</summary>
		static void Each(string message)
		{
			List<MonoBehaviour> running = Behaviours().FindAll(m => Runs(m) && m.started);
			foreach (MonoBehaviour m in running) if (Runs(m)) Call(m, message, null);
		}

		/// <summary>Queues a call for the start of the next frame, the way a native plugin's message arrives.</summary>
		public static void Post(Action message) { messages.Add(message); }

		static void Guard(Action a)
		{
			try { a(); }
			catch (Exception e)
			{
				if (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
				errors.Add(e);
				Debug.LogError(e.ToString());
			}
		}

		/// <summary>Calls a message by name (public or not), as the engine does; returns what it returned.</summary>
		internal static object Call(MonoBehaviour m, string method, object arg)
		{
			Type type = m.GetType();
			string key = type.FullName + "." + method + (arg == null ? "" : "/1");
			MethodInfo mi;
			if (!methods.TryGetValue(key, out mi))
			{
				for (Type t = type; t != null && mi == null; t = t.BaseType)
					foreach (MethodInfo cand in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (cand.Name == method && cand.GetParameters().Length == (arg == null ? 0 : 1)) { mi = cand; break; }
				methods[key] = mi;
			}
			if (mi == null) return null;
			object result = null;
			Guard(() => result = mi.Invoke(m, arg == null ? null : new object[] { arg }));
			return result;
		}

		internal static void Awaken(Component c)
		{
			MonoBehaviour m = c as MonoBehaviour;
			if (m == null || m.awoken) return;
			m.awoken = true;
			Call(m, "Awake", null);
			if (m.isEnabled && !m.destroyed) { m.enableCalled = true; Call(m, "OnEnable", null); }
		}

		internal static void SetEnabled(Behaviour b, bool value)
		{
			b.isEnabled = value;
			MonoBehaviour m = b as MonoBehaviour;
			if (m == null || !m.awoken || !m.go.activeInHierarchy || m.enableCalled == value) return;
			m.enableCalled = value;
			Call(m, value ? "OnEnable" : "OnDisable", null);
		}

		internal static void ActivationChanged(GameObject go, bool active)
		{
			foreach (Component c in go.components.ToArray())
			{
				MonoBehaviour m = c as MonoBehaviour;
				if (m == null || !go.InScene) continue;
				if (active && !m.awoken) Awaken(m);
				else if (m.awoken && m.isEnabled && m.enableCalled != active) { m.enableCalled = active; Call(m, active ? "OnEnable" : "OnDisable", null); }
			}
			foreach (Transform child in go.transform.children.ToArray())
				if (child.gameObject.activeSelf) ActivationChanged(child.gameObject, active);
		}

		// ---- trigger and collision messages ----
		/// <summary>Pairs of enabled colliders on active objects whose world boxes overlap: where either
		/// is a trigger, OnTriggerEnter, then OnTriggerStay, then OnTriggerExit once they part; where
		/// neither is and one has a Rigidbody, OnCollisionEnter, then OnCollisionStay. Both objects'
		/// scripts get the message, each with the other's collider (or a Collision naming it).</summary>
		static void SendContacts()
		{
			List<Collider> colliders = new List<Collider>();
			List<Bounds> boxes = new List<Bounds>();
			foreach (GameObject go in Live())
				if (go.activeInHierarchy)
					foreach (Component c in go.components)
						if (c is Collider && ((Collider)c).enabled && !c.destroyed) { colliders.Add((Collider)c); boxes.Add(((Collider)c).bounds); }
			Dictionary<KeyValuePair<Collider, Collider>, bool> now = new Dictionary<KeyValuePair<Collider, Collider>, bool>();
			for (int i = 0; i < colliders.Count; i++)
				for (int j = i + 1; j < colliders.Count; j++)
				{
					Collider a = colliders[i], b = colliders[j];
					bool trigger = a.isTrigger || b.isTrigger;
					// A trigger pair reports here even when neither object has a Rigidbody,
					// whereas Unity sends trigger messages only when at least one of the two has
					// one.
					if (a.go == b.go || !Overlap(boxes[i], boxes[j]) || (!trigger && a.rigidbody == null && b.rigidbody == null)) continue;
					// Colliders come in the scene's order, so a pair is always (earlier, later).
					KeyValuePair<Collider, Collider> pair = new KeyValuePair<Collider, Collider>(a, b);
					now[pair] = trigger;
					Contact(a, b, trigger ? "OnTrigger" : "OnCollision", touching.ContainsKey(pair) ? "Stay" : "Enter");
				}
			// Only trigger pairs get an Exit message, and Unity's OnCollisionExit is never sent.
			foreach (KeyValuePair<KeyValuePair<Collider, Collider>, bool> old in touching)
			{
				Collider a = old.Key.Key, b = old.Key.Value;
				if (old.Value && a && b && !now.ContainsKey(old.Key))
					Contact(a, b, "OnTrigger", "Exit");
			}
			touching = now;
		}
		static bool Overlap(Bounds a, Bounds b)
		{
			return a.min.x < b.max.x && a.max.x > b.min.x && a.min.y < b.max.y && a.max.y > b.min.y && a.min.z < b.max.z && a.max.z > b.min.z;
		}
		static void Contact(Collider a, Collider b, string kind, string phase)
		{
			if (kind == "OnTrigger") { a.go.SendMessage(kind + phase, b); b.go.SendMessage(kind + phase, a); }
			else { a.go.SendMessage(kind + phase, new Collision(b.go)); b.go.SendMessage(kind + phase, new Collision(a.go)); }
		}

		// ---- coroutines ----
		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator body)
		{
			Coroutine co = new Coroutine { body = body, owner = owner };
			routines.Add(co);
			Step(co);
			return co;
		}
		internal static void StopCoroutines(MonoBehaviour owner)
		{
			foreach (Coroutine co in routines) if (co.owner == owner) co.done = true;
		}
		static void Step(Coroutine co)
		{
			bool more = false;
			Guard(() => more = co.body.MoveNext());
			if (!more) { co.done = true; routines.Remove(co); return; }
			co.waitFor = co.body.Current;
			co.frame = Time.frameCount;
			co.since = Time.time;
		}
		static void RunRoutines(bool endOfFrame)
		{
			foreach (Coroutine co in routines.ToArray())
			{
				if (co.done || co.owner.destroyed || !co.owner.go.InScene || !co.owner.go.activeInHierarchy) { co.done = true; routines.Remove(co); continue; }
				object w = co.waitFor;
				bool ready;
				if (w is WaitForEndOfFrame) ready = endOfFrame;
				else if (endOfFrame || co.frame == Time.frameCount) ready = false;
				else if (w is WaitForSeconds) ready = Time.time >= co.since + ((WaitForSeconds)w).seconds;
				else if (w is WWW) ready = ((WWW)w).isDone;
				else if (w is Coroutine) ready = ((Coroutine)w).done;
				else ready = true;
				if (!ready) continue;
				Step(co);
			}
		}

		// ---- destroying and loading ----
		internal static void ScheduleDestroy(Object obj, float when)
		{
			if ((object)obj != null) doomed.Add(new KeyValuePair<Object, float>(obj, when));
		}
		static void DestroyNow(Object obj)
		{
			if (obj.destroyed) return;
			GameObject go = obj as GameObject;
			if (go == null)
			{
				Component c = (Component)obj;
				Disable(c);
				c.destroyed = true;
				c.go.components.Remove(c);
				return;
			}
			foreach (Transform child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
			foreach (Component c in go.components) Disable(c);
			foreach (Component c in go.components) c.destroyed = true;
			go.destroyed = true;
			if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
			objects.Remove(go);
		}
		static void Disable(Component c)
		{
			MonoBehaviour m = c as MonoBehaviour;
			if (m != null && m.enableCalled) { m.enableCalled = false; Call(m, "OnDisable", null); }
		}

		internal static void RequestLevel(string name) { levelToLoad = name; }
		static void LoadPendingLevel()
		{
			if (levelToLoad == null) return;
			string name = levelToLoad;
			levelToLoad = null;
			foreach (GameObject go in objects.ToArray())
				if (go.transform.parent == null && !go.keep && !go.prefab) DestroyNow(go);
			routines.RemoveAll(co => co.owner.destroyed);
			Application.loadedLevelName = name;
			Application.loadedLevel = Array.IndexOf(Application.sceneNames, name);
			Action builder;
			if (scenes.TryGetValue(name, out builder)) builder();
		}

		// ---- instantiating ----
		internal static Object Instantiate(Object original, Vector3? position, Quaternion? rotation)
		{
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			Dictionary<object, object> map = new Dictionary<object, object>();
			GameObject copy = CloneTree(source, null, map);
			foreach (object o in map.Values)
				if (o is Component && !(o is Transform)) Repoint(o, map);
			copy.name = source.name + "(Clone)";
			copy.transform.position = position ?? source.transform.position;
			copy.transform.rotation = rotation ?? source.transform.rotation;
			AwakenTree(copy);
			return (Object)map[original];
		}
		static GameObject CloneTree(GameObject source, Transform parent, Dictionary<object, object> map)
		{
			GameObject copy = new GameObject(source.name);
			copy.layer = source.layer;
			copy.tag = source.tag;
			copy.active = source.active;
			map[source] = copy;
			map[source.transform] = copy.transform;
			if (parent != null) { copy.transform.parent = parent; }
			copy.transform.localPosition = source.transform.localPosition;
			copy.transform.localRotation = source.transform.localRotation;
			copy.transform.localScale = source.transform.localScale;
			foreach (Component c in source.components)
				if (!(c is Transform) && !c.destroyed)
				{
					Component cc = c.CloneFor(copy);
					copy.components.Add(cc);
					map[c] = cc;
				}
			foreach (Transform child in source.transform.children.ToArray()) CloneTree(child.gameObject, copy.transform, map);
			return copy;
		}
		/// <summary>
		/// Only fields holding an Object or an Object array are pointed at the copies, so a List of
		/// objects still refers to the original hierarchy, unlike Unity, which remaps serialized
		/// lists too.
		/// </summary>
		static void Repoint(object component, Dictionary<object, object> map)
		{
			for (Type t = component.GetType(); t != typeof(Component) && t != null; t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					object v = f.GetValue(component);
					object mapped;
					if (v is Object && map.TryGetValue(v, out mapped)) f.SetValue(component, mapped);
					else if (v is Object[])
					{
						Array a = (Array)((Array)v).Clone();
						for (int i = 0; i < a.Length; i++)
							if (a.GetValue(i) != null && map.TryGetValue(a.GetValue(i), out mapped)) a.SetValue(mapped, i);
						f.SetValue(component, a);
					}
				}
		}
		static void AwakenTree(GameObject go)
		{
			if (!go.activeInHierarchy) return;
			foreach (Component c in go.components.ToArray()) Awaken(c);
			foreach (Transform child in go.transform.children.ToArray()) AwakenTree(child.gameObject);
		}
	}
}
