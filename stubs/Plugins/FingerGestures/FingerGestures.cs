// PLACEHOLDER: FingerGestures surface.
// Gestures arrive as Unity messages OnTap(TapGesture) / OnSwipe(SwipeGesture) / OnLongPress(LongPressGesture) /
// OnFingerDown(FingerDownEvent) / OnFingerUp(FingerUpEvent) / OnFingerMove(FingerMotionEvent) sent to the game objects.
using UnityEngine;
public class FingerGestures : MonoBehaviour {             // only used as the container of SwipeDirection (12 x FingerGestures.SwipeDirection.X)
  [System.Flags]
  public enum SwipeDirection { Right = 1 << 0, Left = 1 << 1, Up = 1 << 2, Down = 1 << 3, UpperLeftDiagonal = 1 << 4, UpperRightDiagonal = 1 << 5 }
  // GestureManager.cs:110 compares Direction == (UpperLeftDiagonal | UpperRightDiagonal): needs an enum (| operator); with flag
  // values a single swipe never equals the OR, so that branch is dead unless the values overlap.
  public class Finger { public int Index => 0; }          // [B] e.Finger.Index > 0 (second finger)
  public interface IFingerList { int Count { get; } }     // [B] swGesture.Fingers.Count == 1
}
public abstract class Gesture {                           // real FingerGestures base; modelling choice
  public GameObject Selection;                            // [B] raycast-picked object; used as bool, .name, .GetComponent<StoreButton>(), .gameObject
  public FingerGestures.IFingerList Fingers;              // SwipeGesture only
  public float ElapsedTime;                               // LongPressGesture only (read, unused value)
}
public class SwipeGesture : Gesture { public FingerGestures.SwipeDirection Direction; } // [B]
public class TapGesture : Gesture {}
public class LongPressGesture : Gesture {}
public abstract class FingerEvent {                       // real FingerGestures base; modelling choice
  public GameObject Selection;                            // FingerDownEvent only
  public FingerGestures.Finger Finger;                    // FingerMotionEvent only
  public Vector2 Position;                                // FingerMotionEvent only (pixels)
}
public class FingerUpEvent : FingerEvent {}               // no member used
public class FingerDownEvent : FingerEvent {}
public enum FingerMotionPhase { Started = 1, Updated = 2 }
public class FingerMotionEvent : FingerEvent { public FingerMotionPhase Phase; }
public class ScreenRaycaster : MonoBehaviour {}           // only GetComponent<ScreenRaycaster>() + .enabled (Behaviour)
public class TapRecognizer : MonoBehaviour {}             // only GetComponentInChildren<TapRecognizer>() + .gameObject
