// Stand-in for the Unity engine: objects, components, transforms, behaviours and coroutines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		[NonSerialized] internal bool destroyed;
		[NonSerialized] string objName = "";

		public virtual string name { get { return objName; } set { objName = value; } }

		static bool Alive(Object o) { return (object)o != null && !o.destroyed; }
		public static implicit operator bool(Object o) { return Alive(o); }
		public static bool operator ==(Object a, Object b)
		{
			bool la = Alive(a), lb = Alive(b);
			return la && lb ? ReferenceEquals(a, b) : la == lb;
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return o is Object ob ? this == ob : o == null && !Alive(this); }
		public override int GetHashCode() { return base.GetHashCode(); }

		public static void Destroy(Object obj, float t = 0f) { if (obj) EngineHost.QueueDestroy(obj, t); }

		public static T Instantiate<T>(T original) where T : Object { return (T)Cloner.Clone(original, null); }
		public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Cloner.Clone(original, parent); }
		public static Object Instantiate(Object original) { return Cloner.Clone(original, null); }
		internal Object ShallowCopy() { var o = (Object)MemberwiseClone(); o.destroyed = false; return o; }

		public static T FindObjectOfType<T>() where T : Object
		{
			foreach (var g in EngineHost.objects)
				if (g.activeInHierarchy && g.GetComponent(typeof(T)) is T c) return c;
			return null;
		}
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		/// <summary>
		/// Unity's RequireComponent also has m_Type1 and m_Type2 and constructors for two or three
		/// types; this one takes a single type.
		/// </summary>
		public Type m_Type0;
		public RequireComponent(Type t) { m_Type0 = t; }
	}
	[AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }

	public sealed class GameObject : Object
	{
		[NonSerialized] internal List<Component> comps = new List<Component>();
		[NonSerialized] internal bool active = true, activeH, inScene;
		public Transform transform { get; internal set; }

		public GameObject(string name, params Type[] components)
		{
			this.name = name;
			Attach(Array.IndexOf(components, typeof(RectTransform)) >= 0 ? new RectTransform() : new Transform());
			EngineHost.Adopt(this);
			UpdateActive();
			foreach (var t in components)
				if (t != typeof(Transform) && t != typeof(RectTransform)) AddComponent(t);
		}
		internal GameObject(string name, Transform tm) { this.name = name; Attach(tm); }
		void Attach(Transform tm) { tm.gameObject = this; transform = tm; comps.Add(tm); }

		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy { get { return activeH; } }

		public void SetActive(bool value)
		{
			if (active == value) return;
			active = value;
			UpdateActive();
		}

		/// <summary>Recomputes activeInHierarchy for this subtree and runs Awake on first activation.</summary>
		internal void UpdateActive()
		{
			var p = transform.parent;
			bool now = active && inScene && (p == null || p.gameObject.activeH);
			if (now == activeH) return;
			activeH = now;
			foreach (var c in comps.ToArray())
				if (c is MonoBehaviour mb && !mb.destroyed)
				{
					if (now) EngineHost.Activate(mb); else EngineHost.Deactivate(mb);
				}
			foreach (var ch in transform.children.ToArray()) ch.gameObject.UpdateActive();
		}

		internal void MakeRect()
		{
			if (transform is RectTransform) return;
			var old = transform;
			var r = new RectTransform { gameObject = this, parentTm = old.parentTm, children = old.children,
				localPosition = old.localPosition, localRotation = old.localRotation, localScale = old.localScale };
			if (r.parentTm != null) r.parentTm.children[r.parentTm.children.IndexOf(old)] = r;
			foreach (var ch in r.children) ch.parentTm = r;
			comps[0] = r;
			transform = r;
			old.destroyed = true;
		}

		public Component GetComponent(Type type)
		{
			foreach (var c in comps) if (!c.destroyed && type.IsInstanceOfType(c)) return c;
			return null;
		}
		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public T[] GetComponents<T>()
		{
			var l = new List<T>();
			foreach (var c in comps) if (!c.destroyed && c is T t) l.Add(t);
			return l.ToArray();
		}
		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			var l = new List<T>();
			Collect(this, l, includeInactive);
			return l.ToArray();
		}
		static void Collect<T>(GameObject g, List<T> l, bool all)
		{
			if (!all && !g.activeH) return;
			foreach (var c in g.comps) if (!c.destroyed && c is T t) l.Add(t);
			foreach (var ch in g.transform.children) Collect(ch.gameObject, l, all);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type)
		{
			if (typeof(Transform).IsAssignableFrom(type))
			{
				if (type == typeof(RectTransform)) MakeRect();
				return transform;
			}
			foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (GetComponent(r.m_Type0) == null) AddComponent(r.m_Type0);
			var c = (Component)Activator.CreateInstance(type, true);
			c.gameObject = this;
			comps.Add(c);
			if (c is MonoBehaviour mb && inScene) EngineHost.AddBehaviour(mb, true);
			return c;
		}

		/// <summary>
		/// When no component has the method, nothing is logged here, while Unity's SendMessage logs
		/// an error by default.
		/// </summary>
		public void SendMessage(string methodName, object value = null)
		{
			if (!activeH) return;
			foreach (var c in comps.ToArray())
				if (c is MonoBehaviour mb && !mb.destroyed) EngineHost.CallByName(mb, methodName, value);
		}

		public static GameObject Find(string name)
		{
			// Unlike Unity, a name containing '/' is not read as a path through the hierarchy; it
			// must equal one active object's whole name.
			foreach (var g in EngineHost.objects) if (g.activeH && g.name == name) return g;
			return null;
		}
	}

	public class Component : Object
	{
		[NonSerialized] internal GameObject go;
		public GameObject gameObject { get { return go; } internal set { go = value; } }
		public Transform transform { get { return go.transform; } }
		public override string name { get { return go.name; } set { go.name = value; } }

		public T GetComponent<T>() { return go.GetComponent<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return go.GetComponentsInChildren<T>(includeInactive); }
	}

	public class Transform : Component
	{
		[NonSerialized] internal Transform parentTm;
		[NonSerialized] internal List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		public Transform parent
		{
			get { return parentTm; }
			set { SetParent(value, true); }
		}
		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }

		public void SetParent(Transform p) { SetParent(p, true); }
		public void SetParent(Transform p, bool worldPositionStays)
		{
			if (p == parentTm) return;
			Vector3 pos = position, scale = lossyScale;
			Quaternion rot = rotation;
			if (parentTm != null) parentTm.children.Remove(this);
			parentTm = p;
			if (p != null) p.children.Add(this);
			if (worldPositionStays)
			{
				position = pos;
				rotation = rot;
				var ps = p != null ? p.lossyScale : Vector3.one;
				localScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
			}
			gameObject.UpdateActive();
		}
		static float Div(float a, float b) { return b == 0f ? 0f : a / b; }

		public Vector3 TransformPoint(Vector3 p)
		{
			var v = localRotation * Vector3.Scale(localScale, p) + localPosition;
			return parentTm != null ? parentTm.TransformPoint(v) : v;
		}
		public Vector3 InverseTransformPoint(Vector3 p)
		{
			var v = Quaternion.Inverse(localRotation) * ((parentTm != null ? parentTm.InverseTransformPoint(p) : p) - localPosition);
			return new Vector3(Div(v.x, localScale.x), Div(v.y, localScale.y), Div(v.z, localScale.z));
		}
		public Vector3 position
		{
			get { return parentTm != null ? parentTm.TransformPoint(localPosition) : localPosition; }
			set { localPosition = parentTm != null ? parentTm.InverseTransformPoint(value) : value; }
		}
		public Quaternion rotation
		{
			get { return parentTm != null ? parentTm.rotation * localRotation : localRotation; }
			set { localRotation = parentTm != null ? Quaternion.Inverse(parentTm.rotation) * value : value; }
		}
		public Vector3 eulerAngles { set { rotation = Quaternion.Euler(value); } }
		public Vector3 lossyScale { get { return parentTm != null ? Vector3.Scale(parentTm.lossyScale, localScale) : localScale; } }
		public Vector3 up { get { return rotation * Vector3.up; } }
	}

	/// <summary>The Transform of UI objects; anchoredPosition is the local position's x and y.</summary>
	public sealed class RectTransform : Transform
	{
		public enum Axis { Horizontal, Vertical }
		public Vector2 sizeDelta = new Vector2(100f, 100f);

		public Vector2 anchoredPosition
		{
			get { return new Vector2(localPosition.x, localPosition.y); }
			set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
		}
		/// <summary>
		/// In Unity, rect is offset by the pivot (x is -pivot.x times width) and its size depends
		/// on the anchors. Here it always starts at 0,0 and is sized by sizeDelta.
		/// </summary>
		public Rect rect { get { return new Rect(0f, 0f, sizeDelta.x, sizeDelta.y); } }
		public void SetSizeWithCurrentAnchors(Axis axis, float size)
		{
			if (axis == Axis.Horizontal) sizeDelta.x = size; else sizeDelta.y = size;
		}
	}

	public class Behaviour : Component
	{
		bool on = true;
		public bool enabled
		{
			get { return on; }
			set { if (on != value) { on = value; EnabledChanged(); } }
		}
		internal virtual void EnabledChanged() { }
		public bool isActiveAndEnabled { get { return on && go.activeH; } }
	}

	public class MonoBehaviour : Behaviour
	{
		[NonSerialized] internal bool awoken, running, started;
		[NonSerialized] internal EngineHost.Calls calls;

		internal override void EnabledChanged()
		{
			if (!awoken || !go.activeH) return;
			if (enabled) EngineHost.Activate(this); else EngineHost.Deactivate(this, false);
		}

		public Coroutine StartCoroutine(IEnumerator routine) { return EngineHost.StartRoutine(this, routine); }
		public void StopAllCoroutines() { EngineHost.StopRoutines(this, r => true); }
	}

	public class YieldInstruction { }
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
	public sealed class WaitForFixedUpdate : YieldInstruction { }
	public sealed class WaitForEndOfFrame : YieldInstruction { }
	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal Coroutine waiter;
		internal IEnumerator routine;
		internal object wait;
		internal double until;
		internal int tick;
		internal bool done;
	}

	/// <summary>Instantiate: copies an object tree; references into the original point at the copy.</summary>
	static class Cloner
	{
		static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();

		internal static Object Clone(Object original, Transform parent)
		{
			var src = original as GameObject ?? (original as Component)?.gameObject;
			// An object that is neither a GameObject nor a Component gets a shallow copy of all
			// its fields with its name unchanged, whereas Unity copies serialized fields and
			// appends "(Clone)".
			if (src == null) return original.ShallowCopy();
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			var copy = Tree(src, map);
			copy.name = src.name + "(Clone)";
			foreach (var kv in map)
				if (kv.Key is Component) CopyFields(kv.Key, kv.Value, map);
			if (parent != null)
			{
				copy.transform.parentTm = parent;
				parent.children.Add(copy.transform);
			}
			EngineHost.Adopt(copy);
			copy.UpdateActive();
			return (Object)map[original];
		}

		static GameObject Tree(GameObject src, Dictionary<object, object> map)
		{
			var g = new GameObject(src.name, (Transform)Activator.CreateInstance(src.transform.GetType(), true)) { active = src.active };
			map[src] = g;
			map[src.transform] = g.transform;
			foreach (var c in src.comps)
			{
				if (c is Transform || c.destroyed) continue;
				var n = (Component)Activator.CreateInstance(c.GetType(), true);
				n.gameObject = g;
				g.comps.Add(n);
				map[c] = n;
			}
			foreach (var ch in src.transform.children)
			{
				var cg = Tree(ch.gameObject, map);
				cg.transform.parentTm = g.transform;
				g.transform.children.Add(cg.transform);
			}
			return g;
		}

		static FieldInfo[] Fields(Type type)
		{
			if (fieldCache.TryGetValue(type, out var fs)) return fs;
			var l = new List<FieldInfo>();
			for (var t = type; t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!f.IsDefined(typeof(NonSerializedAttribute)) && !f.IsInitOnly && Serializable(f.FieldType)
						&& (f.IsPublic || f.IsDefined(typeof(SerializeField)) || t.Assembly == typeof(Object).Assembly))
						l.Add(f);
			return fieldCache[type] = l.ToArray();
		}

		/// <summary>The kinds of values Unity serializes (and so copies on Instantiate).</summary>
		static bool Serializable(Type t)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
			if (t.IsArray) return t.GetArrayRank() == 1 && Serializable(t.GetElementType());
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0]);
			if (typeof(Delegate).IsAssignableFrom(t) || t.IsAbstract || t.IsInterface) return false;
			return (t.IsValueType && t.Assembly == typeof(Object).Assembly) || (t.IsDefined(typeof(SerializableAttribute), false) && t.Assembly != typeof(object).Assembly);
		}

		static void CopyFields(object src, object dst, Dictionary<object, object> map)
		{
			foreach (var f in Fields(src.GetType())) f.SetValue(dst, Value(f.GetValue(src), map));
		}

		internal static object Value(object v, Dictionary<object, object> map)
		{
			if (v == null || v is string || v.GetType().IsValueType) return v;
			if (v is Object o) return map.TryGetValue(o, out var m) ? m : o;
			if (v is Array a)
			{
				var n = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) n.SetValue(Value(a.GetValue(i), map), i);
				return n;
			}
			if (v is IList list)
			{
				var n = (IList)Activator.CreateInstance(v.GetType());
				foreach (var x in list) n.Add(Value(x, map));
				return n;
			}
			var c = Activator.CreateInstance(v.GetType(), true);
			CopyFields(v, c, map);
			return c;
		}
	}
}
