/*
 * Tracks whether this object is inside the Player's trigger. When it is destroyed there, it calls
 * FadeOutIn.ifDestroyed so the player's opponent count drops even though no exit event fires.
 */
using UnityEngine;

public class WalrossOnDestroy : MonoBehaviour {
    [SerializeField] GameObject fader;
    private FadeOutIn fade;
    private bool inTrigger = false;

    private void Start () {
        fader = GameObject.Find("Player");
        if(fader != null) {
            fade = fader.GetComponent<FadeOutIn>();
        }
        
    }
    // the player's trigger only counts opponents inside it
    private void OnTriggerEnter(Collider other) {
        if (other.gameObject == fader) inTrigger = true;
    }
    private void OnTriggerExit(Collider other) {
        if (other.gameObject == fader) inTrigger = false;
    }
    /// <summary>
    /// fade stays null if no "Player" was found or it has no FadeOutIn, and then nothing is called.
    /// </summary>
    private void OnDestroy() {
        if(fade != null && inTrigger) {
            fade.ifDestroyed();
        }
    }
}
