// Stand-in of the Unity engine (not the engine itself): the object model — objects, game objects, components,
// scripts, messages, coroutines, instantiation and destruction — as the scripts rely on it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
	public enum PrimitiveType { Sphere, Capsule, Cylinder, Cube, Plane, Quad }

	public class HideInInspector : Attribute {}
	[AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute {}

	public class Object
	{
		static int nextId;
		internal bool destroyed;
		readonly int id = ++nextId;
		string ownName = "";
		/// <summary>A component's name is its object's name, as in the engine.</summary>
		public string name
		{
			get => this is Component c && c.go != null ? c.go.name : ownName;
			set { if (this is Component c && c.go != null) c.go.name = value; else ownName = value; }
		}

		public int GetInstanceID() => id;
		static bool Dead(Object o) => (object)o == null || o.destroyed;
		public static bool operator ==(Object a, Object b)
		{
			bool an = Dead(a), bn = Dead(b);
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) => !(a == b);
		public static implicit operator bool(Object o) => !Dead(o);
		public override bool Equals(object o) => o is Object ob ? this == ob : (o == null && destroyed);
		public override int GetHashCode() => id;
		public override string ToString() => name + " (" + GetType().Name + ")";

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			if (Dead(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject src = original as GameObject ?? (original as Component)?.gameObject;
			if (src == null)
			{
				Object copy = (Object)original.MemberwiseClone();
				copy.destroyed = false;
				copy.name = original.name + "(Clone)";
				return copy;
			}
			GameObject clone = Cloner.Clone(src, position, rotation);
			// The returned component is the first one of the same type on the cloned object,
			// whereas Unity returns the clone of the exact component passed in, which differs when
			// an object holds two components of one type.
			if (original is Component c) return clone.GetComponents<Component>().FirstOrDefault(x => x.GetType() == c.GetType());
			return clone;
		}
		public static Object Instantiate(Object original) => Instantiate(original,
			(original as GameObject ?? (original as Component)?.gameObject)?.transform.position ?? Vector3.zero,
			(original as GameObject ?? (original as Component)?.gameObject)?.transform.rotation ?? Quaternion.identity);

		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t)
		{
			if (Dead(obj)) return;
			Engine.ScheduleDestroy(obj, Time.time + t);
		}
		public static void DestroyImmediate(Object obj) { if (!Dead(obj)) Engine.DestroyNow(obj); }
		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			if (go != null) go.transform.root.gameObject.keep = true;
		}
		public static Object FindObjectOfType(Type type) => FindObjectsOfType(type).FirstOrDefault();
		public static Object[] FindObjectsOfType(Type type)
		{
			var list = new List<Object>();
			foreach (GameObject go in Engine.SceneObjects())
			{
				if (!go.activeInHierarchy) continue;
				if (type.IsAssignableFrom(typeof(GameObject))) list.Add(go);
				foreach (Component c in go.Live)
					if (type.IsInstanceOfType(c) && (!(c is Behaviour b) || b.enabled)) list.Add(c);
			}
			return list.ToArray();
		}
		public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));
	}

	public class Component : Object
	{
		internal GameObject go;
		public GameObject gameObject => go;
		public Transform transform => go?.transform;
		public string tag { get => go.tag; set => go.tag = value; }
		public bool active { get => go.activeSelf; set => go.SetActive(value); }
		public Collider collider => go.collider;
		public Renderer renderer => go.renderer;
		public Rigidbody rigidbody => go.rigidbody;
		public AudioSource audio => go.audio;
		public Camera camera => go.camera;
		public Animation animation => go.animation;
		public GUITexture guiTexture => go.guiTexture;
		public GUIText guiText => go.guiText;
		public ParticleEmitter particleEmitter => go.particleEmitter;
		public T GetComponent<T>() where T : Component => go.GetComponent<T>();
		public Component GetComponent(Type type) => go.GetComponent(type);
		public Component GetComponent(string type) => go.GetComponent(type);
		public T GetComponentInChildren<T>() where T : Component => go.GetComponentInChildren<T>();
		public T[] GetComponents<T>() where T : Component => go.GetComponents<T>();
		public T[] GetComponentsInChildren<T>() where T : Component => go.GetComponentsInChildren<T>();
		public bool CompareTag(string t) => go.tag == t;
		public void SendMessage(string methodName) => go.SendMessage(methodName);
		public void SendMessage(string methodName, object value) => go.SendMessage(methodName, value);
		public void SendMessage(string methodName, SendMessageOptions options) => go.SendMessage(methodName, options);
		public void SendMessage(string methodName, object value, SendMessageOptions options) => go.SendMessage(methodName, value, options);
		public void BroadcastMessage(string methodName, object parameter) => go.BroadcastMessage(methodName, parameter);
		public void SendMessageUpwards(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) => go.SendMessageUpwards(methodName, value, options);
		internal virtual void CopyFrom(Component src, Func<object, object> remap)
		{
			for (Type t = GetType(); t != null && t != typeof(Component); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					f.SetValue(this, remap(f.GetValue(src)));
		}
	}

	public class Behaviour : Component
	{
		internal bool _enabled = true;
		public bool enabled
		{
			get => _enabled;
			set
			{
				if (_enabled == value) return;
				_enabled = value;
				if (this is MonoBehaviour mb && go != null && go.activeInHierarchy && !go.isAsset && mb.awoken)
					Messages.Call(mb, value ? "OnEnable" : "OnDisable");
			}
		}
	}

	public class YieldInstruction {}
	public sealed class WaitForSeconds : YieldInstruction { internal float seconds; public WaitForSeconds(float seconds) { this.seconds = seconds; } }
	public sealed class WaitForFixedUpdate : YieldInstruction {}
	public sealed class WaitForEndOfFrame : YieldInstruction {}

	public sealed class Coroutine : YieldInstruction
	{
		internal IEnumerator routine;
		internal MonoBehaviour owner;
		internal bool done;
		internal object waiting;
		internal float resumeAt;
		internal int yieldFrame;
		internal string methodName;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;
		internal readonly Dictionary<string, List<(float at, float rate)>> invokes = new Dictionary<string, List<(float, float)>>();

		public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine, null);
		public Coroutine StartCoroutine(string methodName) => StartCoroutine(methodName, null);
		public Coroutine StartCoroutine(string methodName, object value)
		{
			MethodInfo m = Messages.Find(GetType(), methodName);
			if (m == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
			object r = Messages.Invoke(this, m, value, true);
			return r is IEnumerator e ? Engine.StartCoroutine(this, e, methodName) : null;
		}
		public void StopCoroutine(string methodName) => Engine.StopCoroutines(this, methodName);
		public void StopAllCoroutines() => Engine.StopCoroutines(this, null);
		public void Invoke(string methodName, float time) => AddInvoke(methodName, time, -1f);
		public void InvokeRepeating(string methodName, float time, float repeatRate) => AddInvoke(methodName, time, repeatRate);
		void AddInvoke(string methodName, float time, float rate)
		{
			if (!invokes.TryGetValue(methodName, out var l)) invokes[methodName] = l = new List<(float, float)>();
			l.Add((Time.time + time, rate));
			Engine.invokers.Add(this);
		}
		public void CancelInvoke() => invokes.Clear();
		public void CancelInvoke(string methodName) => invokes.Remove(methodName);
		public bool IsInvoking(string methodName) => invokes.TryGetValue(methodName, out var l) && l.Count > 0;
		public bool IsInvoking() => invokes.Values.Any(l => l.Count > 0);
		public static void print(object message) => Debug.Log(message);
	}

	/// <summary>Finds and calls script methods by name, as the engine's messages do.</summary>
	internal static class Messages
	{
		static readonly Dictionary<(Type, string), MethodInfo> cache = new Dictionary<(Type, string), MethodInfo>();
		const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		internal static MethodInfo Find(Type t, string name)
		{
			if (cache.TryGetValue((t, name), out MethodInfo m)) return m;
			for (Type c = t; c != null && c != typeof(MonoBehaviour) && m == null; c = c.BaseType)
				m = c.GetMethods(Flags).Where(x => x.Name == name && x.GetParameters().Length <= 1)
					.OrderBy(x => x.GetParameters().Length).FirstOrDefault();
			return cache[(t, name)] = m;
		}

		internal static object Invoke(MonoBehaviour target, MethodInfo m, object value, bool hasValue)
		{
			ParameterInfo[] ps = m.GetParameters();
			object[] args = ps.Length == 0 ? null : new object[] { Coerce(value, ps[0].ParameterType) };
			try { return m.Invoke(target, args); }
			catch (TargetInvocationException e) { Engine.ReportException(e.InnerException, target, m.Name); return null; }
			catch (ArgumentException e) { Engine.ReportException(e, target, m.Name); return null; }
		}

		static object Coerce(object v, Type t)
		{
			if (v == null) return t.IsValueType ? Activator.CreateInstance(t) : null;
			if (t.IsInstanceOfType(v)) return v;
			if (t.IsPrimitive && v is IConvertible) return Convert.ChangeType(v, t);
			return v;
		}

		/// <summary>Calls a message on one script; an IEnumerator result runs as a coroutine. True if it has the method.</summary>
		internal static bool Call(MonoBehaviour mb, string name, object value = null, bool hasValue = false)
		{
			MethodInfo m = Find(mb.GetType(), name);
			if (m == null) return false;
			object r = Invoke(mb, m, value, hasValue);
			if (r is IEnumerator e) Engine.StartCoroutine(mb, e, name);
			return true;
		}
	}
}
