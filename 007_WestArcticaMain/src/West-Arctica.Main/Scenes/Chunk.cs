/*
 * Asset pairing a scene path with a box; the scene is loaded while the player is within that box.
 */
using UnityEngine;
using Utilities;

namespace Scenes {
    [CreateAssetMenu(menuName = "West Arctica/Scene Chunk")]
    public class Chunk : ScriptableObject {
        [SerializeField, ScenePath] private string scene;
        [SerializeField] private Bounds bounds;

        public string Scene => scene;
        public Bounds Bounds => bounds;
    }
}
