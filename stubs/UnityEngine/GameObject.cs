// Stand-in for UnityEngine.GameObject: name, tag, layer, active state, components (by type and by name string),
// SendMessage/BroadcastMessage by method name, and the static Find/FindWithTag look-ups over the live scene.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		[NonSerialized] string goName;
		[NonSerialized] internal List<Component> components = new List<Component>();
		[NonSerialized] internal bool activeSelfFlag = true;
		[NonSerialized] internal bool liveActive;        // activeInHierarchy as last applied to the components (OnEnable/OnDisable)
		[NonSerialized] internal bool isAsset;           // prefab or placeholder asset: not in the scene, no lifecycle
		[NonSerialized] internal bool dontDestroyOnLoad;
		[NonSerialized] Transform trans;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, null) { }
		public GameObject(string name, params Type[] components)
		{
			goName = name;
			isAsset = Engine.buildingAsset;
			trans = new Transform();
			trans.go = this;
			this.components.Add(trans);
			Engine.objects.Add(this);
			if (components != null) foreach (Type t in components) AddComponent(t);
			Engine.RefreshActive(this);
		}

		internal override string GetName() { return goName; }
		internal override void SetName(string value) { goName = value; }

		/// <summary>
		/// Any string is stored as a tag here, including one never defined, whereas Unity throws a
		/// UnityException when a tag missing from the project's tag list is assigned.
		/// </summary>
		public string tag = "Untagged";
		/// <summary>
		/// Any int is stored here, whereas Unity rejects a layer outside 0 to 31 with an error; the
		/// 2D physics masks the layer with 31 when it reads it.
		/// </summary>
		public int layer;
		public GameObject gameObject { get { return this; } }
		public Transform transform { get { return trans; } }
		public bool activeSelf { get { return activeSelfFlag; } }
		public bool active { get { return activeInHierarchy; } set { SetActive(value); } }
		public bool activeInHierarchy
		{
			get
			{
				if (destroyed || isAsset) return false;
				for (Transform t = trans; t != null; t = t.parentT) if (!t.go.activeSelfFlag) return false;
				return true;
			}
		}

		public void SetActive(bool value)
		{
			if (activeSelfFlag == value) return;
			activeSelfFlag = value;
			Engine.RefreshActive(this);
		}

		// --- components ---
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(string className)
		{
			Type t = Engine.FindType(className);
			if (t == null || !typeof(Component).IsAssignableFrom(t)) { Debug.LogError("AddComponent: no component class named '" + className + "'"); return null; }
			return AddComponent(t);
		}
		public Component AddComponent(Type type)
		{
			if (destroyed) return null;
			if (type == typeof(Transform)) return trans;
			Component c = (Component)Activator.CreateInstance(type, true);
			c.go = this;
			components.Add(c);
			Engine.ComponentAdded(c);
			return c;
		}

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public Component GetComponent(Type type)
		{
			foreach (Component c in components) if (!c.destroyed && type.IsInstanceOfType(c)) return c;
			return null;
		}
		public Component GetComponent(string type)
		{
			foreach (Component c in components)
			{
				if (c.destroyed) continue;
				for (Type t = c.GetType(); t != null; t = t.BaseType) if (t.Name == type) return c;
			}
			return null;
		}
		public T[] GetComponents<T>() { List<T> l = new List<T>(); Collect(this, typeof(T), l, false, true); return l.ToArray(); }
		public T GetComponentInChildren<T>() { return (T)(object)GetComponentInChildren(typeof(T)); }
		public Component GetComponentInChildren(Type type) { return GetComponentInChildren(type, false); }
		public Component GetComponentInChildren(Type type, bool includeInactive)
		{
			List<Component> l = new List<Component>();
			Collect(this, type, l, true, includeInactive);
			return l.Count > 0 ? l[0] : null;
		}
		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { List<T> l = new List<T>(); Collect(this, typeof(T), l, true, includeInactive); return l.ToArray(); }

		// Depth first, the object itself first; inactive objects are skipped unless asked for (as Unity does).
		static void Collect<T>(GameObject go, Type type, List<T> into, bool children, bool includeInactive)
		{
			if (!includeInactive && !go.activeInHierarchy && !go.isAsset) return;
			foreach (Component c in go.components) if (!c.destroyed && type.IsInstanceOfType(c)) into.Add((T)(object)c);
			if (!children) return;
			foreach (Transform ch in go.trans.children.ToArray()) Collect(ch.go, type, into, true, includeInactive);
		}

		// shortcuts of Unity 4
		public Rigidbody2D rigidbody2D { get { return GetComponent<Rigidbody2D>(); } }
		public Collider2D collider2D { get { return GetComponent<Collider2D>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }

		// --- messages (sent to every MonoBehaviour on the object, enabled or not; not to inactive objects) ---
		public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			bool got = Engine.SendToObject(this, methodName, value);
			if (!got && options == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessage " + methodName + " has no receiver! (" + name + ")");
		}
		public void SendMessageUpwards(string methodName, SendMessageOptions options) { SendMessageUpwards(methodName, null, options); }
		public void SendMessageUpwards(string methodName, object value, SendMessageOptions options)
		{
			bool got = false;
			for (Transform t = trans; t != null; t = t.parentT) got |= Engine.SendToObject(t.go, methodName, value);
			if (!got && options == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessageUpwards " + methodName + " has no receiver! (" + name + ")");
		}
		public void BroadcastMessage(string methodName, SendMessageOptions options) { BroadcastMessage(methodName, null, options); }
		public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options)
		{
			bool got = Broadcast(this, methodName, parameter);
			if (!got && options == SendMessageOptions.RequireReceiver) Debug.LogError("BroadcastMessage " + methodName + " has no receiver! (" + name + ")");
		}
		static bool Broadcast(GameObject go, string methodName, object parameter)
		{
			bool got = Engine.SendToObject(go, methodName, parameter);
			foreach (Transform ch in go.trans.children.ToArray()) got |= Broadcast(ch.go, methodName, parameter);
			return got;
		}

		// --- look-ups over the live, active scene ---
		public static GameObject Find(string name)
		{
			if (string.IsNullOrEmpty(name)) return null;
			bool rooted = name[0] == '/';
			string path = rooted ? name.Substring(1) : name;
			int slash = path.IndexOf('/');
			string first = slash < 0 ? path : path.Substring(0, slash);
			foreach (GameObject go in Engine.objects.ToArray())
			{
				if (go.destroyed || !go.activeInHierarchy || go.goName != first) continue;
				if (rooted && go.trans.parentT != null) continue;
				if (slash < 0) return go;
				Transform t = go.trans.Find(path.Substring(slash + 1));
				if (t != null && t.go.activeInHierarchy) return t.go;
			}
			if (!rooted && slash >= 0)
			{
				// a path not starting at a root: match its last part and check the parents' names
				string[] parts = path.Split('/');
				foreach (GameObject go in Engine.objects.ToArray())
				{
					if (go.destroyed || !go.activeInHierarchy || go.goName != parts[parts.Length - 1]) continue;
					Transform t = go.trans; int i = parts.Length - 1;
					while (i > 0 && t.parentT != null && t.parentT.go.goName == parts[i - 1]) { t = t.parentT; i--; }
					if (i == 0) return go;
				}
			}
			return null;
		}
		public static GameObject FindWithTag(string tag) { return FindGameObjectWithTag(tag); }
		/// <summary>
		/// A tag that no active object carries gives null here whether or not it is defined, while
		/// Unity throws a UnityException for a tag the project does not define.
		/// </summary>
		public static GameObject FindGameObjectWithTag(string tag)
		{
			foreach (GameObject go in Engine.objects.ToArray()) if (!go.destroyed && go.tag == tag && go.activeInHierarchy) return go;
			return null;
		}
	}
}
