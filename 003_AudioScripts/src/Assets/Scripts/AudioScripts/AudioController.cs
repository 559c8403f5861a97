/*
 * Coroutines that change an AudioSource's volume once per frame, run through StartCoroutine by
 * FadeOutIn and SoundControl.
 */
using System.Collections;
using UnityEngine;
public static class AudioController
{
    public static IEnumerator FadeOut(AudioSource audioSource, float FadeTime)
    {
        float startVolume = audioSource.volume;
 
        while (audioSource.volume > 0) {
            // Each frame removes a share of the starting volume, so the fade is linear and takes
            // about FadeTime seconds: 0.6 over 2 s drops 0.3 per second.
            audioSource.volume -= startVolume * Time.deltaTime / FadeTime;
 
            yield return null;
        }
    }

    public static IEnumerator FadeIn(AudioSource audioSource, float FadeTime, float volume)
    {
        while (audioSource.volume < volume) {
            // The step is deltaTime / FadeTime whatever the target is, so reaching 0.6 with
            // FadeTime 2 takes about 1.2 s.
            audioSource.volume += Time.deltaTime / FadeTime;
 
            yield return null;
        }
    }
}
