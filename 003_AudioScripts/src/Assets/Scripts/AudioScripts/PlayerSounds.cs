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
        AudioClip walkSound = GetRandomClip();
        audioSource.PlayOneShot(walkSound);
    }
    private void Jog2()
    {
        AudioClip walkSound = GetRandomClip2();
        audioSource.PlayOneShot(walkSound);
    }
    private void Roll()
    {
        AudioClip walkSound = singleClips[0];
        audioSource.PlayOneShot(walkSound);
    }
    private void Jump()
    {
        AudioClip walkSound = singleClips[1];
        audioSource.PlayOneShot(walkSound);
    }
    private void Hit()
    {
        audioSource.volume = 1;
        if(change) {
            AudioClip walkSound = dmgClips[0];
            audioSource.PlayOneShot(walkSound);
            change = false;
        }
        else {
            AudioClip walkSound = dmgClips[1];
            audioSource.PlayOneShot(walkSound);
            change = true;
        }
        audioSource.volume = 0.6f;
    }
    private void PickUp()
    {
        AudioClip walkSound = singleClips[1];
        audioSource.PlayOneShot(walkSound);
    }
    private void Sprint()
    {
        AudioClip walkSound = GetRandomClip();
        audioSource.PlayOneShot(walkSound);
    }
    private void Walk()
    {
        AudioClip walkSound = GetRandomClip();
        audioSource.PlayOneShot(walkSound);
    }
    private void Creep()
    {
        AudioClip walkSound = GetRandomClip();
        audioSource.PlayOneShot(walkSound);
    }
    private AudioClip GetRandomClip()
    {
        return stepClips1[Random.Range(0, 2)];
    }
    private AudioClip GetRandomClip2()
    {
        return stepClips2[Random.Range(0, 2)];
    }
}
