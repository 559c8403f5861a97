/*
 * A hunger stat that listens to a food event while enabled and adds each consumed food's
 * nutrition, capped at the maximum.
 */
using UnityAtoms;
using UnityEngine;


public class PlayerHunger : Stats, IGameEventListener<Food>
{
    [SerializeField] private FoodEvent onFoodConsumed;


    public void Eat(Food food)
    {
        if ((CurrentValue += food.NutritionalValue) >= maxStat)
        {
            CurrentValue = maxStat;
            return;
        }
    }

    /// <summary>
    /// Registration follows enable and disable, so a disabled component gets no food events.
    /// </summary>
    private void OnEnable() => onFoodConsumed.RegisterListener(this);
    private void OnDisable() => onFoodConsumed.UnregisterListener(this);

    public void OnEventRaised(Food item) => Eat(item);
}
