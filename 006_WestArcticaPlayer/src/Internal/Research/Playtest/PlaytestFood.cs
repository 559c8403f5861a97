/*
 * A pickup that raises the player's hunger stat by its nutrition, then destroys itself, when the
 * player is inside its trigger and presses interact.
 */
using UnityEngine;

public class PlaytestFood : MonoBehaviour
{
    [SerializeField] private float nutritionalValue;
    
    private IInputProvider inputProvider;
    private GameObject player;
    
    private void Awake()
    {
        player = GameObject.FindWithTag("Player");
        inputProvider = player.GetComponent<IInputProvider>();
    }

    private void OnTriggerStay(Collider other)
    {
        if (other.CompareTag("Player") && inputProvider.Interact())
        {
            // This goes through the CurrentValue setter, so the result is clamped to the stat's
            // maximum.
            player.GetComponent<PlayerHunger>().CurrentValue += nutritionalValue;
            Destroy(gameObject);
        }
    }
}
