// PLACEHOLDER (to be replaced): 2D Toolkit surface.
using UnityEngine;
public class tk2dSpriteAnimationClip {
  public string name;                                    // [B] 73 reads: animator.CurrentClip.name == "clip_name"
}
public class tk2dSpriteAnimator : MonoBehaviour {         // [B] the game's animation-driven AI polls this every frame
  public void Play(string name) {}                       // [B] 219 sites; re-playing the clip that is already playing must NOT restart it (tk2d semantics)
  public void Play() {}                                  // [B] 2 sites (NinaSpiderBehaviour.cs:813,881): play default clip
  public bool Playing => false;                          // [B] 56 reads: false once a non-looping clip has finished
  public int CurrentFrame => 0;                          // [B] 55 reads: compared with literal frame numbers (1..45)
  public tk2dSpriteAnimationClip CurrentClip => null;    // [B] 73 reads (.name only)
  public tk2dSpriteAnimationClip GetClipByName(string name) => null; // 80 calls, 69 discard the result, 11 store it (then unused / only null-irrelevant)
  public void Stop() {}                                  // [B] Teleporter.cs:33
  public void Resume() {}                                // [B] PrivateRabbit.cs:88
}
public class tk2dSprite : MonoBehaviour {                 // (real tk2d: tk2dSprite : tk2dBaseSprite; members declared there)
  public Color color { get; set; }                       // [D]/[N] 63 writes (hit flash red/white), 7 reads (color.r/g/b/a)
  public Vector3 scale { get; set; }                     // [B] 6 writes, 7 reads: sign of scale.x = facing (GestureManager, HitForce...)
  public void SetSprite(int newSpriteId) {}              // [N] StoreButton.cs:37,39,75,94
}
