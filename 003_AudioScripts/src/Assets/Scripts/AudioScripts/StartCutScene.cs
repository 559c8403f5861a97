/*
 * On the first entry of a "Player"-tagged collider, sets the "Chunk Loader" SphereCollider radius
 * to 500, activates the trigger object and runs a 32-second timeline. The timeline blends to the
 * cutScene snapshot, then returns to unpaused, deactivates trigger and sets the radius to 100. The
 * once flag stops it from running again. No cutscene starts if "Chunk Loader" was not found.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Audio;

public class StartCutScene : MonoBehaviour {
    [SerializeField] GameObject trigger;
    [SerializeField] GameObject awaks;
    [SerializeField] GameObject chunkLoader;
    [SerializeField] GameObject hud;
    [SerializeField] GameObject compass;
    public AudioMixerSnapshot cutScene;
    public AudioMixerSnapshot unpaused;
    private bool once = true;

    private void Awake()
    {
       // Awake replaces the serialized references with objects found by name, which may be null.
       chunkLoader = GameObject.Find("Chunk Loader");
       hud = GameObject.Find("Stats Canvas");
       compass = GameObject.Find("Compass");
    }
    private void OnTriggerEnter(Collider playerCollider) {

        // once is cleared before the coroutine starts, so later entries during or after the
        // cutscene are ignored.
        if (playerCollider.tag == "Player" && once && chunkLoader != null)
        {
            chunkLoader.GetComponent<SphereCollider>().radius = 500f;
            once = false;
            trigger.SetActive(true);
            StartCoroutine(Timeline());
        }
    }
    
    private IEnumerator Timeline()
    {
        cutScene.TransitionTo(1f);
        // The snapshot and the radius stay at their cutscene values for the full 32 s.
        yield return new WaitForSeconds(32);
        unpaused.TransitionTo(1f);
        trigger.SetActive(false);
        chunkLoader.GetComponent<SphereCollider>().radius = 100f;
    }
 }
