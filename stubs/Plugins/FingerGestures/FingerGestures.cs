// Replacement of the FingerGestures input plug-in (not the plug-in itself), written from what the game's scripts
// read: recognizer and detector components read the touches each frame (the mouse is finger 0 when there are no
// touches) and send their gesture as a message to their own game object (no receiver needed):
//   TapRecognizer        OnTap(TapGesture)              released within MaxDuration (0.5 s), moved less than MoveTolerance (20 px)
//   SwipeRecognizer      OnSwipe(SwipeGesture)          released having moved MinDistance (50 px) within MaxDuration (1 s);
//                                                       Direction: one of eight 45-degree sectors (Right, UpperRightDiagonal, Up, ...)
//   LongPressRecognizer  OnLongPress(LongPressGesture)  held still for Duration (1 s), once per press
//   FingerDownDetector   OnFingerDown(FingerDownEvent)
//   FingerUpDetector     OnFingerUp(FingerUpEvent)
//   FingerMotionDetector OnFingerMove(FingerMotionEvent) Phase Started on the first move of a finger, then Updated
// Selection is what the ScreenRaycaster on the same object hits (a ray of Camera.main through the point where the
// finger went down); without an enabled ScreenRaycaster there is no selection. Times are unscaled seconds,
// positions screen pixels.
using System.Collections.Generic;
using UnityEngine;

public class FingerGestures : MonoBehaviour
{
	[System.Flags]
	public enum SwipeDirection { Right = 1 << 0, Left = 1 << 1, Up = 1 << 2, Down = 1 << 3, UpperLeftDiagonal = 1 << 4, UpperRightDiagonal = 1 << 5,
		LowerRightDiagonal = 1 << 6, LowerLeftDiagonal = 1 << 7 }

	public class Finger
	{
		internal Finger(int index) { Index = index; }
		/// <summary>The finger's id on the device (the mouse is finger 0).</summary>
		public int Index { get; }
	}

	public interface IFingerList { int Count { get; } }

	internal class FingerList : IFingerList
	{
		internal readonly List<Finger> items = new List<Finger>();
		public int Count => items.Count;
	}
}

public abstract class Gesture
{
	public GameObject Selection;
	public FingerGestures.IFingerList Fingers;
	public float ElapsedTime;
}
public class TapGesture : Gesture {}
public class LongPressGesture : Gesture {}
public class SwipeGesture : Gesture { public FingerGestures.SwipeDirection Direction; }

public abstract class FingerEvent
{
	public GameObject Selection;
	public FingerGestures.Finger Finger;
	public Vector2 Position;
}
public class FingerDownEvent : FingerEvent {}
public class FingerUpEvent : FingerEvent {}
public enum FingerMotionPhase { Started = 1, Updated = 2 }
public class FingerMotionEvent : FingerEvent { public FingerMotionPhase Phase; }

/// <summary>Picks the object under a screen point: the nearest collider on Camera.main's ray.</summary>
public class ScreenRaycaster : MonoBehaviour
{
	public GameObject Raycast(Vector2 screenPosition)
	{
		Camera cam = Camera.main;
		if (cam == null) return null;
		return Physics.Raycast(cam.ScreenPointToRay(screenPosition), out RaycastHit hit) ? hit.collider.gameObject : null;
	}
}

/// <summary>Follows the fingers on the device from frame to frame and hands down/move/held/up to the component.</summary>
public abstract class FingerInputComponent : MonoBehaviour
{
	protected class Track
	{
		public FingerGestures.Finger finger;
		public Vector2 start, position;
		public float startTime;
		public bool strayed;      // moved farther than the tolerance from where it went down
		public bool done;         // the component is finished with this press
	}

	/// <summary>Pixels a finger may drift and still count as held still.</summary>
	public float MoveTolerance = 20f;

	readonly Dictionary<int, Track> tracks = new Dictionary<int, Track>();
	HashSet<int> liftedBefore = new HashSet<int>();   // an ended touch the host leaves in the list is not a new press
	bool mouseWasDown;

	protected static float Now => Time.realtimeSinceStartup;

	protected void Update()
	{
		var down = new Dictionary<int, Vector2>();
		var lifted = new Dictionary<int, Vector2>();
		foreach (Touch t in Input.touches)
			if (t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled) lifted[t.fingerId] = t.position;
			else down[t.fingerId] = t.position;
		bool mouseDown = Input.touchCount == 0 && Input.GetMouseButton(0);
		if (mouseDown) down[0] = Input.mousePosition;
		else if (mouseWasDown && !down.ContainsKey(0)) lifted[0] = Input.mousePosition;
		mouseWasDown = mouseDown;

		var quick = new List<int>();   // went down and up between two frames
		foreach (int id in lifted.Keys)
			if (!tracks.ContainsKey(id) && !down.ContainsKey(id) && !liftedBefore.Contains(id)) quick.Add(id);
		liftedBefore = new HashSet<int>(lifted.Keys);

		foreach (var kv in down)
		{
			if (!tracks.TryGetValue(kv.Key, out Track tr)) { Begin(kv.Key, kv.Value); continue; }
			if (kv.Value.x != tr.position.x || kv.Value.y != tr.position.y)
			{
				tr.position = kv.Value;
				if (Vector2.Distance(tr.start, tr.position) > MoveTolerance) tr.strayed = true;
				FingerMoved(tr);
			}
			FingerHeld(tr);
		}
		foreach (int id in new List<int>(tracks.Keys))
			if (!down.ContainsKey(id)) End(id, lifted.TryGetValue(id, out Vector2 p) ? p : tracks[id].position);
		foreach (int id in quick) { Begin(id, lifted[id]); End(id, lifted[id]); }
	}

