/*
 * Keeps a trigger box sized to the union of loaded chunks, resizing it whenever the coordinator
 * loads or unloads one, and invokes onExit when any collider leaves it.
 */
using UnityEngine;
using UnityEngine.Events;

namespace Scenes {
    public class PlayableArea : MonoBehaviour {
        private BoxCollider area;

        [SerializeField] private Coordinator coordinator;

        [SerializeField] private UnityEvent onExit;

        private void Awake() {
            area = gameObject.AddComponent<BoxCollider>();
            area.isTrigger = true;
        }

        private void OnEnable() {
            coordinator.ChunkLoaded += UpdateArea;
            coordinator.ChunkUnloaded += UpdateArea;

            // Sizes the box right away so it matches chunks loaded before this subscribed.
            UpdateArea();
        }

        private void OnDisable() {
            coordinator.ChunkLoaded -= UpdateArea;
            coordinator.ChunkUnloaded -= UpdateArea;
        }

        private void UpdateArea() {
            var areaBounds = coordinator.LoadedBounds;
            area.center = areaBounds.center;
            area.size = areaBounds.size;
        }

        private void OnTriggerExit(Collider _) {
            onExit.Invoke();
        }
    }
}
