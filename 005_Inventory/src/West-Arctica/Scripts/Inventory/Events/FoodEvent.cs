/*
 * Editor-creatable Unity Atoms event asset whose payload is a Food item.
 */
using UnityEngine;
using UnityAtoms;

[CreateAssetMenu(menuName = "West Arctica/Events/Food")]
public class FoodEvent : GameEvent<Food> { }
