// Stand-in for Unity's Object, GameObject, Component, Transform, RectTransform and MonoBehaviour:
// only the members the game's scripts and the example call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
#pragma warning disable CS0660, CS0661
	public class Object
	{
		[NonSerialized] internal bool destroyed, dying;
		[NonSerialized] string objectName;

		public virtual string name { get => objectName; set => objectName = value; }
		internal virtual bool alive => !destroyed;

		public static implicit operator bool(Object o) => o is not null && o.alive;
		public static bool operator ==(Object a, Object b) { bool x = a, y = b; return x && y ? ReferenceEquals(a, b) : x == y; }
		public static bool operator !=(Object a, Object b) => !(a == b);
		public override string ToString() => name;

		public static void Destroy(Object o)
		{
			if (!o) return;
			o.dying = true;
			Host.destroying.Add(o);
		}

		public static void DontDestroyOnLoad(Object o)
		{
			// Marks the topmost ancestor as kept, whereas Unity honours this only for root
			// objects.
			var t = o is GameObject g ? g.transform : ((Component)o).transform;
			while (t.parent != null) t = t.parent;
			t.gameObject.keep = true;
		}

		public static T[] FindObjectsOfType<T>() where T : Object =>
			Host.objects.Where(g => g.alive && g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToArray();

		public static Object Instantiate(Object original) => Clone(original);

		public static T Instantiate<T>(T original) where T : Object => (T)Clone(original);

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			// The rotation argument is ignored here.
			var copy = Clone(original);
			((copy as GameObject)?.transform ?? ((Component)copy).transform).position = position;
			return copy;
		}

		// A copy of the hierarchy, with every reference into it pointed at the copies, as Unity's Instantiate does.
		static Object Clone(Object original)
		{
			// Only the colour and name are copied here, unlike Unity, which copies every material
			// property.
			if (original is Material m) return new Material { color = m.color, name = m.name };
			var root = original as GameObject ?? ((Component)original).gameObject;
			var map = new Dictionary<Object, Object>();
			Copy(root, null, map).name = root.name + "(Clone)";
			foreach (var pair in map)
				if (pair.Key is Component) CopyFields(pair.Key, pair.Value, map);
			return map[original];
		}

		static GameObject Copy(GameObject g, Transform parent, Dictionary<Object, Object> map)
		{
			var c = new GameObject(g.name, g.transform is RectTransform ? new[] { typeof(RectTransform) } : new Type[0]);
			c.active = g.active;
			c.tag = g.tag;
			c.transform.SetParent(parent);
			map[g] = c;
			map[g.transform] = c.transform;
			foreach (var k in g.components.Skip(1)) map[k] = c.Attach((Component)Activator.CreateInstance(k.GetType(), true));
			foreach (var child in g.transform.children) Copy(child.gameObject, c.transform, map);
			return c;
		}

		static void CopyFields(Object from, Object to, Dictionary<Object, Object> map)
		{
			for (var t = from.GetType(); t != typeof(Object); t = t.BaseType)
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if ((f.Attributes & FieldAttributes.NotSerialized) == 0 && (f.IsPublic || t.Assembly == typeof(Object).Assembly)
						&& !(f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() != typeof(List<>)))
						f.SetValue(to, Remap(f.GetValue(from), map));
		}

		static object Remap(object v, Dictionary<Object, Object> map)
		{
			switch (v)
			{
				case Object o:
					return map.TryGetValue(o, out var c) ? c : o;
				case Array a:
					var b = (Array)a.Clone();
					for (int i = 0; i < b.Length; i++) b.SetValue(Remap(b.GetValue(i), map), i);
					return b;
				case IList l:
					var n = (IList)Activator.CreateInstance(v.GetType());
					foreach (var e in l) n.Add(Remap(e, map));
					return n;
				default:
					return v;
			}
		}
	}
