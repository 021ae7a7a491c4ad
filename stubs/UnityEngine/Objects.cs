// Stand-in for the Unity 3 engine: Object, GameObject, Component, Behaviour, MonoBehaviour, Transform, messages, Instantiate and Destroy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public enum SendMessageOptions
	{
		RequireReceiver = 0,
		DontRequireReceiver = 1,
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute { }

	/// <summary>Base of everything the engine owns. A destroyed object compares equal to null.</summary>
	public class Object
	{
		string m_name;
		internal bool m_destroyed;

		public virtual string name
		{
			get { return m_name; }
			set { m_name = value; }
		}

		internal static bool IsNull(Object o)
		{
			return ReferenceEquals(o, null) || o.m_destroyed;
		}

		public static implicit operator bool(Object o) { return !IsNull(o); }

		public static bool operator ==(Object a, Object b)
		{
			bool an = IsNull(a), bn = IsNull(b);
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public override bool Equals(object other)
		{
			if (other == null) return IsNull(this);
			Object o = other as Object;
			return !ReferenceEquals(o, null) && this == o;
		}

		public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }

		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		public static Object Instantiate(Object original)
		{
			return Cloner.Instantiate(original, false, Vector3.zero, Quaternion.identity);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			return Cloner.Instantiate(original, true, position, rotation);
		}

		/// <summary>Destroys at the end of the current frame.</summary>
		public static void Destroy(Object obj) { Destroy(obj, 0f); }

		public static void Destroy(Object obj, float t)
		{
			if (IsNull(obj)) return;
			Engine.ScheduleDestroy(obj, t);
		}

		/// <summary>
		/// The body is empty in this stub, so the call has no effect, while Unity keeps the target
		/// alive when a new scene is loaded.
		/// </summary>
		public static void DontDestroyOnLoad(Object target) { }

		/// <summary>Copies the engine state that plain field copying does not reach.</summary>
		internal virtual void CloneExtra(Object source) { }
	}

	public class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool m_active = true;
		internal bool m_inScene;
		readonly Transform m_transform;

		/// <summary>
		/// Any string can be stored as the tag in this stub, while Unity rejects a tag that is not
		/// defined in the project's tag list with an error.
		/// </summary>
		public string tag = "Untagged";

		public GameObject(string name) : this(name, true) { }

		internal GameObject(string name, bool register)
		{
			this.name = name;
			m_transform = new Transform();
			m_transform.m_gameObject = this;
			components.Add(m_transform);
			if (register) Engine.Register(this);
		}

		public Transform transform { get { return m_transform; } }

		/// <summary>Whether this object (only this one, as in Unity 3) is active. Activating wakes it.</summary>
		public bool active
		{
			get { return m_active; }
			set
			{
				// Turning an object off only clears the flag here, while Unity sends OnDisable to
				// its enabled scripts when it is deactivated.
				if (m_active == value) return;
				m_active = value;
				if (value && m_inScene && !m_destroyed) Engine.Wake(this);
			}
		}

		public void SetActiveRecursively(bool state)
		{
			List<GameObject> woken = new List<GameObject>();
			foreach (GameObject go in SelfAndDescendants())
			{
				if (state && !go.m_active) woken.Add(go);
				go.m_active = state;
			}
			foreach (GameObject go in woken)
				if (go.m_inScene && !go.m_destroyed) Engine.Wake(go);
		}

		internal List<GameObject> SelfAndDescendants()
		{
			List<GameObject> list = new List<GameObject>();
			Collect(this, list);
			return list;
		}

		static void Collect(GameObject go, List<GameObject> list)
		{
			list.Add(go);
			foreach (Transform child in go.m_transform.children) Collect(child.gameObject, list);
		}

		public Renderer renderer { get { return (Renderer)GetComponent(typeof(Renderer)); } }
		public Rigidbody rigidbody { get { return (Rigidbody)GetComponent(typeof(Rigidbody)); } }
		public Animation animation { get { return (Animation)GetComponent(typeof(Animation)); } }
		public GUIText guiText { get { return (GUIText)GetComponent(typeof(GUIText)); } }
		public Camera camera { get { return (Camera)GetComponent(typeof(Camera)); } }

		public Component AddComponent(Type type)
		{
			// Unity runs Awake of a new script before AddComponent returns on an active object,
			// and refuses a second Transform, while this stub neither runs script code nor checks
			// the type.
			Component c = (Component)Activator.CreateInstance(type, true);
			c.m_gameObject = this;
			components.Add(c);
			// The scene's values are set after this; Awake comes with the next frame (or on activation).
			return c;
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component GetComponent(Type type)
		{
			foreach (Component c in components)
				if (type.IsInstanceOfType(c) && !c.m_destroyed) return c;
			return null;
		}

		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }

		public Component[] GetComponents(Type type)
		{
			List<Component> list = new List<Component>();
			foreach (Component c in components)
				if (type.IsInstanceOfType(c) && !c.m_destroyed) list.Add(c);
			return list.ToArray();
		}

		public T[] GetComponents<T>() where T : Component { return Cast<T>(GetComponents(typeof(T))); }

		public Component[] GetComponentsInChildren(Type type) { return GetComponentsInChildren(type, false); }

		public Component[] GetComponentsInChildren(Type type, bool includeInactive)
		{
			List<Component> list = new List<Component>();
			foreach (GameObject go in SelfAndDescendants())
				if (go.m_active || includeInactive) list.AddRange(go.GetComponents(type));
			return list.ToArray();
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive) where T : Component
		{
			return Cast<T>(GetComponentsInChildren(typeof(T), includeInactive));
		}

		static T[] Cast<T>(Component[] all) where T : Component
		{
			T[] result = new T[all.Length];
			for (int i = 0; i < all.Length; i++) result[i] = (T)all[i];
			return result;
		}

		public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }

		/// <summary>Calls the named method on every script of this object (if it is active).</summary>
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			bool received = Messages.Send(this, methodName, value);
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		/// <summary>Calls the named method on every script of this object and its descendants.</summary>
		public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options)
		{
			bool received = false;
			foreach (GameObject go in SelfAndDescendants())
				if (Messages.Send(go, methodName, parameter)) received = true;
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("BroadcastMessage " + methodName + " has no receiver!");
		}

		/// <summary>Finds an active object by name, or by a path such as "a/b" from a root object.</summary>
		public static GameObject Find(string name)
		{
			if (name == null) return null;
			string path = name.TrimStart('/');
			int slash = path.IndexOf('/');
			foreach (GameObject go in Engine.Objects)
			{
				if (go.m_destroyed || !go.m_active) continue;
				if (slash < 0)
				{
					if (go.name == path) return go;
				}
				else if (go.transform.parent == null && go.name == path.Substring(0, slash))
				{
					Transform t = go.transform.Find(path.Substring(slash + 1));
					if (t != null && t.gameObject.m_active) return t.gameObject;
				}
			}
			return null;
		}
	}

	public class Component : Object
	{
		internal GameObject m_gameObject;
		internal bool m_awoken;
		internal bool m_started;

		public GameObject gameObject { get { return m_gameObject; } }
		public Transform transform { get { return m_gameObject == null ? null : m_gameObject.transform; } }

		public override string name
		{
			get { return m_gameObject == null ? base.name : m_gameObject.name; }
		}

		public Renderer renderer { get { return m_gameObject.renderer; } }
		public Rigidbody rigidbody { get { return m_gameObject.rigidbody; } }
		public Animation animation { get { return m_gameObject.animation; } }
		public GUIText guiText { get { return m_gameObject.guiText; } }

		public Component GetComponent(Type type) { return m_gameObject.GetComponent(type); }
		public T[] GetComponents<T>() where T : Component { return m_gameObject.GetComponents<T>(); }
		public Component[] GetComponentsInChildren(Type type) { return m_gameObject.GetComponentsInChildren(type); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) where T : Component { return m_gameObject.GetComponentsInChildren<T>(includeInactive); }

		public void SendMessage(string methodName, object value) { m_gameObject.SendMessage(methodName, value); }
	}

	public class Behaviour : Component
	{
		bool m_enabled = true;

		public bool enabled
		{
			get { return m_enabled; }
			set
			{
				if (m_enabled == value) return;
				// Setting enabled to false only changes the flag in this stub, while Unity calls
				// OnDisable on the script when it is disabled.
				m_enabled = value;
				if (value && m_awoken && m_gameObject != null && m_gameObject.m_active && m_gameObject.m_inScene)
					Messages.Call(this, "OnEnable");
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		public bool useGUILayout = true;

		public static void print(object message) { Debug.Log(message); }
	}

	public class Transform : Component, IEnumerable
	{
		Vector3 m_localPosition;
		Quaternion m_localRotation = Quaternion.identity;
		Vector3 m_localScale = Vector3.one;
		// The angles last set, returned as given (as the engine keeps them); null when unknown.
		Vector3? m_localEuler = Vector3.zero;
		internal Transform m_parent;
		internal readonly List<Transform> children = new List<Transform>();

		internal void CopyLocal(Transform src)
		{
			m_localPosition = src.m_localPosition;
			m_localRotation = src.m_localRotation;
			m_localScale = src.m_localScale;
			m_localEuler = src.m_localEuler;
		}

		public Vector3 localPosition
		{
			get { return m_localPosition; }
			set { m_localPosition = value; }
		}

		public Quaternion localRotation
		{
			get { return m_localRotation; }
			set { m_localRotation = value; m_localEuler = null; }
		}

		public Vector3 localScale
		{
			get { return m_localScale; }
			set { m_localScale = value; }
		}

		public Vector3 localEulerAngles
		{
			get { return m_localEuler ?? m_localRotation.eulerAngles; }
			set { m_localRotation = Quaternion.Euler(value); m_localEuler = value; }
		}

		public Transform parent
		{
			get { return m_parent; }
			set
			{
				if (ReferenceEquals(value, m_parent)) return;
				// Keeps the world position, rotation and scale, as the engine does.
				Vector3 pos = position;
				Quaternion rot = rotation;
				Vector3 scale = lossyScale;
				Vector3 euler = eulerAngles;
				if (m_parent != null) m_parent.children.Remove(this);
				m_parent = value;
				if (value != null) value.children.Add(this);
				// An object put under a prefab becomes part of that prefab.
				if (value != null && !value.gameObject.m_inScene && gameObject.m_inScene) Engine.MakePrefab(gameObject);
				position = pos;
				if (value == null)
				{
					m_localScale = scale;
					m_localRotation = rot;
					m_localEuler = euler;
				}
				else
				{
					Vector3 ps = value.lossyScale;
					m_localScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
					rotation = rot;
				}
			}
		}

		static float Div(float a, float b) { return b == 0 ? 0 : a / b; }

		public Vector3 lossyScale
		{
			get { return m_parent == null ? m_localScale : Vector3.Scale(m_parent.lossyScale, m_localScale); }
		}

		/// <summary>A point from this transform's local space into the world.</summary>
		public Vector3 TransformPoint(Vector3 p)
		{
			Vector3 local = m_localPosition + m_localRotation * Vector3.Scale(m_localScale, p);
			return m_parent == null ? local : m_parent.TransformPoint(local);
		}

		/// <summary>A world point into this transform's local space.</summary>
		public Vector3 InverseTransformPoint(Vector3 p)
		{
			if (m_parent != null) p = m_parent.InverseTransformPoint(p);
			Vector3 v = Quaternion.Inverse(m_localRotation) * (p - m_localPosition);
			return new Vector3(Div(v.x, m_localScale.x), Div(v.y, m_localScale.y), Div(v.z, m_localScale.z));
		}

		public Vector3 position
		{
			get { return m_parent == null ? m_localPosition : m_parent.TransformPoint(m_localPosition); }
			set { m_localPosition = m_parent == null ? value : m_parent.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return m_parent == null ? m_localRotation : m_parent.rotation * m_localRotation; }
			set
			{
				m_localRotation = m_parent == null ? value : Quaternion.Inverse(m_parent.rotation) * value;
				m_localEuler = null;
			}
		}

		public Vector3 eulerAngles
		{
			get { return m_parent == null ? localEulerAngles : rotation.eulerAngles; }
			set
			{
				if (m_parent == null) localEulerAngles = value;
				else rotation = Quaternion.Euler(value);
			}
		}

		/// <summary>Finds a child by name, or a descendant by a path such as "a/b" (inactive ones too).</summary>
		public Transform Find(string name)
		{
			Transform t = this;
			foreach (string part in name.Split('/'))
			{
				if (part.Length == 0) continue;
				Transform next = null;
				foreach (Transform child in t.children)
					if (child.gameObject.name == part && !child.m_destroyed) { next = child; break; }
				if (next == null) return null;
				t = next;
			}
			return t;
		}

		public IEnumerator GetEnumerator() { return new List<Transform>(children).GetEnumerator(); }
	}

	/// <summary>Message delivery and the engine's calls into scripts, by reflection.</summary>
	internal static class Messages
	{
		static readonly Dictionary<string, MethodInfo[]> cache = new Dictionary<string, MethodInfo[]>();

		/// <summary>Methods of that name taking no or one parameter, declared on the type or inherited, public or not.</summary>
		internal static MethodInfo[] Find(Type type, string name)
		{
			string key = type.AssemblyQualifiedName + "|" + name;
			MethodInfo[] found;
			if (cache.TryGetValue(key, out found)) return found;
			List<MethodInfo> list = new List<MethodInfo>();
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Object); t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (m.Name != name || m.GetParameters().Length > 1 || m.IsGenericMethodDefinition) continue;
					bool overridden = false;
					foreach (MethodInfo known in list)
						if (known.GetBaseDefinition() == m.GetBaseDefinition() || SameSignature(known, m)) { overridden = true; break; }
					if (!overridden) list.Add(m);
				}
			}
			found = list.ToArray();
			cache[key] = found;
			return found;
		}

		static bool SameSignature(MethodInfo a, MethodInfo b)
		{
			ParameterInfo[] pa = a.GetParameters(), pb = b.GetParameters();
			if (pa.Length != pb.Length) return false;
			for (int i = 0; i < pa.Length; i++) if (pa[i].ParameterType != pb[i].ParameterType) return false;
			return true;
		}

		/// <summary>Picks the method to call for a value: one whose parameter takes it, else one without parameters.</summary>
		static MethodInfo Pick(MethodInfo[] methods, object value, out object[] args)
		{
			args = null;
			MethodInfo none = null;
			foreach (MethodInfo m in methods)
			{
				ParameterInfo[] ps = m.GetParameters();
				if (ps.Length == 0) { if (none == null) none = m; continue; }
				Type pt = ps[0].ParameterType;
				if (value == null)
				{
					if (!pt.IsValueType) { args = new object[] { null }; return m; }
				}
				else if (pt.IsInstanceOfType(value))
				{
					args = new object[] { value };
					return m;
				}
				else if (value is IConvertible && pt.IsPrimitive)
				{
					args = new object[] { Convert.ChangeType(value, pt) };
					return m;
				}
			}
			if (none != null) args = new object[0];
			return none;
		}

		/// <summary>Delivers a message to the scripts of an active object; true when some script has the method.</summary>
		internal static bool Send(GameObject go, string name, object value)
		{
			if (Object.IsNull(go) || !go.m_active) return false;
			bool received = false;
			foreach (Component c in go.components.ToArray())
			{
				if (!(c is MonoBehaviour) || c.m_destroyed) continue;
				object[] args;
				MethodInfo m = Pick(Find(c.GetType(), name), value, out args);
				if (m == null) continue;
				received = true;
				Invoke(c, m, args);
			}
			return received;
		}

		/// <summary>One of the engine's own calls (Awake, Update, ...) without parameters.</summary>
		internal static void Call(Component c, string name)
		{
			foreach (MethodInfo m in Find(c.GetType(), name))
				if (m.GetParameters().Length == 0) { Invoke(c, m, new object[0]); return; }
		}

		static void Invoke(Component c, MethodInfo m, object[] args)
		{
			try
			{
				m.Invoke(c, args);
			}
			catch (TargetInvocationException e)
			{
				// As in the engine, an exception in a script is logged and the frame goes on.
				Debug.LogException(e.InnerException ?? e);
			}
		}
	}

	/// <summary>Instantiate: a deep copy of an object tree whose inner references point into the copy.</summary>
	internal static class Cloner
	{
		static readonly object Skip = new object();

		internal static Object Instantiate(Object original, bool place, Vector3 position, Quaternion rotation)
		{
			if (Object.IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			Component comp = original as Component;
			GameObject go = original as GameObject;
			if (comp != null) go = comp.gameObject;
			if (go == null)
			{
				Object copy = (Object)Activator.CreateInstance(original.GetType(), true);
				Dictionary<object, object> map1 = new Dictionary<object, object>(ReferenceComparer.Instance);
				map1[original] = copy;
				CopyFields(original, copy, original.GetType(), typeof(Object), map1);
				copy.CloneExtra(original);
				copy.name = original.name + "(Clone)";
				return copy;
			}

			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceComparer.Instance);
			List<KeyValuePair<Component, Component>> pairs = new List<KeyValuePair<Component, Component>>();
			GameObject root = CloneTree(go, map, pairs);
			root.name = go.name + "(Clone)";
			foreach (KeyValuePair<Component, Component> p in pairs)
			{
				CopyFields(p.Key, p.Value, p.Key.GetType(), typeof(Component), map);
				p.Value.CloneExtra(p.Key);
			}
			if (place)
			{
				root.transform.position = position;
				root.transform.rotation = rotation;
			}
			Engine.AddClone(root);
			if (comp != null) return (Object)map[comp];
			return root;
		}

		static GameObject CloneTree(GameObject src, Dictionary<object, object> map, List<KeyValuePair<Component, Component>> pairs)
		{
			GameObject dst = new GameObject(src.name, false);
			dst.m_active = src.m_active;
			dst.tag = src.tag;
			map[src] = dst;
			map[src.transform] = dst.transform;
			dst.transform.CopyLocal(src.transform);
			foreach (Component c in src.components)
			{
				if (c is Transform || c.m_destroyed) continue;
				Component n = (Component)Activator.CreateInstance(c.GetType(), true);
				n.m_gameObject = dst;
				dst.components.Add(n);
				map[c] = n;
				pairs.Add(new KeyValuePair<Component, Component>(c, n));
			}
			foreach (Transform child in src.transform.children)
			{
				if (child.gameObject.m_destroyed) continue;
				GameObject cc = CloneTree(child.gameObject, map, pairs);
				cc.transform.m_parent = dst.transform;
				dst.transform.children.Add(cc.transform);
			}
			return dst;
		}

		/// <summary>Copies the fields declared from type down to (not including) stop.</summary>
		static void CopyFields(object src, object dst, Type type, Type stop, Dictionary<object, object> map)
		{
			for (Type t = type; t != null && t != stop && t != typeof(object); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					// Only public fields without NonSerialized count as serialized here, while
					// Unity's Instantiate also copies private fields marked with SerializeField.
					bool serialized = f.IsPublic && !f.IsDefined(typeof(NonSerializedAttribute), false);
					object v = CopyValue(f.GetValue(src), serialized, map);
					if (!ReferenceEquals(v, Skip)) f.SetValue(dst, v);
				}
			}
		}

		/// <summary>
		/// Values, strings and engine objects are copied (remapped into the copy); arrays, lists and
		/// serializable classes in public fields are copied deeply; other references (lists and
		/// helpers a script made for itself) keep the new instance's own initial value.
		/// </summary>
		static object CopyValue(object v, bool serialized, Dictionary<object, object> map)
		{
			if (v == null) return null;
			Object o = v as Object;
			if (!ReferenceEquals(o, null))
			{
				object mapped;
				return map.TryGetValue(o, out mapped) ? mapped : o;
			}
			Type type = v.GetType();
			if (type.IsValueType || v is string) return v;
			if (!serialized) return Skip;
			object done;
			if (map.TryGetValue(v, out done)) return done;
			if (type.IsArray)
			{
				System.Array a = (System.Array)v;
				System.Array copy = System.Array.CreateInstance(type.GetElementType(), a.Length);
				map[v] = copy;
				for (int i = 0; i < a.Length; i++)
				{
					object e = CopyValue(a.GetValue(i), true, map);
					copy.SetValue(ReferenceEquals(e, Skip) ? a.GetValue(i) : e, i);
				}
				return copy;
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList list = (IList)v;
				IList copy = (IList)Activator.CreateInstance(type);
				map[v] = copy;
				foreach (object item in list)
				{
					object e = CopyValue(item, true, map);
					copy.Add(ReferenceEquals(e, Skip) ? item : e);
				}
				return copy;
			}
			if (type.IsDefined(typeof(SerializableAttribute), false) && type.Namespace == null && !typeof(Delegate).IsAssignableFrom(type))
			{
				object copy = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
					? Activator.CreateInstance(type, true)
					: System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);
				map[v] = copy;
				CopyFields(v, copy, type, typeof(object), map);
				return copy;
			}
			return Skip;
		}

		sealed class ReferenceComparer : IEqualityComparer<object>
		{
			internal static readonly ReferenceComparer Instance = new ReferenceComparer();
			public new bool Equals(object a, object b) { return ReferenceEquals(a, b); }
			public int GetHashCode(object o) { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(o); }
		}
	}
}
