/*
 * Turns two compass UI elements each LateUpdate: one points north and the other toward the current
 * quest position, both measured from the camera's heading flattened onto the ground plane.
 */
using UnityAtoms;
using UnityEngine;

public class CompassDirection : MonoBehaviour
{
    [SerializeField]
    private RectTransform questTarget;

    [SerializeField]
    private RectTransform directionTarget;

    [SerializeField]
    private GameObjectVariable player;

    [SerializeField]
    private GameObjectVariable mainCamera;

    [SerializeField]
    private Vector3Variable currentQuest;

    private static readonly Vector3 North = Vector3.back;

    private void LateUpdate()
    {
        // Neither element turns until both the player and the camera variables hold objects.
        if(player.Value == null)
        {
            return;
        }

        if (mainCamera.Value == null)
        {
            return;
        }

        var forward = Vector3.ProjectOnPlane(mainCamera.Value.transform.forward, Vector3.up);
        var direction = Vector3.ProjectOnPlane(currentQuest.Value - player.Value.transform.position, Vector3.up);

        // Signed angle about world up from the camera's forward to the target, applied about
        // Vector3.back; a quest exactly to the camera's right gives 90 degrees.
        directionTarget.rotation = Quaternion.AngleAxis(Vector3.SignedAngle(forward, North, Vector3.up), Vector3.back);
        questTarget.rotation     = Quaternion.AngleAxis(Vector3.SignedAngle(forward, direction, Vector3.up), Vector3.back);

    }
}
