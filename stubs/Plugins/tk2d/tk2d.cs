// Replacement of 2D Toolkit's sprite animator and sprite (not the plug-in itself), written from what the game's
// scripts call: tk2dSpriteAnimator plays the clips of its library by time (frame count, fps, loop or once);
// tk2dSprite holds the colour, the scale (sign of x = facing) and the sprite id. There is no art: a sprite
// draws nothing, and a clip the library does not hold is a blank one-frame placeholder that ends at once (Playing is
// false straight after its Play). Time is the engine's scaled Time.time. Play(name) of the clip playing goes on;
// of an ended or stopped clip it starts again; an ended once-clip stays CurrentClip, on its last frame.
//
// Host side: give an animator clips with
//   animator.Library = new tk2dSpriteAnimation(
//       new tk2dSpriteAnimationClip("nice_basic_attack0", 8, 15f, tk2dSpriteAnimationClip.WrapMode.Once), ...);
// (DefaultClipId picks the clip Play() plays; playAutomatically plays it on Start). The library is a
// serialized field, so Instantiate's copy shares it.
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class tk2dSpriteAnimationClip
{
	public enum WrapMode { Loop, Once }

	public string name;
	public int frameCount = 1;
	public float fps = 30f;
	public WrapMode wrapMode = WrapMode.Loop;

	public tk2dSpriteAnimationClip() {}
	public tk2dSpriteAnimationClip(string name, int frameCount, float fps, WrapMode wrapMode)
	{
		this.name = name; this.frameCount = frameCount; this.fps = fps; this.wrapMode = wrapMode;
	}

	/// <summary>Seconds a once-clip lasts (frames / fps); a clip without frames or fps lasts nothing.</summary>
	internal float Duration => frameCount > 0 && fps > 0f ? frameCount / fps : 0f;
}

/// <summary>The clip library of an animator (an asset: clones of the animator share it).</summary>
[Serializable]
public class tk2dSpriteAnimation
{
	public tk2dSpriteAnimationClip[] clips = new tk2dSpriteAnimationClip[0];

	public tk2dSpriteAnimation() {}
	public tk2dSpriteAnimation(params tk2dSpriteAnimationClip[] clips) { this.clips = clips; }

	public tk2dSpriteAnimationClip GetClipByName(string name) => Array.Find(clips, c => c != null && c.name == name);
}

public class tk2dSpriteAnimator : MonoBehaviour
{
	public tk2dSpriteAnimation Library;
	public int DefaultClipId;
	public bool playAutomatically;

	tk2dSpriteAnimationClip current;
	float startTime;      // Time.time when the running clip (re)started
	float stoppedAt;      // elapsed seconds kept while not playing
	bool playing;
	Dictionary<string, tk2dSpriteAnimationClip> blanks;

	void Start()
	{
		if (playAutomatically) Play();
	}

	/// <summary>The library's clip of that name, or null.</summary>
	public tk2dSpriteAnimationClip GetClipByName(string name) => Library != null ? Library.GetClipByName(name) : null;

	tk2dSpriteAnimationClip DefaultClip =>
		Library != null && DefaultClipId >= 0 && DefaultClipId < Library.clips.Length && Library.clips[DefaultClipId] != null
			? Library.clips[DefaultClipId] : Blank("");

	/// <summary>A clip the library lacks: one blank frame, played once, over as soon as it starts.</summary>
	tk2dSpriteAnimationClip Blank(string name)
	{
		if (blanks == null) blanks = new Dictionary<string, tk2dSpriteAnimationClip>();
		if (!blanks.TryGetValue(name ?? "", out tk2dSpriteAnimationClip clip))
			blanks[name ?? ""] = clip = new tk2dSpriteAnimationClip(name, 1, 0f, tk2dSpriteAnimationClip.WrapMode.Once);
		return clip;
	}

	/// <summary>Plays the named clip from its first frame, unless it is the clip already playing.</summary>
	public void Play(string name) => Play(GetClipByName(name) ?? Blank(name));

	/// <summary>Plays the default clip.</summary>
	public void Play() => Play(DefaultClip);

	void Play(tk2dSpriteAnimationClip clip)
	{
		if (clip == current && Playing) return;
		current = clip;
		startTime = Time.time;
		stoppedAt = 0f;
		playing = true;
		Settle();
	}

	/// <summary>Stops the clip where it is; CurrentClip and CurrentFrame stay.</summary>
	public void Stop()
	{
		if (!Playing) return;
		stoppedAt = Time.time - startTime;
		playing = false;
	}

	/// <summary>Goes on with a stopped clip from where it stopped (an ended clip stays ended).</summary>
	public void Resume()
	{
		if (playing || current == null) return;
		startTime = Time.time - stoppedAt;
		playing = true;
		Settle();
	}

	/// <summary>A once-clip whose time is up is over: it stops on its last frame.</summary>
	void Settle()
	{
		if (playing && current.wrapMode == tk2dSpriteAnimationClip.WrapMode.Once
			&& (current.Duration <= 0f || (Time.time - startTime) * current.fps + 1e-3f >= current.frameCount))
		{
			playing = false;
			stoppedAt = current.Duration;
		}
	}

	float Elapsed => playing ? Time.time - startTime : stoppedAt;

	public bool Playing { get { if (current == null) return false; Settle(); return playing; } }

	/// <summary>The clip playing or last played (it stays on an ended clip); before any, the default clip.</summary>
	public tk2dSpriteAnimationClip CurrentClip => current ?? DefaultClip;

	/// <summary>0-based frame of the current clip by the time it has run.</summary>
	public int CurrentFrame
	{
		get
		{
			if (current == null) return 0;
			Settle();
			int n = Math.Max(1, current.frameCount);
			int f = current.fps > 0f ? (int)Math.Floor(Elapsed * current.fps + 1e-3f) : 0;
			return current.wrapMode == tk2dSpriteAnimationClip.WrapMode.Once ? Math.Min(Math.Max(f, 0), n - 1) : f % n;
		}
	}
}

public class tk2dSprite : MonoBehaviour
{
	[SerializeField] Color colorValue = Color.white;
	[SerializeField] Vector3 scaleValue = Vector3.one;
	[SerializeField] int spriteIdValue;

	public Color color { get => colorValue; set => colorValue = value; }
	/// <summary>Sprite scale; a negative x mirrors the sprite (the scripts read it as the facing).</summary>
	public Vector3 scale { get => scaleValue; set => scaleValue = value; }
	/// <summary>The sprite shown, as SetSprite chose it.</summary>
	public int spriteId => spriteIdValue;

	public void SetSprite(int newSpriteId) { spriteIdValue = newSpriteId; }
}