	void Begin(int id, Vector2 position)
	{
		var tr = new Track { finger = new FingerGestures.Finger(id), start = position, position = position, startTime = Now };
		tracks[id] = tr;
		FingerDown(tr);
	}

	void End(int id, Vector2 position)
	{
		Track tr = tracks[id];
		tracks.Remove(id);
		if (position.x != tr.position.x || position.y != tr.position.y)
		{
			tr.position = position;
			if (Vector2.Distance(tr.start, tr.position) > MoveTolerance) tr.strayed = true;
		}
		FingerUp(tr);
	}

	protected virtual void FingerDown(Track tr) {}
	protected virtual void FingerMoved(Track tr) {}
	protected virtual void FingerHeld(Track tr) {}
	protected virtual void FingerUp(Track tr) {}

	/// <summary>What the ScreenRaycaster of this object hits at the point, if it has an enabled one.</summary>
	protected GameObject Pick(Vector2 position)
	{
		ScreenRaycaster rc = GetComponent<ScreenRaycaster>();
		return rc != null && rc.enabled ? rc.Raycast(position) : null;
	}

	protected static FingerGestures.IFingerList One(Track tr)
	{
		var list = new FingerGestures.FingerList();
		list.items.Add(tr.finger);
		return list;
	}

	protected void Send(string message, object data) => gameObject.SendMessage(message, data, SendMessageOptions.DontRequireReceiver);
}

public class TapRecognizer : FingerInputComponent
{
	/// <summary>Longest press, in seconds, that still counts as a tap.</summary>
	public float MaxDuration = 0.5f;

	protected override void FingerUp(Track tr)
	{
		float t = Now - tr.startTime;
		if (tr.strayed || t > MaxDuration) return;
		Send("OnTap", new TapGesture { Selection = Pick(tr.start), Fingers = One(tr), ElapsedTime = t });
	}
}

public class SwipeRecognizer : FingerInputComponent
{
	/// <summary>Shortest distance in pixels, and longest time in seconds, of a swipe.</summary>
	public float MinDistance = 50f, MaxDuration = 1f;

	// Counter-clockwise from the right, 45 degrees each
	static readonly FingerGestures.SwipeDirection[] Sectors = {
		FingerGestures.SwipeDirection.Right, FingerGestures.SwipeDirection.UpperRightDiagonal, FingerGestures.SwipeDirection.Up,
		FingerGestures.SwipeDirection.UpperLeftDiagonal, FingerGestures.SwipeDirection.Left, FingerGestures.SwipeDirection.LowerLeftDiagonal,
		FingerGestures.SwipeDirection.Down, FingerGestures.SwipeDirection.LowerRightDiagonal };

	protected override void FingerUp(Track tr)
	{
		float t = Now - tr.startTime;
		Vector2 d = tr.position - tr.start;
		if (d.magnitude < MinDistance || t > MaxDuration) return;
		int sector = (int)System.Math.Floor((System.Math.Atan2(d.y, d.x) * 180.0 / System.Math.PI + 382.5) / 45.0) % 8;
		FingerGestures.SwipeDirection dir = Sectors[sector];
		Send("OnSwipe", new SwipeGesture { Direction = dir, Selection = Pick(tr.start), Fingers = One(tr), ElapsedTime = t });
	}
}

public class LongPressRecognizer : FingerInputComponent
{
	/// <summary>Seconds a finger must stay down and still.</summary>
	public float Duration = 1f;

	protected override void FingerHeld(Track tr)
	{
		float t = Now - tr.startTime;
		if (tr.done || tr.strayed || t < Duration) return;
		tr.done = true;
		Send("OnLongPress", new LongPressGesture { Selection = Pick(tr.start), Fingers = One(tr), ElapsedTime = t });
	}
}

public class FingerDownDetector : FingerInputComponent
{
	protected override void FingerDown(Track tr) =>
		Send("OnFingerDown", new FingerDownEvent { Selection = Pick(tr.position), Finger = tr.finger, Position = tr.position });
}

public class FingerUpDetector : FingerInputComponent
{
	protected override void FingerUp(Track tr) =>
		Send("OnFingerUp", new FingerUpEvent { Selection = Pick(tr.position), Finger = tr.finger, Position = tr.position });
}

public class FingerMotionDetector : FingerInputComponent
{
	protected override void FingerMoved(Track tr)
	{
		FingerMotionPhase phase = tr.done ? FingerMotionPhase.Updated : FingerMotionPhase.Started;
		tr.done = true;
		Send("OnFingerMove", new FingerMotionEvent { Phase = phase, Selection = Pick(tr.position), Finger = tr.finger, Position = tr.position });
	}
}
