/*
 * Player-state audio driven by public methods that receive state booleans or a cold level. Four
 * AudioSources on this object, taken by component order, play entries of clips: indices 3 and 4
 * are used beyond those listed, so clips needs at least five. The same methods switch mixer
 * snapshots: aim while aiming, freezing below a cold level of 0.2, fin 1.5 s after death, and
 * unpaused otherwise. boolAttack, set by isAttacking, controls whether the bowstring sound may
 * play.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Audio;

public class SoundControl : MonoBehaviour
{
    public AudioClip[] clips; /// 0 sprint ---- 1 attack onBowstring ---- 2 drawedWeapon
    private AudioSource audioSource;
    private AudioSource attackAudioSource;
    private AudioSource finAudioSource;
    private AudioSource freezingAudioSource;

    private AudioMixer masterMixer;
    public AudioMixerSnapshot unpaused;
    public AudioMixerSnapshot aim;
    public AudioMixerSnapshot freezing;
    public AudioMixerSnapshot fin;


    public bool boolAttack = true;
    private float volumeSafe;
    private bool changed;

    private void Awake()
    {
        // The object needs at least four AudioSources; their order on the component list decides
        // each one's role.
        audioSource = GetComponents<AudioSource>()[0];
        attackAudioSource = GetComponents<AudioSource>()[1];
        finAudioSource = GetComponents<AudioSource>()[2];
        freezingAudioSource = GetComponents<AudioSource>()[3];

        // Moves the mixer to the unpaused snapshot over 1 s at startup.
        unpaused.TransitionTo (1f);
    }

    public void CanSprint(bool value)
    {
        // The sprint sound plays when value is false and stops when value is true.
        if(value) {
            audioSource.Stop();
        }

        if(!value) {
            audioSource.PlayOneShot(clips[0]);
        }

    }
    public void isAttacking(bool value)
    {
        boolAttack = value;
        if(!value) {
            attackAudioSource.PlayOneShot(clips[1]);
        }
    }

    public void isDrawingWeapon(bool value)
    {
        if(!value) {
            audioSource.PlayOneShot(clips[2]);
        }
    }

    public void isPullingBowString(bool value)
    {
        // Once isAttacking(false) has cleared boolAttack, any call here stops the main source.
        // clips[3] plays only when value is false while boolAttack is still true.
        if(!boolAttack) {
            audioSource.Stop();
        }
        if(!value && boolAttack) {
            audioSource.PlayOneShot(clips[3]);
        }
    }
    public void isAiming(bool value)
    {
        if(value) {
          aim.TransitionTo (.01f);
        }

        if(!value) {
          unpaused.TransitionTo(.01f);
        }
    }

    public void isDying(bool value)
    {
        if(value) {
            Debug.Log("Tot");
            StartCoroutine(Gap());
        }
    }

    public void getCold(float value)
    {
        
        // changed makes each snapshot switch happen only on crossing 0.2: 0.15 starts freezing, a
        // later 0.1 does nothing, 0.25 returns to unpaused. A value of exactly 0.2 changes
        // nothing.
        if(value < 0.2 && !changed) {
            changed = true;
            freezing.TransitionTo(1f);
            StartCoroutine(AudioController.FadeIn (freezingAudioSource, 3f, .3f));
        }
        if(value > 0.2 && changed) {
            changed = false;
            unpaused.TransitionTo(1f);
            StartCoroutine(AudioController.FadeOut (freezingAudioSource, 3f));
        }
    }

    /// <summary>
    /// Run from isDying: waits 1.5 s, then blends to fin and plays clips[4] on the fourth source.
    /// </summary>
    public IEnumerator Gap()
    {
        yield return new WaitForSeconds(1.5f);
        fin.TransitionTo(1f);
        finAudioSource.PlayOneShot(clips[4]);
    }
}
