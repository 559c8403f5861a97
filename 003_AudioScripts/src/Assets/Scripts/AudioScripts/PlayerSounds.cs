/*
 * Plays one-shot player sounds on this object's AudioSource, which is set to volume 0.6. The
 * action methods are private, take no arguments and have no callers in the class, so Unity invokes
 * them by name. Footstep methods pick between the first two clips of stepClips1 or stepClips2.
 * Roll, Jump and PickUp play fixed entries of singleClips, and Hit alternates between two damage
 * clips.
 */
using UnityEngine;

public class PlayerSounds : MonoBehaviour
{
    [SerializeField] private AudioClip[] singleClips;
    [SerializeField] private AudioClip[] stepClips1;
    [SerializeField] private AudioClip[] stepClips2;
    [SerializeField] private AudioClip[] dmgClips;
    private AudioSource audioSource;
    private bool change;

    private void Awake()
    {
        audioSource = GetComponent<AudioSource>();
        audioSource.volume = 0.6f;
    }

    private void Jog()
    {
        audioSource.PlayOneShot(GetRandomClip());
    }
    private void Jog2()
    {
        audioSource.PlayOneShot(GetRandomClip2());
    }
    private void Roll()
    {
        audioSource.PlayOneShot(singleClips[0]);
    }
    private void Jump()
    {
        audioSource.PlayOneShot(singleClips[1]);
    }
    private void Hit()
    {
        // Hit raises the source volume to 1 and sets it back to 0.6 afterwards, so the source
        // stays at 0.6 outside this method.
        audioSource.volume = 1;
        // change starts false, so the first hit plays dmgClips[1], the second dmgClips[0], and so
        // on.
        if(change) {
            audioSource.PlayOneShot(dmgClips[0]);
            change = false;
        }
        else {
            audioSource.PlayOneShot(dmgClips[1]);
            change = true;
        }
        audioSource.volume = 0.6f;
    }
    private void PickUp()
    {
        // Plays singleClips[1], the same clip as Jump.
        audioSource.PlayOneShot(singleClips[1]);
    }
    private void Sprint()
    {
        audioSource.PlayOneShot(GetRandomClip());
    }
    private void Walk()
    {
        audioSource.PlayOneShot(GetRandomClip());
    }
    private void Creep()
    {
        audioSource.PlayOneShot(GetRandomClip());
    }
    private AudioClip GetRandomClip()
    {
        // Random.Range(0, 2) returns 0 or 1, so only the first two step clips are ever chosen and
        // the array needs at least two.
        return stepClips1[Random.Range(0, 2)];
    }
    private AudioClip GetRandomClip2()
    {
        return stepClips2[Random.Range(0, 2)];
    }
}
