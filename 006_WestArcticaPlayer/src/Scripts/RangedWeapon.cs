using UnityEngine;
using UnityEngine.EventSystems;

// The bow: Draw readies a shot, Shoot fires it along the camera's view
public class RangedWeapon : MonoBehaviour
{
    [SerializeField] private int damage;
    [SerializeField] private float range;

    private bool drawn;

    public void Draw()
    {
        drawn = true;
    }

    public void Shoot(Transform projectileSpawnPoint, Transform cameraTransform)
    {
        if (!drawn) return;
        drawn = false;

        RaycastHit hit;
        if (!Physics.Raycast(projectileSpawnPoint.position, cameraTransform.forward, out hit, range)) return;
        ExecuteEvents.Execute<IHealth>(hit.collider.gameObject, null, (x, y) => { x.Damage(damage); });
    }
}
