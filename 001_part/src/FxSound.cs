using UnityEngine;

/// <summary>
/// Holds one shared effects volume, 0.5 by default, that is set and read statically.
/// </summary>
public class FxSound : MonoBehaviour
{
	static float fxVolume = 0.5f;

	public static void SetFxVolume (float vol) {
		fxVolume = vol;
	}
	
	public static float GetFxVolume () {
		return fxVolume;
	}
}
