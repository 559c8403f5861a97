/*
 * Gives each enemy its own runtime health value, which IHealth damage lowers and the AI reads to
 * detect death.
 */
using UnityAtoms;
using UnityEngine;
using UnityEngine.EventSystems;

public class EnemyHealthComponent : MonoBehaviour, IHealth
{
    [SerializeField]
    private IntReference baseHealth;
    [SerializeField]
    private int bonusStartHealth;

    [HideInInspector] public IntVariable enemyHealth;


    private void Awake() {
        enemyHealth = ScriptableObject.CreateInstance<IntVariable>();
        Health = baseHealth.Value + bonusStartHealth;

    }


    public int Health
    {
        get => enemyHealth.Value;
        // Clamped between 0 and base plus bonus; for example, with base 5, bonus 2 and a
        // Damage(10) call, health becomes 0.
        set => enemyHealth.Value = Mathf.Clamp(value, 0, baseHealth + bonusStartHealth);
    }


    private void OnDestroy()
    {
        Destroy(enemyHealth);
    }


    //IHealth
    public void Damage(int amount)
    {
        Health -= amount;


    }
}
