/*
 * Counts colliders tagged "Opponent" inside this trigger and crossfades ambient sources on
 * "SoundManager". With none inside, source 1 fades in to 0.6 and source 2 fades out over 2 s. With
 * any inside, source 2 fades in to 0.2 and source 1 fades out over 3 s. WalrossOnDestroy calls
 * ifDestroyed when an opponent is destroyed inside the trigger, because no exit event follows.
 */
using UnityEngine;

public class FadeOutIn : MonoBehaviour {
    public GameObject audioSource;
    public AudioSource[] ambienteSource;
    
    public bool triggered = false;
    public int colliderCount = 0;

    private void Awake()
    {
        audioSource = GameObject.Find("SoundManager");
        // Indices 1 and 2 are used later, so "SoundManager" needs at least three AudioSources.
        ambienteSource = audioSource.GetComponents<AudioSource>();
    }

    private void UpdateState () {
        if(colliderCount == 0) {
            triggered = false;
        }
        if(colliderCount > 0) {
            triggered = true;
        }
        
        // Each call starts new fade coroutines alongside any that are still running.
        if(!triggered && audioSource != null) {   
            StartCoroutine(AudioController.FadeIn (ambienteSource[1], 2f,0.6f));
            StartCoroutine(AudioController.FadeOut (ambienteSource[2], 2f));
         }
         else {
            StartCoroutine(AudioController.FadeIn (ambienteSource[2], 3f,0.2f));
            StartCoroutine(AudioController.FadeOut (ambienteSource[1], 3f));
         } 
    }
    private void OnTriggerEnter(Collider other) {
        if (other.tag == "Opponent")
        {
        colliderCount ++;
        UpdateState();
        }
    }
    private void OnTriggerExit(Collider other) {
        if (other.tag == "Opponent")
        {
            colliderCount--;
            UpdateState();
        }
    }
    /// <summary>
    /// Lowers the count the way OnTriggerExit would, for an opponent that disappears without
    /// leaving.
    /// </summary>
    public void ifDestroyed() {
        Debug.Log("Destroyed");
            colliderCount --;
            UpdateState();
    }
}
