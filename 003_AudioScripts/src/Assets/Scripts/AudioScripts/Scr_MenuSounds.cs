/*
 * Plays menu click, select and cancel clips as one-shots on source1, and switches the mixer
 * between the paused and unpaused snapshots.
 */
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class Scr_MenuSounds : MonoBehaviour
{
    public AudioClip clickSound, selectSound, cancelSound;
    public AudioMixerSnapshot paused;
    public AudioMixerSnapshot unpaused;
    public AudioSource source1;
    void Start()
    {
        source1.clip = selectSound;
        source1.playOnAwake = false;
    }
    public void PlayClickSound()
    {
        source1.PlayOneShot(clickSound);
    }
    public void PlaySelectSound()
    {
        source1.PlayOneShot(selectSound);
    }
    public void PlayCancelSound()
    {
        source1.PlayOneShot(cancelSound);
    }
    public void PausedSound()
    {
        // Picks the snapshot opposite to the current state: a timeScale of 0 leads to unpaused,
        // any other value to paused, both over 0.01 s.
        if(Time.timeScale == 0) {
            unpaused.TransitionTo (.01f);

        }
        else {
            paused.TransitionTo (.01f);
        }

    }
}
