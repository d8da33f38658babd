// Stand-in for the Unity player loop: the driver the host and the tests call, and the engine core under it
// (live objects, the lifecycle messages, coroutines, Invoke timers and destroys).
//
// How a frame (Simulation.Step) is ordered, as in Unity:
//   1. time moves on by FrameTime (Time.deltaTime = FrameTime * timeScale); key presses set since the last frame take effect
//   2. Start for behaviours enabled since the last frame (Awake/OnEnable already ran when they were added/instantiated/activated)
//   3. fixed steps while the fixed clock is behind Time.time: FixedUpdate, 2D physics (trigger/collision messages), WaitForFixedUpdate
//   4. Update
//   5. coroutines waiting on `yield return null` / WaitForSeconds (scaled time) / a finished coroutine
//   6. LateUpdate
//   7. Invoke / InvokeRepeating timers that are due (scaled time)
//   8. coroutines waiting on WaitForEndOfFrame
//   9. destroys (Destroy(obj) and Destroy(obj, t) that are due): OnDisable, OnDestroy, then the object equals null
//  10. a level asked for with Application.LoadLevel: every object not marked DontDestroyOnLoad is destroyed
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
	public static class Simulation
	{
		/// <summary>
		/// Unity measures each frame's real duration; here every Step moves time on by exactly this
		/// value, so runs repeat exactly.
		/// </summary>
		public static float FrameTime = 1f / 60f;

		// One frame.
		public static void Step()
		{
			Time.BeginFrame(FrameTime);
			Input.BeginFrame();
			Engine.RunStarts();
			if (Time.timeValue - Time.fixedTimeValue > Time.maximumDeltaTime) Time.fixedTimeValue = Time.timeValue - Time.maximumDeltaTime;
			while (Time.fixedTimeValue + Time.fixedDeltaTime <= Time.timeValue + 1E-05f)
			{
				Time.fixedTimeValue += Time.fixedDeltaTime;
				Time.inFixedStep = true;
				Engine.RunStarts();
				Engine.RunPhase(Phase.FixedUpdate);
				Physics2D.Simulate(Time.fixedDeltaTime);
				Coroutines.RunFixed();
				Time.inFixedStep = false;
			}
			Engine.RunStarts();
			Engine.RunPhase(Phase.Update);
			Coroutines.RunFrame();
			Engine.RunStarts();
			Engine.RunPhase(Phase.LateUpdate);
			Invokes.Run();
			Coroutines.RunEndOfFrame();
			Engine.ProcessDestroys();
			Application.ProcessLevelLoad();
			Coroutines.Compact();
		}

		public static void Run(float seconds)
		{
			// Unity has no such call. The small subtraction keeps float error from adding a frame:
			// Run(1f) at 1/60 gives 59.9999, which rounds up to 60 Steps, not 61.
			int frames = Mathf.CeilToInt(seconds / FrameTime - 1E-04f);
			for (int i = 0; i < frames; i++) Step();
		}

		// Destroys every object (DontDestroyOnLoad ones too), time back to 0, timeScale 1: a clean start for tests.
		public static void Reset()
		{
			foreach (GameObject go in Engine.objects.ToArray())
				if (!go.destroyed && !go.isAsset && go.transform.parentT == null) Engine.DestroyNow(go);
			foreach (GameObject go in Engine.objects.ToArray()) go.destroyed = true;
			Engine.objects.Clear();
			Engine.behaviours.Clear();
			Engine.startQueue.Clear();
			Engine.pendingDestroys.Clear();
			Engine.delayedDestroys.Clear();
			Coroutines.all.Clear();
			Coroutines.endOfFrameDone = false;
			Invokes.list.Clear();
			Resources.ClearCache();
			Physics2D.ResetState();
			Input.ResetState();
			Time.ResetState();
			Application.ResetState();
			Random.InitState(0);
		}

		// Live root objects of the scene, in creation order.
		public static IList<GameObject> SceneObjects
		{
			get
			{
				List<GameObject> l = new List<GameObject>();
				foreach (GameObject go in Engine.objects) if (!go.destroyed && !go.isAsset && go.transform.parentT == null) l.Add(go);
				return l;
			}
		}
	}

	internal enum Phase { FixedUpdate, Update, LateUpdate }

	internal static class Engine
	{
		internal static List<GameObject> objects = new List<GameObject>();          // every GameObject not destroyed, in creation order
		internal static List<MonoBehaviour> behaviours = new List<MonoBehaviour>(); // every MonoBehaviour not destroyed, in creation order
		internal static List<MonoBehaviour> startQueue = new List<MonoBehaviour>();
		internal static List<Object> pendingDestroys = new List<Object>();
		internal static List<KeyValuePair<Object, float>> delayedDestroys = new List<KeyValuePair<Object, float>>();
		internal static bool buildingAsset;   // new GameObjects are assets (prefab loading, placeholders)
		internal static int suspend;          // lifecycle held back while a copy is being built

		// --- lifecycle ---
		internal static void ComponentAdded(Component c)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null) behaviours.Add(mb);
			Collider2D col = c as Collider2D;
			if (col != null) Physics2D.colliders.Add(col);
			if (suspend == 0 && c.go.liveActive) Activate(c);
		}

		static void Activate(Component c)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb == null || mb.destroyed) return;
			if (!mb.awoken)
			{
				mb.awoken = true;
				Call(mb, "Awake");
				if (mb.destroyed || !mb.go.liveActive) return;
			}
			if (mb.enabledFlag && !mb.onEnableCalled)
			{
				mb.onEnableCalled = true;
				QueueStart(mb);
				Call(mb, "OnEnable");
			}
		}

		static void Deactivate(Component c)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb == null) return;
			Coroutines.Stop(mb, co => true);
			if (mb.onEnableCalled) { mb.onEnableCalled = false; Call(mb, "OnDisable"); }
		}

		internal static void EnabledChanged(Behaviour b)
		{
			MonoBehaviour mb = b as MonoBehaviour;
			if (mb == null || mb.destroyed || suspend > 0 || !mb.awoken || !mb.go.liveActive) return;
			if (mb.enabledFlag && !mb.onEnableCalled) { mb.onEnableCalled = true; QueueStart(mb); Call(mb, "OnEnable"); }
			else if (!mb.enabledFlag && mb.onEnableCalled) { mb.onEnableCalled = false; Call(mb, "OnDisable"); }
		}

		static void QueueStart(MonoBehaviour mb)
		{
			if (mb.started || mb.startQueued) return;
			mb.startQueued = true;
			startQueue.Add(mb);
		}

		internal static void RunStarts()
		{
			while (startQueue.Count > 0)
			{
				MonoBehaviour[] list = startQueue.ToArray();
				startQueue.Clear();
				foreach (MonoBehaviour mb in list)
				{
					mb.startQueued = false;
					if (mb.destroyed || mb.started || !mb.onEnableCalled) continue;
					mb.started = true;
					Call(mb, "Start");
				}
			}
		}

		internal static void RunPhase(Phase phase)
		{
			string name = phase == Phase.Update ? "Update" : (phase == Phase.LateUpdate ? "LateUpdate" : "FixedUpdate");
			foreach (MonoBehaviour mb in behaviours.ToArray())
				if (!mb.destroyed && mb.started && mb.onEnableCalled) Call(mb, name);
		}

		// Brings the components of go and its children in line with their activeInHierarchy (Awake/OnEnable or OnDisable).
		internal static void RefreshActive(GameObject go)
		{
			if (suspend > 0 || go.destroyed) return;
			bool now = go.activeInHierarchy;
			if (now != go.liveActive)
			{
				go.liveActive = now;
				foreach (Component c in go.components.ToArray())
				{
					if (go.liveActive != now) break;
					if (now) Activate(c); else Deactivate(c);
				}
			}
			foreach (Transform ch in go.transform.children.ToArray()) RefreshActive(ch.go);
		}

		internal static void ParentChanged(Transform t)
		{
			if (t.go.isAsset && t.parentT != null && !t.parentT.go.isAsset) MarkScene(t.go);
			RefreshActive(t.go);
		}
		static void MarkScene(GameObject go)
		{
			go.isAsset = false;
			foreach (Transform ch in go.transform.children) MarkScene(ch.go);
		}

		// --- destroying ---
		internal static void ProcessDestroys()
		{
			for (int i = 0; i < delayedDestroys.Count; i++)
			{
				if (delayedDestroys[i].Value > Time.time) continue;
				if (!pendingDestroys.Contains(delayedDestroys[i].Key)) pendingDestroys.Add(delayedDestroys[i].Key);
				delayedDestroys.RemoveAt(i--);
			}
			while (pendingDestroys.Count > 0)
			{
				Object[] list = pendingDestroys.ToArray();
				pendingDestroys.Clear();
				foreach (Object o in list) DestroyNow(o);
			}
		}

		internal static void DestroyNow(Object obj)
		{
			if ((object)obj == null || obj.destroyed) return;
			GameObject go = obj as GameObject;
			if (go != null)
			{
				List<GameObject> all = new List<GameObject>();
				Subtree(go, all);
				foreach (GameObject g in all)
					if (g.liveActive) { g.liveActive = false; foreach (Component c in g.components.ToArray()) Deactivate(c); }
				foreach (GameObject g in all)
					foreach (Component c in g.components.ToArray())
					{
						MonoBehaviour mb = c as MonoBehaviour;
						if (mb != null && mb.awoken && !mb.destroyed) Call(mb, "OnDestroy");
					}
				if (go.transform.parentT != null) go.transform.parentT.children.Remove(go.transform);
				foreach (GameObject g in all)
				{
					foreach (Component c in g.components) Forget(c);
					g.destroyed = true;
					objects.Remove(g);
				}
				return;
			}
			Component comp = obj as Component;
			if (comp != null)
			{
				if (comp is Transform) { Debug.LogError("Can't destroy Transform component of '" + comp.name + "'."); return; }
				MonoBehaviour mb = comp as MonoBehaviour;
				if (mb != null)
				{
					Deactivate(mb);
					if (mb.awoken) Call(mb, "OnDestroy");
				}
				Forget(comp);
				comp.go.components.Remove(comp);
				return;
			}
			obj.destroyed = true;
		}

		static void Forget(Component c)
		{
			c.destroyed = true;
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null)
			{
				Coroutines.Stop(mb, co => true);
				Invokes.Cancel(mb, null);
				behaviours.Remove(mb);
			}
			Collider2D col = c as Collider2D;
			if (col != null) Physics2D.colliders.Remove(col);
		}

		static void Subtree(GameObject go, List<GameObject> into)
		{
			into.Add(go);
			foreach (Transform ch in go.transform.children) Subtree(ch.go, into);
		}

		// --- calling methods by name (private and inherited ones too, as Unity does) ---
		static Dictionary<Type, Dictionary<string, MethodInfo[]>> methodCache = new Dictionary<Type, Dictionary<string, MethodInfo[]>>();

		static MethodInfo[] Methods(Type type, string name)
		{
			Dictionary<string, MethodInfo[]> byName;
			if (!methodCache.TryGetValue(type, out byName)) methodCache[type] = byName = new Dictionary<string, MethodInfo[]>();
			MethodInfo[] found;
			if (byName.TryGetValue(name, out found)) return found;
			List<MethodInfo> l = new List<MethodInfo>();
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length <= 1) l.Add(m);
			return byName[name] = l.ToArray();
		}

		internal static bool HasMethod(MonoBehaviour target, string name) { return Methods(target.GetType(), name).Length > 0; }

		static object Call(MonoBehaviour target, string name)
		{
			bool found;
			return CallMethod(target, name, null, false, false, out found);
		}

		internal static object CallMethod(MonoBehaviour target, string name, object arg, bool hasArg, bool forCoroutine)
		{
			bool found;
			return CallMethod(target, name, arg, hasArg, forCoroutine, out found);
		}

		// Calls the most derived method of that name; a method returning IEnumerator is started as a coroutine unless the
		// caller is StartCoroutine itself (forCoroutine), which gets the enumerator back.
		internal static object CallMethod(MonoBehaviour target, string name, object arg, bool hasArg, bool forCoroutine, out bool found)
		{
			found = false;
			MethodInfo[] ms = Methods(target.GetType(), name);
			if (ms.Length == 0) return null;
			MethodInfo pick = null;
			object[] args = null;
			foreach (MethodInfo m in ms)
			{
				ParameterInfo[] ps = m.GetParameters();
				if (ps.Length == 1 && hasArg && (arg == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(arg))) { pick = m; args = new object[] { arg }; break; }
				if (ps.Length == 0 && pick == null) { pick = m; args = null; if (!hasArg) break; }
			}
			if (pick == null)
			{
				ParameterInfo p = ms[0].GetParameters()[0];
				pick = ms[0];
				args = new object[] { p.HasDefaultValue ? p.DefaultValue : (p.ParameterType.IsValueType ? Activator.CreateInstance(p.ParameterType) : null) };
				if (hasArg && arg != null) { Debug.LogError("Failed to call function " + name + " of class " + target.GetType().Name + ": wrong parameter type"); return null; }
			}
			found = true;
			object result;
			try { result = pick.Invoke(target, args); }
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); return null; }
			IEnumerator routine = result as IEnumerator;
			if (routine != null && !forCoroutine) { Coroutines.Start(target, routine, null); return null; }
			return result;
		}

		internal static bool SendToObject(GameObject go, string name, object value)
		{
			if (go == null || go.destroyed || !go.activeInHierarchy) return false;
			bool got = false;
			foreach (Component c in go.components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb == null || mb.destroyed) continue;
				bool found;
				CallMethod(mb, name, value, value != null, false, out found);
				got |= found;
			}
			return got;
		}

		// --- types by short name (game: global or LANVAREX; NGUI: global; Unity: UnityEngine) ---
		static Dictionary<string, Type> typeCache = new Dictionary<string, Type>();
		static bool scannedBaseDir;

		internal static Type FindType(string name)
		{
			Type t;
			if (typeCache.TryGetValue(name, out t)) return t;
			t = SearchType(name);
			if (t == null && !scannedBaseDir)
			{
				scannedBaseDir = true;
				try
				{
					foreach (string dll in Directory.GetFiles(AppContext.BaseDirectory, "*.dll"))
					{
						string n = Path.GetFileNameWithoutExtension(dll);
						if (n.StartsWith("System") || n.StartsWith("Microsoft") || n.StartsWith("xunit") || n.StartsWith("testhost")) continue;
						try { Assembly.Load(new AssemblyName(n)); } catch (Exception) { }
					}
				}
				catch (Exception) { }
				t = SearchType(name);
			}
			if (t != null) typeCache[name] = t;
			return t;
		}

		static Type SearchType(string name)
		{
			Type best = null; int bestRank = int.MaxValue;
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
			{
				if (a.IsDynamic) continue;
				Type[] types;
				try { types = a.GetTypes(); } catch (ReflectionTypeLoadException e) { types = e.Types; }
				foreach (Type t in types)
				{
					if (t == null || t.IsGenericTypeDefinition || t.IsNested && t.DeclaringType == null) continue;
					if (t.FullName != name && t.Name != name) continue;
					int rank = t.FullName == name ? 0 : (t.Namespace == null ? 1 : (t.Namespace == "LANVAREX" ? 2 : (t.Namespace == "UnityEngine" ? 3 : 4)));
					if (t.IsNested) rank += 10;
					if (rank < bestRank) { best = t; bestRank = rank; }
				}
			}
			return best;
		}
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal string methodName;
		internal Wait wait;
		internal float until;
		internal int frame;
		internal bool done;
		internal List<Coroutine> waiters = new List<Coroutine>();
		internal Coroutine() { }
	}

	internal enum Wait { Frame, Seconds, Fixed, EndOfFrame, Child }

	internal static class Coroutines
	{
		internal static List<Coroutine> all = new List<Coroutine>();
		internal static bool endOfFrameDone;

		internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			if (routine == null) return null;
			if (owner == null || !owner.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + (owner != null ? owner.name : "") + "' is inactive!");
				return null;
			}
			Coroutine c = new Coroutine();
			c.owner = owner; c.routine = routine; c.methodName = methodName;
			all.Add(c);
			Advance(c);
			return c;
		}

		// Runs the routine up to its next yield and notes what it waits for.
		static void Advance(Coroutine c)
		{
			while (!c.done)
			{
				bool more;
				try { more = c.routine.MoveNext(); }
				catch (Exception e) { Debug.LogException(e); more = false; }
				if (c.done) return;
				if (!more) { Finish(c); return; }
				object y = c.routine.Current;
				c.frame = Time.frameCount;
				if (y is WaitForSeconds) { c.wait = Wait.Seconds; c.until = Time.time + ((WaitForSeconds)y).seconds; return; }
				if (y is WaitForFixedUpdate) { c.wait = Wait.Fixed; return; }
				if (y is WaitForEndOfFrame) { c.wait = Wait.EndOfFrame; if (endOfFrameDone) c.frame++; return; }
				Coroutine child = y as Coroutine;
				if (y is IEnumerator) child = Start(c.owner, (IEnumerator)y, null);
				if (child != null)
				{
					if (child.done) continue;
					c.wait = Wait.Child;
					child.waiters.Add(c);
					return;
				}
				c.wait = Wait.Frame;   // null, AsyncOperation (done at once) and anything else: the next frame
				return;
			}
		}

		static void Finish(Coroutine c)
		{
			c.done = true;
			Coroutine[] waiting = c.waiters.ToArray();
			c.waiters.Clear();
			foreach (Coroutine p in waiting) if (!p.done && p.wait == Wait.Child) Advance(p);
		}

		// All matching ones stop first; then coroutines of other objects that waited on them go on.
		internal static void Stop(MonoBehaviour owner, Predicate<Coroutine> match)
		{
			List<Coroutine> stopped = new List<Coroutine>();
			foreach (Coroutine c in all) if (!c.done && c.owner == owner && match(c)) { c.done = true; stopped.Add(c); }
			foreach (Coroutine c in stopped) Finish(c);
		}

		static void Resume(Predicate<Coroutine> due)
		{
			foreach (Coroutine c in all.ToArray())
			{
				if (c.done || !due(c)) continue;
				if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy) { Finish(c); continue; }
				Advance(c);
			}
		}

		internal static void RunFixed() { Resume(c => c.wait == Wait.Fixed); }
		internal static void RunFrame()
		{
			int f = Time.frameCount;
			Resume(c => c.frame < f && (c.wait == Wait.Frame || (c.wait == Wait.Seconds && Time.time >= c.until)));
		}
		internal static void RunEndOfFrame()
		{
			int f = Time.frameCount;
			Resume(c => c.wait == Wait.EndOfFrame && c.frame <= f);
			endOfFrameDone = true;
		}
		internal static void Compact() { all.RemoveAll(c => c.done); endOfFrameDone = false; }
	}

	internal static class Invokes
	{
		internal class Entry { internal MonoBehaviour target; internal string method; internal float due, repeat; internal bool cancelled; }
		internal static List<Entry> list = new List<Entry>();

		internal static void Add(MonoBehaviour target, string method, float delay, float repeat)
		{
			if (!Engine.HasMethod(target, method)) { Debug.LogError("Trying to Invoke method: " + target.GetType().Name + "." + method + " couldn't be called."); return; }
			Entry e = new Entry();
			e.target = target; e.method = method; e.due = Time.time + delay; e.repeat = repeat;
			list.Add(e);
		}
		internal static void Cancel(MonoBehaviour target, string method)
		{
			foreach (Entry e in list) if (e.target == target && (method == null || e.method == method)) e.cancelled = true;
			list.RemoveAll(e => e.cancelled);
		}
		internal static bool IsInvoking(MonoBehaviour target, string method)
		{
			foreach (Entry e in list) if (!e.cancelled && e.target == target && (method == null || e.method == method)) return true;
			return false;
		}
		internal static void Run()
		{
			foreach (Entry e in list.ToArray())
			{
				if (e.cancelled) continue;
				if (e.target.destroyed) { e.cancelled = true; continue; }
				if (Time.time < e.due) continue;
				if (e.repeat >= 0f) e.due += Mathf.Max(e.repeat, 1E-04f); else e.cancelled = true;
				if (e.target.gameObject.activeInHierarchy) Engine.CallMethod(e.target, e.method, null, false, false);
			}
			list.RemoveAll(e => e.cancelled);
		}
	}
}
