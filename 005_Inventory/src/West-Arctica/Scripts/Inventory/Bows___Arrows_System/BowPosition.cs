/*
 * Moves a bow between a spine holster and the left hand by reparenting its transform and applying
 * a local offset and Euler rotation. Start puts it on the spine. ChangeBowTransform(true)
 * schedules the move to the hand and false schedules the move back to the spine, each after the
 * matching clip's length plus an adjustment.
 */
using System.Collections;
using UnityEngine;

public class BowPosition : MonoBehaviour
{
    [SerializeField] GameObject player,
        playerSpine,
        playerLeftHand;

    [SerializeField] Transform bowTransform;

    [SerializeField] Vector3 offsetEquipped,
        offsetArmed;

    [SerializeField] Vector3 rotationEquipped,
        rotationArmed;

    [SerializeField] AnimationClip equippedAnim,
        armedAnim;

    [SerializeField] float equippedTimeAdjust,
        armedTimeAdjust;

    Animator anim;

    private void Awake()
    {
        // With no bow assigned in the inspector, the first child of this object is used.
        if (bowTransform == null)
        {
            bowTransform = transform.GetChild(0);
        }

        anim = player.GetComponent<Animator>();
    }

    private void Start()
    {
        SetBowTransform(bowTransform, playerSpine, offsetEquipped, rotationEquipped);
    }

    void SetBowTransform(Transform weaponTransform, GameObject newParent, Vector3 positionOffset, Vector3 weaponRotation)
    {
        weaponTransform.SetParent(newParent.transform);
        weaponTransform.localPosition = Vector3.zero + positionOffset;
        weaponTransform.localRotation = Quaternion.Euler(weaponRotation);
    }

    public void ChangeBowTransform(bool val)
    {
        // Cancels a pending move so only the latest request takes effect.
        StopAllCoroutines();
        StartCoroutine(val ? BowTransformRoutine(bowTransform, playerLeftHand, offsetArmed,rotationArmed, armedAnim, armedTimeAdjust) : BowTransformRoutine(bowTransform, playerSpine, offsetEquipped, rotationEquipped, equippedAnim, equippedTimeAdjust));
    }

    IEnumerator BowTransformRoutine(Transform weaponTransform, GameObject newParent, Vector3 positionOffset, Vector3 weaponRotation, AnimationClip animationClip, float timeAdjustment)
    {
        // For example, a 0.8 s clip with an adjustment of -0.2 waits 0.6 s before reparenting.
        yield return new WaitForSeconds(animationClip.length + timeAdjustment);
        SetBowTransform(weaponTransform, newParent, positionOffset, weaponRotation);
    }

}
