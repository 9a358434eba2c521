/*
 * Each frame while its audio plays, sets the volume from the fx preference once primeraVez is
 * nonzero, otherwise from FxSound.GetFxVolume.
 */
using UnityEngine;


public class FxSoundVolume : MonoBehaviour {
    private int primeraVez;
    private void Update()
    {
        if (gameObject.audio.isPlaying)
        {
            primeraVez = PlayerPrefs.GetInt("primeraVez");
            float volume;
            if (primeraVez != 0)
            {
                volume = PlayerPrefs.GetFloat("fx");
            } else {
                volume = FxSound.GetFxVolume();
            }
            gameObject.audio.volume = volume;
        }
    }
}
