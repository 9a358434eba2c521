// Stand-in of the Unity engine (not the engine itself): the built-in components — camera, colliders and
// physics contacts, rigidbodies, the plain NavMeshAgent mover, GUI elements and mouse events, and the state
// holders of rendering, sound and legacy animation (whose clips' events it sends).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public sealed class Camera : Behaviour
	{
		public float fieldOfView = 60f, nearClip = 0.3f, farClip = 1000f, orthoSize = 5f;
		public bool orthographic;
		public static Camera main => Engine.SceneObjects().Where(g => g.tag == "MainCamera" && g.activeInHierarchy)
			.Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);
		public float nearClipPlane { get => nearClip; set => nearClip = value; }
		public float farClipPlane { get => farClip; set => farClip = value; }
		public float orthographicSize { get => orthoSize; set => orthoSize = value; }
		public float aspect => (float)Screen.width / Screen.height;
		public float depth { get; set; }

		internal static bool Sees(Vector3 at, Vector3 half)
		{
			var cams = Engine.Active<Camera>().ToList();
			return cams.Count == 0 || cams.Any(c =>
			{
				Vector3 a = c.WorldToViewportPoint(at - half), b = c.WorldToViewportPoint(at + half);
				return Math.Max(a.x, b.x) >= 0f && Math.Min(a.x, b.x) <= 1f && Math.Max(a.y, b.y) >= 0f && Math.Min(a.y, b.y) <= 1f
					&& c.WorldToViewportPoint(at).z >= c.nearClip && c.WorldToViewportPoint(at).z <= c.farClip;
			});
		}
		float HalfHeight(float z) => orthographic ? orthoSize : (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad) * z;
		public Vector3 ViewportToWorldPoint(Vector3 p)
		{
			float hh = HalfHeight(p.z), hw = hh * aspect;
			return transform.position + transform.rotation * new Vector3((p.x - 0.5f) * 2f * hw, (p.y - 0.5f) * 2f * hh, p.z);
		}
		public Vector3 ScreenToWorldPoint(Vector3 p) => ViewportToWorldPoint(new Vector3(p.x / Screen.width, p.y / Screen.height, p.z));
		public Vector3 WorldToViewportPoint(Vector3 w)
		{
			Vector3 l = Quaternion.Inverse(transform.rotation) * (w - transform.position);
			float hh = HalfHeight(l.z), hw = hh * aspect;
			if (hh == 0) return new Vector3(0.5f, 0.5f, l.z);
			return new Vector3(l.x / (2f * hw) + 0.5f, l.y / (2f * hh) + 0.5f, l.z);
		}
		public Vector3 WorldToScreenPoint(Vector3 w)
		{
			Vector3 v = WorldToViewportPoint(w);
			return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z);
		}
		public Ray ScreenPointToRay(Vector3 p)
		{
			Vector3 near = ScreenToWorldPoint(new Vector3(p.x, p.y, nearClip));
			Vector3 far = ScreenToWorldPoint(new Vector3(p.x, p.y, nearClip + 1f));
			return new Ray(near, far - near);
		}
	}

	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
		public Vector3 center;
		public Rigidbody attachedRigidbody { get { for (Transform t = transform; t != null; t = t.parent) { var r = t.GetComponent<Rigidbody>(); if (r) return r; } return null; } }
		internal virtual Vector3 LocalSize => Vector3.one;
		/// <summary>
		/// The box is axis-aligned and ignores rotation, and a sphere or capsule is scaled per
		/// axis, unlike Unity, whose bounds enclose the rotated collider and scale a sphere's
		/// radius by the largest axis.
		/// </summary>
		public Bounds bounds
		{
			get
			{
				Vector3 s = transform.lossyScale, size = LocalSize;
				return new Bounds(transform.TransformPoint(center), new Vector3(Math.Abs(s.x * size.x), Math.Abs(s.y * size.y), Math.Abs(s.z * size.z)));
			}
		}
		public Vector3 ClosestPointOnBounds(Vector3 position) => bounds.ClosestPoint(position);
		/// <summary>A ray that starts inside the collider does not hit it, as in the engine.</summary>
		public bool Raycast(Ray ray, out RaycastHit hitInfo, float distance)
		{
			// Only the box bounds are tested, so a sphere or capsule is hit at its box corners,
			// unlike Unity, which hits the collider's real shape.
			float d = bounds.Contains(ray.origin) ? -1f : bounds.IntersectRay(ray);
			hitInfo = new RaycastHit { _collider = this, _point = ray.GetPoint(Math.Max(0, d)), _distance = d };
			return d >= 0 && d <= distance;
		}
	}
	public class BoxCollider : Collider { public Vector3 size = Vector3.one; internal override Vector3 LocalSize => size; }
	public class SphereCollider : Collider { public float radius = 0.5f; internal override Vector3 LocalSize => Vector3.one * (radius * 2f); }
	public class CapsuleCollider : Collider
	{
		public float radius = 0.5f, height = 2f;
		public int direction = 1;
		internal override Vector3 LocalSize
		{
			get { float d = radius * 2f, h = Math.Max(height, d); return direction == 0 ? new Vector3(h, d, d) : direction == 2 ? new Vector3(d, d, h) : new Vector3(d, h, d); }
		}
	}
	/// <summary>
	/// A mesh collider is a box of size one here, whatever its mesh, unlike Unity, which collides
	/// against the mesh itself.
	/// </summary>
	public class MeshCollider : BoxCollider {}
	public class CharacterController : CapsuleCollider { public bool isGrounded { get; internal set; } }

	public class Collision
	{
		internal Collider other;
		public Collider collider => other;
		public GameObject gameObject => other?.gameObject;
		public Transform transform => other?.transform;
		public Rigidbody rigidbody => other?.attachedRigidbody;
		public Vector3 relativeVelocity { get; internal set; }
	}

	public enum ForceMode { Force = 0, Acceleration = 5, Impulse = 1, VelocityChange = 2 }

	public class Rigidbody : Component
	{
		public Vector3 velocity { get; set; }
		public Vector3 angularVelocity { get; set; }
		public bool isKinematic { get; set; }
		public bool useGravity { get; set; } = true;
		public float mass { get; set; } = 1f;
		public float drag { get; set; }
		public bool freezeRotation { get; set; }
		public Vector3 position { get => transform.position; set => transform.position = value; }
		public void AddForce(Vector3 force) => AddForce(force, ForceMode.Force);
		public void AddForce(Vector3 force, ForceMode mode)
		{
			// The velocity changes at once, unlike Unity, where an added force is applied at the
			// next physics step.
			if (isKinematic) return;
			float dt = Time.fixedDeltaTime;
			switch (mode)
			{
				case ForceMode.Force: velocity += force * (dt / mass); break;
				case ForceMode.Acceleration: velocity += force * dt; break;
				case ForceMode.Impulse: velocity += force / mass; break;
				default: velocity += force; break;
			}
		}
		public void AddForce(float x, float y, float z) => AddForce(new Vector3(x, y, z));
		public void AddForce(float x, float y, float z, ForceMode mode) => AddForce(new Vector3(x, y, z), mode);
		public void AddRelativeForce(Vector3 force) => AddForce(transform.TransformDirection(force));
		public void MovePosition(Vector3 p) => transform.position = p;
		public void Sleep() => velocity = Vector3.zero;
	}

	public static class Physics
	{
		public static Vector3 gravity { get; set; } = new Vector3(0, -9.81f, 0);
		internal static readonly Dictionary<(Collider, Collider), bool> contacts = new Dictionary<(Collider, Collider), bool>();
		const int DefaultRaycastLayers = ~(1 << 2);

		static List<Collider> Colliders() => Engine.SceneObjects().Where(g => g.activeInHierarchy)
			.SelectMany(g => g.Live.OfType<Collider>()).Where(c => c.enabled).ToList();

		internal static void Simulate(float dt)
		{
			foreach (Rigidbody rb in Engine.SceneObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.Live.OfType<Rigidbody>()).ToList())
			{
				if (rb.isKinematic) continue;
				if (rb.useGravity) rb.velocity += gravity * dt;
				if (rb.drag > 0) rb.velocity *= Math.Max(0f, 1f - rb.drag * dt);
				rb.transform.position += rb.velocity * dt;
			}
			List<Collider> all = Colliders();
			var bounds = all.ToDictionary(c => c, c => c.bounds);
			var bodies = all.ToDictionary(c => c, c => c.attachedRigidbody != null || c is CharacterController);
			var now = new Dictionary<(Collider, Collider), bool>();
			for (int i = 0; i < all.Count; i++)
				for (int j = i + 1; j < all.Count; j++)
				{
					Collider a = all[i], b = all[j];
					if (!bodies[a] && !bodies[b]) continue;
					if (a.attachedRigidbody != null && a.attachedRigidbody == b.attachedRigidbody) continue;
					// Layers are not consulted here, unlike Unity, whose layer collision matrix
					// can keep two layers from touching.
					if (bounds[a].Intersects(bounds[b])) now[(a, b)] = a.isTrigger || b.isTrigger;
				}
			var events = new List<(Collider a, Collider b, bool trigger, string phase)>();
			foreach (var kv in now) events.Add((kv.Key.Item1, kv.Key.Item2, kv.Value, contacts.ContainsKey(kv.Key) ? "Stay" : "Enter"));
			foreach (var kv in contacts)
				if (!now.ContainsKey(kv.Key) && kv.Key.Item1 && kv.Key.Item2 && kv.Key.Item1.enabled && kv.Key.Item2.enabled
					&& kv.Key.Item1.gameObject.activeInHierarchy && kv.Key.Item2.gameObject.activeInHierarchy)
					events.Add((kv.Key.Item1, kv.Key.Item2, kv.Value, "Exit"));
			contacts.Clear();
			foreach (var kv in now) contacts[kv.Key] = kv.Value;
			foreach (var e in events)
			{
				if (e.trigger)
				{
					if (e.a) e.a.gameObject.Deliver("OnTrigger" + e.phase, e.b, true);
					if (e.a && e.b) e.b.gameObject.Deliver("OnTrigger" + e.phase, e.a, true);
				}
				else
				{
					Vector3 va = e.a.attachedRigidbody?.velocity ?? Vector3.zero, vb = e.b.attachedRigidbody?.velocity ?? Vector3.zero;
					if (e.a) e.a.gameObject.Deliver("OnCollision" + e.phase, new Collision { other = e.b, relativeVelocity = vb - va }, true);
					if (e.a && e.b) e.b.gameObject.Deliver("OnCollision" + e.phase, new Collision { other = e.a, relativeVelocity = va - vb }, true);
				}
			}
			// After the scripts had the contact (the hero leaves the ground's overlap himself), a falling body rests on the collider under it.
			foreach (var kv in now)
				if (!kv.Value) { Rest(kv.Key.Item1, kv.Key.Item2); Rest(kv.Key.Item2, kv.Key.Item1); }
		}

		/// <summary>Lifts a non-kinematic body out of the collider under it, where rising is its shortest way out, and stops its fall.</summary>
		static void Rest(Collider c, Collider under)
		{
			Rigidbody rb = c && under && c.enabled && under.enabled && c.gameObject.activeInHierarchy ? c.attachedRigidbody : null;
			if (rb == null || rb.isKinematic || rb == under.attachedRigidbody) return;
			Bounds me = c.bounds, it = under.bounds;
			float up = it.max.y - me.min.y;
			float x = Math.Min(me.max.x, it.max.x) - Math.Max(me.min.x, it.min.x), z = Math.Min(me.max.z, it.max.z) - Math.Max(me.min.z, it.min.z);
			if (me.center.y <= it.center.y || up < 0f || up > x || up > z) return;
			rb.transform.position += new Vector3(0, up, 0);
			if (rb.velocity.y < 0f) rb.velocity = new Vector3(rb.velocity.x, 0f, rb.velocity.z);
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			hitInfo = default;
			bool any = false;
			foreach (Collider c in Colliders())
			{
				if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
				if (c.Raycast(ray, out RaycastHit h, distance) && (!any || h.distance < hitInfo.distance)) { hitInfo = h; any = true; }
			}
			return any;
		}
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo) => Raycast(new Ray(origin, direction), out hitInfo);
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance) => Raycast(new Ray(origin, direction), out hitInfo, distance);
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance, int layerMask) => Raycast(new Ray(origin, direction), out hitInfo, distance, layerMask);
		public static bool Raycast(Vector3 origin, Vector3 direction, float distance) => Raycast(new Ray(origin, direction), out _, distance);
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance) => Raycast(ray, out hitInfo, distance, DefaultRaycastLayers);
	}

	public enum NavMeshPathStatus { PathComplete, PathPartial, PathInvalid }
	public sealed class NavMeshPath { public NavMeshPathStatus status { get; internal set; } = NavMeshPathStatus.PathComplete; }

	/// <summary>Plain navigation: straight toward the destination at speed, landing exactly on it.</summary>
	public class NavMeshAgent : Behaviour
	{
		Vector3 dest;
		bool hasDest, stopped;
		readonly NavMeshPath current = new NavMeshPath();
		public float speed { get; set; } = 3.5f;
		public float acceleration { get; set; } = 8f;
		public float angularSpeed { get; set; } = 120f;
		public float stoppingDistance { get; set; }
		public bool updateRotation { get; set; } = true;
		public Vector3 velocity { get; set; }
		/// <summary>A new destination moves a stopped agent again, as the engine the scripts were written for does.</summary>
		public Vector3 destination { get => hasDest ? dest : transform.position; set { dest = value; hasDest = true; stopped = false; } }
		/// <summary>The destination on the agent's ground: an agent keeps its height.</summary>
		Vector3 Goal => new Vector3(dest.x, transform.position.y, dest.z);
		public float remainingDistance => hasDest ? Vector3.Distance(transform.position, Goal) : 0f;
		public bool hasPath => hasDest;
		public NavMeshPath path => current;
		public bool SetDestination(Vector3 target) { destination = target; return true; }
		/// <summary>
		/// Any target gives a complete path and true here, unlike Unity, which can report a partial
		/// or invalid path.
		/// </summary>
		public bool CalculatePath(Vector3 targetPosition, NavMeshPath path) { path.status = NavMeshPathStatus.PathComplete; return true; }
		public void Stop() { stopped = true; velocity = Vector3.zero; }
		public void Resume() => stopped = false;
		public void ResetPath() { hasDest = false; }
		public bool Warp(Vector3 p) { transform.position = p; return true; }

		internal static void MoveAll(float dt)
		{
			foreach (NavMeshAgent a in Engine.Active<NavMeshAgent>())
			{
				if (!a.hasDest || a.stopped) { a.velocity = Vector3.zero; continue; }
				// Acceleration, angularSpeed, stoppingDistance and updateRotation take no part in
				// the move, unlike Unity, where they shape how the agent speeds up, turns and
				// stops.
				Vector3 from = a.transform.position, to = Vector3.MoveTowards(from, a.Goal, a.speed * dt);
				a.transform.position = to;
				a.velocity = dt > 0 ? (to - from) / dt : Vector3.zero;
			}
		}
	}

	public class Renderer : Component
	{
		public bool enabled { get; set; } = true;
		/// <summary>In the view of an enabled camera (its position grown by half its scale); with no camera in the
		/// scene (a bare arrangement) a renderer counts as seen.</summary>
		public bool isVisible => enabled && gameObject.activeInHierarchy && Camera.Sees(transform.position, transform.lossyScale * 0.5f);
		Material mat;
		/// <summary>
		/// Material and sharedMaterial are one object here, unlike Unity, where reading material
		/// gives the renderer its own copy, so a change in this stub reaches everything that shares
		/// it.
		/// </summary>
		public Material material { get => mat ??= new Material((Shader)null); set => mat = value; }
		public Material sharedMaterial { get => material; set => mat = value; }
		public Material[] materials { get => new[] { material }; set => mat = value.FirstOrDefault(); }
		public bool castShadows { get; set; }
		public bool receiveShadows { get; set; }
	}
	public class MeshRenderer : Renderer {}
	public class SkinnedMeshRenderer : Renderer {}

	public class Material : Object
	{
		readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>(), scales = new Dictionary<string, Vector2>();
		readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
		public Material(Shader shader) { this.shader = shader; }
		/// <summary>
		/// Only the shader and colour are copied, unlike Unity, which copies all of the source's
		/// properties, textures and offsets included.
		/// </summary>
		public Material(Material source) { shader = source.shader; color = source.color; }
		public Shader shader { get; set; }
		public Color color { get; set; } = Color.white;
		public Texture mainTexture { get => GetTexture("_MainTex"); set => SetTexture("_MainTex", value); }
		public Vector2 mainTextureOffset { get => GetTextureOffset("_MainTex"); set => SetTextureOffset("_MainTex", value); }
		public Vector2 mainTextureScale { get => GetTextureScale("_MainTex"); set => SetTextureScale("_MainTex", value); }
		public void SetTextureOffset(string propertyName, Vector2 offset) => offsets[propertyName] = offset;
		public Vector2 GetTextureOffset(string propertyName) => offsets.TryGetValue(propertyName, out Vector2 v) ? v : Vector2.zero;
		public void SetTextureScale(string propertyName, Vector2 scale) => scales[propertyName] = scale;
		public Vector2 GetTextureScale(string propertyName) => scales.TryGetValue(propertyName, out Vector2 v) ? v : Vector2.one;
		public void SetTexture(string propertyName, Texture texture) => textures[propertyName] = texture;
		public Texture GetTexture(string propertyName) => textures.TryGetValue(propertyName, out Texture t) ? t : null;
		/// <summary>
		/// Any other property name is dropped here, unlike Unity, which keeps a colour under each
		/// property name.
		/// </summary>
		public void SetColor(string propertyName, Color c) { if (propertyName == "_Color") color = c; }
	}
	/// <summary>
	/// A shader is returned for any name, unlike Unity, which gives null for a shader it cannot
	/// find.
	/// </summary>
	public sealed class Shader : Object { public static Shader Find(string name) => new Shader { name = name }; }
	public class Texture : Object { public int width { get; set; } = 1; public int height { get; set; } = 1; }
	/// <summary>
	/// SetPixel and Apply store nothing here, unlike Unity, where they change the texture's pixels.
	/// </summary>
	public class Texture2D : Texture { public Texture2D() {} public Texture2D(int width, int height) { this.width = width; this.height = height; } public void SetPixel(int x, int y, Color color) {} public void Apply() {} }
	public sealed class Mesh : Object {}
	public sealed class AudioClip : Object { public float length { get; set; } }
	public sealed class Projector : Behaviour { public Material material { get; set; } }
	public sealed class ParticleEmitter : Component { public bool emit { get; set; } = true; public void Emit() {} }
	public sealed class ParticleSystem : Component { public bool isPlaying { get; private set; } public void Play() => isPlaying = true; public void Stop() => isPlaying = false; }
	public sealed class Light : Behaviour { public float intensity { get; set; } = 1f; public Color color { get; set; } = Color.white; }

	public class GUIElement : Behaviour
	{
		/// <summary>Screen rectangle: the object's position in viewport units, its scale as a part of the screen, plus the pixel inset.</summary>
		public virtual Rect GetScreenRect()
		{
			Vector3 p = transform.position, s = transform.lossyScale;
			float w = Screen.width, h = Screen.height;
			return new Rect(p.x * w - s.x * w * 0.5f, p.y * h - s.y * h * 0.5f, s.x * w, s.y * h);
		}
		public bool HitTest(Vector3 screenPosition)
		{
			Rect r = GetScreenRect();
			return r.Contains(new Vector2(screenPosition.x, screenPosition.y));
		}
		/// <summary>
		/// The camera is ignored here, unlike Unity, which measures the element against that
		/// camera.
		/// </summary>
		public bool HitTest(Vector3 screenPosition, Camera camera) => HitTest(screenPosition);
	}
	public sealed class GUITexture : GUIElement
	{
		public Texture texture { get; set; }
		public Rect pixelInset { get; set; }
		public Color color { get; set; } = new Color(0.5f, 0.5f, 0.5f, 0.5f);
		public override Rect GetScreenRect()
		{
			Rect r = base.GetScreenRect(), i = pixelInset;
			return new Rect(r.x + i.x, r.y + i.y, r.width + i.width, r.height + i.height);
		}
	}
	public sealed class GUIText : GUIElement
	{
		public string text { get; set; } = "";
		public int fontSize { get; set; }
		public Vector2 pixelOffset { get; set; }
		public Color color { get; set; } = Color.white;
		public Font font { get; set; }
		public Material material { get; set; } = new Material((Shader)null);
	}
	public sealed class TextMesh : Component { public string text { get; set; } = ""; public int fontSize { get; set; } public Color color { get; set; } = Color.white; }

	public sealed class AudioSource : Behaviour
	{
		float startedAt = -1f;
		public float volume { get; set; } = 1f;
		public bool mute { get; set; }
		public bool loop { get; set; }
		public bool playOnAwake { get; set; } = true;
		public float pitch { get; set; } = 1f;
		public AudioClip clip { get; set; }
		public bool isPlaying => startedAt >= 0f && (loop ? clip != null : clip != null && Time.time - startedAt < clip.length);
		/// <summary>The clips played with PlayOneShot, newest last (for the host).</summary>
		public readonly List<AudioClip> oneShots = new List<AudioClip>();
		public void Play() => startedAt = Time.time;
		public void Pause() => startedAt = -1f;
		public void Stop() => startedAt = -1f;
		public void PlayOneShot(AudioClip clip) { if (clip != null) oneShots.Add(clip); }
		public void PlayOneShot(AudioClip clip, float volumeScale) => PlayOneShot(clip);
	}

	/// <summary>A clip's event: the engine calls functionName on the animated object's scripts when the clip passes time.</summary>
	public sealed class AnimationEvent { public string functionName { get; set; } public float time { get; set; } }
	public sealed class AnimationClip : Object
	{
		internal readonly List<AnimationEvent> events = new List<AnimationEvent>();
		public float length { get; set; }
		public void AddEvent(AnimationEvent e) => events.Add(e);
	}
	public sealed class Animation : Behaviour
	{
		readonly Dictionary<string, AnimationClip> clips = new Dictionary<string, AnimationClip>();
		string playing;
		float startedAt, passed;
		bool begun;
		public AnimationClip clip { get; set; }
		public bool playAutomatically { get; set; } = true;
		/// <summary>Host: gives a clip its length (a clip without one ends at once) and its events.</summary>
		public void AddClip(AnimationClip c, string newName) => clips[newName] = c;
		public bool Play() => Play(clip?.name ?? clips.Keys.FirstOrDefault() ?? "");
		public bool Play(string animation)
		{
			// True comes back even for a name that has no clip, unlike Unity, which returns false
			// when the animation is not found.
			if (clip != null && animation == clip.name && !clips.ContainsKey(animation)) clips[animation] = clip;
			playing = animation; startedAt = Time.time; passed = -1f; return true;
		}
		/// <summary>
		/// The clip starts at once with no blend, unlike Unity, which fades from the playing clip
		/// into the new one.
		/// </summary>
		public void CrossFade(string animation) => Play(animation);
		public void Stop() => playing = null;
		public bool IsPlaying(string name) => isPlaying && playing == name;
		public bool isPlaying => playing != null && Time.time - startedAt < Length(playing);
		float Length(string name) => clips.TryGetValue(name, out AnimationClip c) && c != null ? c.length : 0f;

		/// <summary>Each frame: the default clip starts on the first one (playAutomatically), then the playing clip's
		/// events that its time has passed are sent to the object.</summary>
		internal void Tick()
		{
			if (!begun && playAutomatically && clip != null && playing == null) Play();
			begun = true;
			if (playing == null || !clips.TryGetValue(playing, out AnimationClip c) || c == null || passed >= c.length) return;
			float from = passed, t = Math.Min(Time.time - startedAt, c.length);
			passed = t;
			foreach (AnimationEvent e in c.events.ToList())
				if (e.time > from && e.time <= t) gameObject.SendMessage(e.functionName);
		}
	}

	/// <summary>Mouse messages: the topmost GUITexture under the mouse, else the collider the main camera's ray hits.</summary>
	internal static class MouseEvents
	{
		static GameObject over, pressed;
		internal static void Reset() { over = pressed = null; }

		static GameObject Target()
		{
			Vector3 m = Input.mousePosition;
			GUIElement top = Engine.Active<GUIElement>().Where(g => g.HitTest(m)).OrderByDescending(g => g.transform.position.z).FirstOrDefault();
			if (top != null) return top.gameObject;
			Camera cam = Camera.main;
			if (cam != null && Physics.Raycast(cam.ScreenPointToRay(m), out RaycastHit hit)) return hit.collider.gameObject;
			return null;
		}

		internal static void Run()
		{
			GameObject t = Target();
			if (over != t)
			{
				if (over) over.Deliver("OnMouseExit", null, false);
				over = t;
				if (t) t.Deliver("OnMouseEnter", null, false);
			}
			if (over) over.Deliver("OnMouseOver", null, false);
			if (Input.GetMouseButtonDown(0) && over) { pressed = over; over.Deliver("OnMouseDown", null, false); }
			if (pressed && Input.GetMouseButton(0)) pressed.Deliver("OnMouseDrag", null, false);
			if (Input.GetMouseButtonUp(0) && pressed)
			{
				GameObject p = pressed;
				pressed = null;
				p.Deliver("OnMouseUp", null, false);
				if (p == over) p.Deliver("OnMouseUpAsButton", null, false);
			}
		}
	}
}
