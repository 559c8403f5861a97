using UnityEngine;

public class WalrossOnDestroy : MonoBehaviour {
    [SerializeField] GameObject fader;
    private FadeOutIn fade;

    private void Start () {
        fader = GameObject.Find("Player");
        if(fader != null) {
            fade = fader.GetComponent<FadeOutIn>();
        }
        
    }
    private void OnDestroy() {
        if(fade != null) {
            fade.ifDestroyed();
        }
    }
}
