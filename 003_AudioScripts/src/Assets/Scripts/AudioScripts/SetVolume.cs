/*
 * Converts linear slider values to decibels for three exposed mixer parameters.
 */
using UnityEngine;
using UnityEngine.Audio;

public class SetVolume : MonoBehaviour
{
    public AudioMixer mixer;

    public void SetMasterLevel (float sliderValue)
    {
        // 20·log10 maps 1 to 0 dB, 0.5 to about -6 dB and 0.1 to -20 dB; a value of 0 gives
        // negative infinity.
        mixer.SetFloat ("MasterVolume", Mathf.Log10 (sliderValue) * 20);
    }

    public void SetMusicLevel (float sliderValue)
    {
        mixer.SetFloat ("MusicVolume", Mathf.Log10 (sliderValue) * 20);
    }
    public void SetEffectsLevel (float sliderValue)
    {
        mixer.SetFloat ("EffectsVolume", Mathf.Log10 (sliderValue) * 20);
    }
}
