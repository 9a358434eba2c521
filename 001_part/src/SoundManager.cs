/*
 * Plays named effect clips at the stored effects volume, either on this object's AudioSource or on
 * the AudioSource of the object tagged sound. Start and every play call pick the volume the same
 * way: the saved fx preference when primeraVez is non-zero, and FxSound.GetFxVolume() otherwise.
 * soundPlay fires clips as one-shots that can overlap. soundFixedPlay assigns the clip and calls
 * Play, so each call replaces what that source is playing.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour
{


    public AudioClip[] sonidos;
    public GameObject audioAux;
    /// <summary>
    /// Read again from PlayerPrefs before every play, so a setting saved after Start is used. A
    /// missing key reads as 0, which selects the FxSound volume.
    /// </summary>
    int primeraVez;

    void Start()
    {
        primeraVez = PlayerPrefs.GetInt("primeraVez");

        float auxFx;

        if (primeraVez != 0)
        {
            auxFx = PlayerPrefs.GetFloat("fx");


        }
        else
        {
            auxFx = FxSound.GetFxVolume();
        }
        gameObject.audio.volume = auxFx;
    }

    void Update()
    {


    }    

    public void soundPlay(string titulo, float volume, bool other)
    {


        if (!other)
        {
            // Every clip whose name equals titulo is played, so duplicate names each fire, and a
            // name with no match plays nothing.
            for (int i = 0; i < sonidos.Length; i++)
            {
                if (sonidos[i].name == titulo)
                {
                    primeraVez = PlayerPrefs.GetInt("primeraVez");
                    if (primeraVez != 0)
                    {
                        audio.volume = PlayerPrefs.GetFloat("fx");
                    }
                    else
                    {
                        audio.volume = FxSound.GetFxVolume();
                    }

                    audio.PlayOneShot(sonidos[i]);
                }

            }
        }
        else
        {
            // The sound-tagged object is looked up only when audioAux is empty, and the result is
            // cached for later calls.
            if (!audioAux)
            {
                audioAux = GameObject.FindGameObjectWithTag("sound");
            }

            for (int i = 0; i < sonidos.Length; i++)
            {
                if (sonidos[i].name == titulo)
                {

                    primeraVez = PlayerPrefs.GetInt("primeraVez");
                    if (primeraVez != 0)
                    {
                        audio.volume = PlayerPrefs.GetFloat("fx");
                        // The auxiliary source copies the volume just set on this object's own
                        // source, so both stay at the effects level.
                        audioAux.audio.volume = audio.volume;
                    }
                    else
                    {
                        audio.volume = FxSound.GetFxVolume();
                        audioAux.audio.volume = audio.volume;
                    }
                    audioAux.audio.clip = sonidos[i];
                    audioAux.audio.PlayOneShot(sonidos[i]);
                }

            }
        }
    }

    public void soundFixedPlay(string titulo, float volume, bool other)
    {

        if (!other)
        {
            for (int i = 0; i < sonidos.Length; i++)
            {
                if (sonidos[i].name == titulo)
                {
                    primeraVez = PlayerPrefs.GetInt("primeraVez");
                    if (primeraVez != 0)
                    {
                        audio.volume = PlayerPrefs.GetFloat("fx");
                    }
                    else
                    {
                        audio.volume = FxSound.GetFxVolume();
                    }

                    // Play uses the source's single clip slot and stops whatever it was playing,
                    // unlike PlayOneShot in soundPlay.
                    audio.clip = sonidos[i];
                    audio.Play();
                }

            }
        }
        else
        {
            if (!audioAux)
            {
                audioAux = GameObject.FindGameObjectWithTag("sound");
            }

            for (int i = 0; i < sonidos.Length; i++)
            {
                if (sonidos[i].name == titulo)
                {
                    primeraVez = PlayerPrefs.GetInt("primeraVez");
                    if (primeraVez != 0)
                    {
                        audio.volume = PlayerPrefs.GetFloat("fx");
                        audioAux.audio.volume = audio.volume;
                    }
                    else
                    {
                        audio.volume = FxSound.GetFxVolume();
                        audioAux.audio.volume = audio.volume;
                    }
                    audioAux.audio.clip = sonidos[i];
                    audioAux.audio.Play();
                }

            }
        }
    }
}