#pragma warning restore CS0660, CS0661

	public class HideInInspector : Attribute { }

	public sealed class GameObject : Object
	{
		[NonSerialized] internal List<Component> components = new List<Component>();
		[NonSerialized] internal bool active = true, keep;
		public string tag = "Untagged";

		public GameObject(string name = "GameObject", params Type[] types)
		{
			this.name = name;
			Attach(types.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform());
			foreach (var t in types.Where(t => t != typeof(RectTransform))) AddComponent(t);
			Host.objects.Add(this);
		}

		public Transform transform => (Transform)components[0];
		public GameObject gameObject => this;
		public bool activeSelf => active;
		public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		public void SetActive(bool value) => active = value;

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

		public Component AddComponent(Type type) => Attach((Component)Activator.CreateInstance(type, true));

		internal Component Attach(Component c)
		{
			c.gameObject = this;
			components.Add(c);
			return c;
		}

		public T GetComponent<T>() => components.Where(c => !c.destroyed).OfType<T>().FirstOrDefault();

		public T[] GetComponentsInChildren<T>(bool includeInactive = false) =>
			Tree().Where(g => includeInactive || g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToArray();

		internal IEnumerable<GameObject> Tree() => new[] { this }.Concat(transform.children.SelectMany(c => c.gameObject.Tree()));

		/// <summary>
		/// Matches only an exact name; Unity's Find also accepts a path with slashes.
		/// </summary>
		public static GameObject Find(string name) => Host.objects.FirstOrDefault(g => g.alive && g.name == name && g.activeInHierarchy);

		public void SendMessage(string methodName, object value = null)
		{
			// A missing method is silently skipped here, where Unity by default logs an error when
			// no receiver is found.
			foreach (var b in components.OfType<MonoBehaviour>().ToArray()) b.Call(methodName, value);
		}
	}

	public class Component : Object
	{
		[field: NonSerialized] public GameObject gameObject { get; internal set; }

		public Transform transform => gameObject.transform;
		public override string name { get => gameObject.name; set => gameObject.name = value; }
		internal override bool alive => !destroyed && gameObject.alive;

		public T GetComponent<T>() => gameObject.GetComponent<T>();
	}

	public class Transform : Component, IEnumerable
	{
		[NonSerialized] Transform parentTransform;
		[NonSerialized] internal List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;
		Vector3 euler;

		public Transform parent
		{
			get => parentTransform;
			set { var p = position; SetParent(value); position = p; }
		}

		internal void SetParent(Transform p)
		{
			parentTransform?.children.Remove(this);
			parentTransform = p;
			p?.children.Add(this);
		}

		public Vector3 position
		{
			// World position here is a plain sum of offsets, ignoring parent rotation and scale,
			// unlike Unity.
			get => parentTransform == null ? localPosition : parentTransform.position + localPosition;
			set => localPosition = parentTransform == null ? value : value - parentTransform.position;
		}

		public Vector3 eulerAngles
		{
			get => euler;
			set => euler = new Vector3(Wrap(value.x), Wrap(value.y), Wrap(value.z));
		}

		static float Wrap(float a) => (a % 360f + 360f) % 360f;

		/// <summary>
		/// Angles are added per axis, not composed as rotations in local space as in Unity.
		/// </summary>
		public void Rotate(Vector3 angles) => eulerAngles = euler + angles;

		public void Rotate(float x, float y, float z) => Rotate(new Vector3(x, y, z));

		public Transform FindChild(string name) => children.FirstOrDefault(c => c.name == name);

		public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();
	}

	public sealed class RectTransform : Transform
	{
		public Vector2 anchoredPosition;
	}

	public class MonoBehaviour : Component
	{
		[NonSerialized] internal bool started;
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

		internal object Call(string method, object value = null)
		{
			var key = (GetType(), method);
			if (!methods.TryGetValue(key, out var m))
				methods[key] = m = GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (m == null) return null;
			var args = m.GetParameters().Length == 0 ? null : new[] { value };
			return m.Invoke(this, BindingFlags.DoNotWrapExceptions, null, args, null);
		}

		public void Invoke(string methodName, float time) => Host.invokes.Add((this, Time.time + time, methodName));

		public void CancelInvoke(string methodName) => Host.invokes.RemoveAll(i => i.owner == this && i.method == methodName);

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			var c = new Coroutine { owner = this, routine = routine };
			// The first step runs only in a later frame, whereas Unity runs a coroutine up to its
			// first yield inside StartCoroutine.
			Host.coroutines.Add(c);
			return c;
		}

		public Coroutine StartCoroutine(string methodName)
		{
			var c = StartCoroutine((IEnumerator)Call(methodName));
			c.name = methodName;
			return c;
		}

		public void StopCoroutine(string methodName) => Host.coroutines.RemoveAll(c => c.owner == this && c.name == methodName);

		public static void print(object message) => Debug.Log(message);
	}

	public sealed class Coroutine
	{
		internal MonoBehaviour owner;
		internal string name;
		internal IEnumerator routine;
		internal float wake;
	}

	public sealed class WaitForSeconds
	{
		internal float seconds;
		public WaitForSeconds(float seconds) => this.seconds = seconds;
	}
}
