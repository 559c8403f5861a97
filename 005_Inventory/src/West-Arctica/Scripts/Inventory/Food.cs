/*
 * Item that, when used, adds its nutritional value to a shared hunger variable.
 */
using UnityEngine;
using UnityAtoms;

[CreateAssetMenu(fileName = "food", menuName = "West Arctica/Inventory/food")]
public class Food : Item
{

    [SerializeField]
    private float nutritionalValue;

    public float NutritionalValue { get => nutritionalValue; }

    [SerializeField]
    private FloatVariable hungerStat;

    public override void use()
    {
        // For example, a nutritional value of 20 raises a hunger stat of 50 to 70.
        hungerStat.Value += nutritionalValue;
    }

}
