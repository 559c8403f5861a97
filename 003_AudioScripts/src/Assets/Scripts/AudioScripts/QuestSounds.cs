/*
 * Plays questClips[clip] as a one-shot; Awake replaces the serialized source with this object's
 * AudioSource.
 */
using UnityEngine;

public class QuestSounds : MonoBehaviour
{
    [SerializeField] private AudioClip[] questClips;
    [SerializeField] private Event newQuest;
    [SerializeField] private AudioSource audioSource;

    private void Awake()
    {
        audioSource = GetComponent<AudioSource>();
    }

    public void PlayQuestSound(int clip)
    {
        // clip must be a valid index into questClips.
        audioSource.PlayOneShot(questClips[clip]);
    }
}
