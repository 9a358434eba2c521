/*
 * Each frame, plays the sprite animation clip for the held key, or the idle clip when nothing is
 * playing.
 */
using UnityEngine;

public class NiceAnimations : MonoBehaviour {

  public tk2dSpriteAnimator animator;

  void Start () {
    animator = GetComponent<tk2dSpriteAnimator>();
  }

  void Update () {
    // Only the first held key in this chain counts; holding Space and B together plays the walk
    // clip.
    if (Input.GetKey(KeyCode.Space)) {
      animator.Play("nice_basic_walk");
    } else if (Input.GetKey(KeyCode.B)) {
      animator.Play("nice_basic_attack1");
    } else if (Input.GetKey(KeyCode.V)) {
      animator.Play("nice_basic_attack3");
    } else if (Input.GetKey(KeyCode.N)) {
      animator.Play("nice_basic_hurt");
    } else if (Input.GetKey(KeyCode.C)) {
      animator.Play("nice_basic_attack2");
    } else if (Input.GetKey(KeyCode.M)) {
      animator.Play("nice_basic_dead");
    } else if (Input.GetKey(KeyCode.X)) {
      animator.Play("nice_basic_run");
    }


    // Runs after the key checks, so idle starts only when no clip is active.
    if (!animator.Playing) {
      animator.Play("nice_basic_idle");
    }
  }

  /// <summary>
  /// Starts the second attack clip only when nothing is playing, so it never cuts off a running
  /// clip.
  /// </summary>
  void anidarAnim() {
      if (!animator.Playing) {
      animator.Play("nice_basic_attack2");
    }
  }
}
