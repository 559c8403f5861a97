/*
 * Lets the player pick up a world item. Trigger enter and exit with a Player-tagged collider set
 * canPickUp. While this component is enabled, the Interact action is subscribed and starts a
 * pick-up routine when in range. The routine sets the shared picking-up flag, adds one of the item
 * to the inventory, waits half the pick-up clip's length, then destroys this object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityAtoms;

public class ItemPickUp : MonoBehaviour
{
    [SerializeField]
    private Item sO;

    [SerializeField]
    private BoolVariable playerIsPickingUp;

    [SerializeField]
    Inventory foodInventory;

    [SerializeField]
    AnimationClip pickUpAnimationClip;

    bool addedToInventory;

    private bool canPickUp;

    private InputActionsAsset inputActions;

    private void OnEnable()
    {
        // Creates the input asset once and reuses it across enable and disable cycles.
        inputActions ??= new InputActionsAsset();
        inputActions.Gameplay.Interact.performed += PickUpItem;
        inputActions.Gameplay.Interact.Enable();
    }

    private void OnDisable()
    {
        // Unsubscribing keeps a disabled or destroyed pickup from still receiving Interact
        // callbacks.
        inputActions.Gameplay.Interact.performed -= PickUpItem;
        inputActions.Gameplay.Interact.Disable();
    }

    private void OnTriggerEnter(Collider other)
    {
        if (!other.CompareTag("Player"))
        {
            return;
        }

        canPickUp = true;
    }

    private void OnTriggerExit(Collider other)
    {
        if (!other.CompareTag("Player"))
        {
            return;
        }

        canPickUp = false;
    }

    private void PickUpItem(InputAction.CallbackContext context)
    {
        if (!canPickUp)
        {
            return;
        }

        StartCoroutine(PickUpRoutine());
    }

    IEnumerator PickUpRoutine()
    {
        playerIsPickingUp.Value = true;


        // Interact presses during the wait restart the routine, and this flag keeps them from
        // adding the item again.
        if (!addedToInventory)
        {
            foodInventory.AddItem(sO, 1);
            addedToInventory = true;
        }

        // For example, a 1.2 s clip waits 0.6 s before the object is removed.
        yield return new WaitForSeconds(pickUpAnimationClip.length / 2);

        Destroy(gameObject);
    }
}
