// Stand-in of the Unity engine (not the engine itself): game objects and transforms — components, tags, active
// state, the parent/child hierarchy with world positions, finding objects and sending messages.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool activeSelfValue = true, keep, isAsset;
		readonly Transform _transform;

		public GameObject() : this("New Game Object") {}
		public GameObject(string name)
		{
			this.name = name;
			_transform = new Transform();
			_transform.go = this;
			components.Add(_transform);
			isAsset = Engine.buildingAsset;
			Engine.Register(this);
		}
		public GameObject(string name, params Type[] components) : this(name) { foreach (Type t in components) AddComponent(t); }

		public Transform transform => _transform;
		public GameObject gameObject => this;
		/// <summary>
		/// This stub accepts any string as a tag. Unity raises an error when the tag is not defined
		/// in the project's tag list.
		/// </summary>
		public string tag { get; set; } = "Untagged";
		public int layer { get; set; }
		public bool activeSelf => activeSelfValue;
		public bool activeInHierarchy => activeSelfValue && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
		public bool active { get => activeInHierarchy; set => SetActive(value); }
		public bool isStatic { get; set; }

		public void SetActive(bool value)
		{
			if (activeSelfValue == value) return;
			List<GameObject> subtree = Subtree().ToList();
			var was = subtree.ToDictionary(g => g, g => g.activeInHierarchy);
			activeSelfValue = value;
			foreach (GameObject g in subtree)
			{
				bool now = g.activeInHierarchy;
				if (now == was[g] || g.isAsset || g.destroyed) continue;
				if (now) Engine.Activate(g);
				else Engine.Deactivate(g);
			}
		}

		internal IEnumerable<GameObject> Subtree()
		{
			yield return this;
			foreach (Transform c in transform.children.ToList())
				foreach (GameObject g in c.gameObject.Subtree()) yield return g;
		}

		public Collider collider => GetComponent<Collider>();
		public Renderer renderer => GetComponent<Renderer>();
		public Rigidbody rigidbody => GetComponent<Rigidbody>();
		public AudioSource audio => GetComponent<AudioSource>();
		public Camera camera => GetComponent<Camera>();
		public Animation animation => GetComponent<Animation>();
		public GUITexture guiTexture => GetComponent<GUITexture>();
		public GUIText guiText => GetComponent<GUIText>();
		public ParticleEmitter particleEmitter => GetComponent<ParticleEmitter>();

		internal IEnumerable<Component> Live => components.Where(c => !c.destroyed);
		public T GetComponent<T>() where T : Component => Live.OfType<T>().FirstOrDefault();
		public Component GetComponent(Type type) => Live.FirstOrDefault(type.IsInstanceOfType);
		public Component GetComponent(string type) => Live.FirstOrDefault(c => c.GetType().Name == type);
		public T[] GetComponents<T>() where T : Component => Live.OfType<T>().ToArray();
		public T GetComponentInChildren<T>() where T : Component => GetComponentsInChildren<T>().FirstOrDefault();
		public T[] GetComponentsInChildren<T>() where T : Component => GetComponentsInChildren<T>(false);
		public T[] GetComponentsInChildren<T>(bool includeInactive) where T : Component =>
			Subtree().Where(g => includeInactive || g.activeInHierarchy).SelectMany(g => g.Live.OfType<T>()).ToArray();

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
		public Component AddComponent(string className)
		{
			Type t = Engine.FindType(className);
			if (t == null) { Debug.LogError("AddComponent: script '" + className + "' not found"); return null; }
			return AddComponent(t);
		}
		public Component AddComponent(Type type)
		{
			if (type == typeof(Transform)) return transform;
			var c = (Component)Activator.CreateInstance(type, true);
			c.go = this;
			c.name = name;
			if (c is MonoBehaviour) Cloner.FillEmptyCollections(c);
			components.Add(c);
			if (c is MonoBehaviour mb && activeInHierarchy && !isAsset) Engine.Awaken(mb);
			return c;
		}

		/// <summary>
		/// This is a plain string comparison in this stub. Unity logs an error when the tag is not
		/// defined.
		/// </summary>
		public bool CompareTag(string t) => tag == t;

		public void SendMessage(string methodName) => SendMessage(methodName, null, SendMessageOptions.RequireReceiver, false);
		public void SendMessage(string methodName, object value) => SendMessage(methodName, value, SendMessageOptions.RequireReceiver, true);
		public void SendMessage(string methodName, SendMessageOptions options) => SendMessage(methodName, null, options, false);
		public void SendMessage(string methodName, object value, SendMessageOptions options) => SendMessage(methodName, value, options, true);
		void SendMessage(string methodName, object value, SendMessageOptions options, bool hasValue)
		{
			if (!Deliver(methodName, value, hasValue) && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver! (" + name + ")");
		}
		internal bool Deliver(string methodName, object value, bool hasValue)
		{
			bool any = false;
			if (destroyed) return false;
			foreach (MonoBehaviour mb in Live.OfType<MonoBehaviour>().ToList())
				if (!mb.destroyed) any |= Messages.Call(mb, methodName, value, hasValue);
			return any;
		}
		public void BroadcastMessage(string methodName, object parameter) => BroadcastMessage(methodName, parameter, SendMessageOptions.RequireReceiver);
		public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options)
		{
			bool any = false;
			foreach (GameObject g in Subtree().Where(g => g.activeInHierarchy).ToList()) any |= g.Deliver(methodName, parameter, true);
			if (!any && options == SendMessageOptions.RequireReceiver) Debug.LogError("BroadcastMessage " + methodName + " has no receiver! (" + name + ")");
		}
		public void SendMessageUpwards(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			bool any = false;
			for (Transform t = transform; t != null; t = t.parent) any |= t.gameObject.Deliver(methodName, value, value != null);
			if (!any && options == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessageUpwards " + methodName + " has no receiver! (" + name + ")");
		}

		public static GameObject Find(string name)
		{
			if (name == null) return null;
			if (name.Contains("/"))
			{
				string[] parts = name.Trim('/').Split('/');
				foreach (GameObject root in Engine.SceneObjects().Where(g => g.transform.parent == null && g.name == parts[0] && g.activeInHierarchy))
				{
					Transform t = root.transform;
					for (int i = 1; i < parts.Length && t != null; i++) t = t.Find(parts[i]);
					if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
				}
				return null;
			}
			return Engine.SceneObjects().FirstOrDefault(g => g.name == name && g.activeInHierarchy);
		}
		public static GameObject FindWithTag(string tag) => FindGameObjectWithTag(tag);
		/// <summary>
		/// Here, an undefined tag just finds nothing: null from this method and an empty array from
		/// FindGameObjectsWithTag. Unity throws a UnityException for a tag that is not defined.
		/// </summary>
		public static GameObject FindGameObjectWithTag(string tag) => Engine.SceneObjects().FirstOrDefault(g => g.tag == tag && g.activeInHierarchy);
		public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.SceneObjects().Where(g => g.tag == tag && g.activeInHierarchy).ToArray();
		public static GameObject CreatePrimitive(PrimitiveType type)
		{
			// This stub adds only a MeshRenderer and a collider, and every type other than Sphere
			// and Capsule gets a BoxCollider. Unity also adds a MeshFilter holding the primitive's
			// mesh, gives Cylinder a CapsuleCollider, and gives Plane and Quad a MeshCollider.
			var g = new GameObject(type.ToString());
			g.AddComponent<MeshRenderer>();
			if (type == PrimitiveType.Sphere) g.AddComponent<SphereCollider>();
			else if (type == PrimitiveType.Capsule) g.AddComponent<CapsuleCollider>();
			else g.AddComponent<BoxCollider>();
			return g;
		}
	}

	public class Transform : Component, IEnumerable
	{
		internal Vector3 localPos, localScl = Vector3.one;
		internal Quaternion localRot = Quaternion.identity;
		internal Transform _parent;
		internal readonly List<Transform> children = new List<Transform>();

		public Vector3 localPosition { get => localPos; set => localPos = value; }
		public Quaternion localRotation { get => localRot; set => localRot = value; }
		public Vector3 localScale { get => localScl; set => localScl = value; }
		public Vector3 localEulerAngles { get => localRot.eulerAngles; set => localRot = Quaternion.Euler(value); }
		public Vector3 position
		{
			get => _parent == null ? localPos : _parent.TransformPoint(localPos);
			set => localPos = _parent == null ? value : _parent.InverseTransformPoint(value);
		}
		public Quaternion rotation
		{
			get => _parent == null ? localRot : _parent.rotation * localRot;
			set => localRot = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value;
		}
		public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
		/// <summary>
		/// Here the scale is the component-wise product of the local scales along the parent chain,
		/// with rotation ignored. Unity derives lossyScale from the world matrix, so the two differ
		/// for a rotated child under a non-uniformly scaled parent.
		/// </summary>
		public Vector3 lossyScale => _parent == null ? localScl : Vector3.Scale(_parent.lossyScale, localScl);
		public Vector3 forward => rotation * Vector3.forward;
		public Vector3 up => rotation * Vector3.up;
		public Vector3 right => rotation * Vector3.right;
		public int childCount => children.Count(c => !c.go.destroyed);
		public Transform root => _parent == null ? this : _parent.root;

		public Transform parent
		{
			get => _parent;
			set
			{
				if (_parent == value) return;
				for (Transform p = value; p != null; p = p._parent) if (p == this) return;
				Vector3 pos = position, scl = lossyScale;
				Quaternion rot = rotation;
				bool wasActive = go.activeInHierarchy;
				_parent?.children.Remove(this);
				_parent = value;
				_parent?.children.Add(this);
				position = pos;
				rotation = rot;
				Vector3 ps = _parent == null ? Vector3.one : _parent.lossyScale;
				localScl = new Vector3(Div(scl.x, ps.x), Div(scl.y, ps.y), Div(scl.z, ps.z));
				if (value != null && value.go.isAsset && !go.isAsset) foreach (GameObject g in go.Subtree()) g.isAsset = true;
				bool nowActive = go.activeInHierarchy;
				if (wasActive != nowActive && !go.isAsset)
					foreach (GameObject g in go.Subtree()) { if (nowActive) Engine.Activate(g); else Engine.Deactivate(g); }
			}
		}
		static float Div(float a, float b) => b == 0 ? a : a / b;

		public void SetParent(Transform p) => parent = p;
		public Transform GetChild(int index) => children.Where(c => !c.go.destroyed).ElementAt(index);
		public Transform Find(string n) => children.FirstOrDefault(c => !c.go.destroyed && c.go.name == n);
		public Transform FindChild(string n) => Find(n);
		public IEnumerator GetEnumerator() => children.Where(c => !c.go.destroyed).ToList().GetEnumerator();
		public bool IsChildOf(Transform p) { for (Transform t = this; t != null; t = t._parent) if (t == p) return true; return false; }
		public void DetachChildren() { foreach (Transform c in children.ToList()) c.parent = null; }

		public Vector3 TransformPoint(Vector3 p) => position + rotation * Vector3.Scale(lossyScale, p);
		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 d = Quaternion.Inverse(rotation) * (p - position), s = lossyScale;
			return new Vector3(Div(d.x, s.x), Div(d.y, s.y), Div(d.z, s.z));
		}
		public Vector3 TransformDirection(Vector3 direction) => rotation * direction;
		public Vector3 InverseTransformDirection(Vector3 direction) => Quaternion.Inverse(rotation) * direction;

		public void Translate(Vector3 translation) => position += rotation * translation;
		public void Translate(float x, float y, float z) => Translate(new Vector3(x, y, z));
		public void Translate(Vector3 translation, Space relativeTo) { if (relativeTo == Space.World) position += translation; else Translate(translation); }
		public void Rotate(float xAngle, float yAngle, float zAngle) => localRot = localRot * Quaternion.Euler(xAngle, yAngle, zAngle);
		public void Rotate(Vector3 eulers) => Rotate(eulers.x, eulers.y, eulers.z);
		public void RotateAround(Vector3 point, Vector3 axis, float angle)
		{
			Quaternion q = Quaternion.AngleAxis(angle, axis);
			position = point + q * (position - point);
			rotation = q * rotation;
		}
		public void LookAt(Vector3 worldPosition) => LookAt(worldPosition, Vector3.up);
		public void LookAt(Vector3 worldPosition, Vector3 worldUp)
		{
			Vector3 d = worldPosition - position;
			if (d.sqrMagnitude > 1e-10f) rotation = Quaternion.LookRotation(d, worldUp);
		}
		public void LookAt(Transform target) => LookAt(target.position);
		internal override void CopyFrom(Component src, Func<object, object> remap)
		{
			var t = (Transform)src;
			localPos = t.localPos; localRot = t.localRot; localScl = t.localScl;
		}
	}

	public enum Space { World, Self }

	/// <summary>Instantiate's deep copy: the hierarchy, components, serialized fields, references remapped.</summary>
	internal static class Cloner
	{
		internal static GameObject Clone(GameObject src, Vector3 position, Quaternion rotation)
		{
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			bool wasAsset = Engine.buildingAsset;
			Engine.buildingAsset = false;
			GameObject root;
			try { root = CopyTree(src, null, map); }
			finally { Engine.buildingAsset = wasAsset; }
			root.name = src.name + "(Clone)";
			Func<object, object> remap = null;
			remap = v => v is Object o && map.TryGetValue(o, out object c) ? c : v;
			foreach (var pair in map.ToList())
				if (pair.Key is Component sc) CopyFields(sc, (Component)pair.Value, remap);
			root.transform.localPos = position;
			root.transform.localRot = rotation;
			if (Engine.buildingAsset) foreach (GameObject g in root.Subtree()) g.isAsset = true;
			else if (root.activeInHierarchy) foreach (GameObject g in root.Subtree()) if (g.activeInHierarchy) Engine.Activate(g);
			return root;
		}

		static GameObject CopyTree(GameObject src, Transform parent, Dictionary<object, object> map)
		{
			var g = new GameObject(src.name) { tag = src.tag, layer = src.layer };
			g.activeSelfValue = src.activeSelfValue;
			map[src] = g;
			map[src.transform] = g.transform;
			if (parent != null) { g.transform._parent = parent; parent.children.Add(g.transform); }
			foreach (Component c in src.Live)
			{
				if (c is Transform) continue;
				var copy = (Component)Activator.CreateInstance(c.GetType(), true);
				copy.go = g;
				copy.name = g.name;
				g.components.Add(copy);
				map[c] = copy;
			}
			foreach (Transform ch in src.transform.children.ToList())
				if (!ch.go.destroyed) CopyTree(ch.go, g.transform, map);
			return g;
		}

		static void CopyFields(Component src, Component dst, Func<object, object> remap)
		{
			if (src is Transform) { dst.CopyFrom(src, remap); return; }
			if (!(src is MonoBehaviour) || src.GetType().Assembly == typeof(Object).Assembly) { dst.CopyFrom(src, v => CopyValue(v, remap)); return; }
			((Behaviour)dst)._enabled = ((Behaviour)src)._enabled;
			for (Type t = src.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (Serialized(f)) f.SetValue(dst, CopyValue(f.GetValue(src), remap));
		}

		static bool Serialized(FieldInfo f)
		{
			if (f.IsInitOnly || f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute))) return false;
			if (!f.IsPublic && !f.IsDefined(typeof(SerializeField))) return false;
			return Serializable(f.FieldType);
		}

		static bool Serializable(Type t)
		{
			if (t.IsArray) return Serializable(t.GetElementType());
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0]);
			return t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)
				|| (t.IsValueType && t.Namespace == "UnityEngine") || t.IsDefined(typeof(SerializableAttribute));
		}

		static object CopyValue(object v, Func<object, object> remap)
		{
			if (v is Array a)
			{
				Array n = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) n.SetValue(remap(a.GetValue(i)), i);
				return n;
			}
			if (v is IList l && v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>))
			{
				var n = (IList)Activator.CreateInstance(v.GetType());
				foreach (object o in l) n.Add(remap(o));
				return n;
			}
			// An instance of a [Serializable] class is not an Object, so remap hands it back
			// unchanged. The clone, and any array or List copied above, then shares that instance
			// with the source. Unity's Instantiate gives the clone its own copy of such instances.
			return remap(v);
		}

		/// <summary>As the serializer leaves them: null serialized array and List fields of a script start empty.</summary>
		internal static void FillEmptyCollections(Component c)
		{
			for (Type t = c.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (!Serialized(f) || f.GetValue(c) != null) continue;
					if (f.FieldType.IsArray) f.SetValue(c, Array.CreateInstance(f.FieldType.GetElementType(), 0));
					else if (f.FieldType.IsGenericType) f.SetValue(c, Activator.CreateInstance(f.FieldType));
					else if (f.FieldType == typeof(string)) f.SetValue(c, "");
				}
		}
	}
}
