/*
 * Plays sounds from this object's position in two ways. A coroutine waits 5 to 10 seconds, plays a
 * random entry of clips, waits for that clip's length and then starts itself again, so it repeats
 * for the object's lifetime. A collision with an object named "PlayerDummy" sends the
 * IAudioMessage event to this GameObject, which plays the single clip. Every sound goes through a
 * temporary 3D AudioSource that is routed to mixerGroup and destroyed when the clip ends.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.EventSystems;

public class AudioComponent : MonoBehaviour, IAudioMessage
{
    public AudioClip clip;
    public AudioClip[] clips;
    private int clipIndex;
    public AudioMixerGroup mixerGroup;

    private void Start()
    {
        StartCoroutine(PlaySound());
    }

    private IEnumerator PlaySound()
    {
        yield return new WaitForSeconds(Random.Range(5f, 10f));
        // The integer overload of Random.Range excludes its upper bound, so the index runs from 0
        // to clips.Length - 1.
        clipIndex = Random.Range(0, clips.Length);
        PlayClipAt(clips[clipIndex], transform.position);
        yield return new WaitForSeconds(clips[clipIndex].length);
        StartCoroutine(PlaySound());
    }

    void IAudioMessage.PlaySound()
    {
        PlayClipAt(clip, transform.position);
    }

    private void OnCollisionEnter(Collision c)
    {
        if (c.gameObject.name == "PlayerDummy")
        {
            // ExecuteEvents sends PlaySound to every IAudioMessage component on this GameObject,
            // including this class's explicit implementation.
            ExecuteEvents.Execute<IAudioMessage>(gameObject, null, (x, y) => x.PlaySound());
        }
    }

    private AudioSource PlayClipAt(AudioClip clip, Vector3 pos)
    {
        GameObject tempGO = new GameObject("TempAudio");
        tempGO.transform.position = pos;
        AudioSource aSource = tempGO.AddComponent<AudioSource>();
        aSource.clip = clip;
        aSource.outputAudioMixerGroup = mixerGroup;
        aSource.volume = 0.5f;
        aSource.spatialBlend = 1;
        aSource.dopplerLevel = 0;
        aSource.spread = 150;
        aSource.maxDistance = 10;
        aSource.Play();
        // Destroying the object after clip.length seconds removes the AudioSource once playback is
        // done.
        Destroy(tempGO, clip.length);
        return aSource;
    }

}
