using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Utilities;
using Object = UnityEngine.Object;

namespace Scenes {
    [DisallowMultipleComponent]
    public class Coordinator : MonoBehaviour {
        [SerializeField, Layer] private int loaderLayer;
        [SerializeField] private Transform playerPositon;
        [SerializeField] private List<SceneWrapper> alwaysIncludedScenes;
        [SerializeField] private List<Chunk> chunks;
        private readonly List<Chunk> loadedChunks = new List<Chunk>();

        public Bounds LoadedBounds => loadedChunks.Aggregate(default(Bounds), (bounds, chunk) => {
            bounds.Encapsulate(chunk.Bounds);
            return bounds;
        });

        [Serializable] private struct SceneWrapper {
            [SerializeField, ScenePath] private string scene;
            public string Scene => scene;
        }

        public event Action ChunkLoaded;
        public event Action ChunkUnloaded;

        private void AddLoadedChunk(Chunk chunk) {
            Debug.Log("Loaded: " + chunk.Scene);
            loadedChunks.Add(chunk);
            ChunkLoaded?.Invoke();
        }

        private void RemoveLoadedChunk(Chunk chunk) {
            Debug.Log("Unloaded: " + chunk.Scene);
            loadedChunks.Remove(chunk);
            ChunkUnloaded?.Invoke();
        }

        private void Start() {
            var playerBounds = new Bounds(playerPositon.position, 20 * Vector3.one);
            foreach (var scene in alwaysIncludedScenes)
                SceneManager.LoadScene(scene.Scene, LoadSceneMode.Additive);

            foreach (var chunk in chunks) {
                if (playerBounds.Intersects(chunk.Bounds)) {
                    SceneManager.LoadScene(chunk.Scene, LoadSceneMode.Additive);
                    loadedChunks.Add(chunk);
                }

                var entity = new GameObject(chunk.Scene) {
                    transform = { parent = transform },
                    layer = loaderLayer
                };
                var collider = entity.AddComponent<BoxCollider>();

                collider.center = chunk.Bounds.center;
                collider.size = chunk.Bounds.size;
                collider.isTrigger = true;

                var enterCallback = entity.AddComponent<OnTriggerEnterCallback>();
                enterCallback.callback = () => EnterChunk(chunk);

                var exitCallback = entity.AddComponent<OnTriggerExitCallback>();
                exitCallback.callback = () => ExitChunk(chunk);
            }
        }

        private void OnDrawGizmos() {
            if (chunks == null)
                return;

            var color = Gizmos.color;
            foreach (var chunk in chunks) {
                if (chunk == null)
                    break;

                Gizmos.color = loadedChunks.Contains(chunk) ? Color.green : Color.magenta;
                Gizmos.DrawWireCube(chunk.Bounds.center, chunk.Bounds.size);
            }

            Gizmos.color = color;
        }

        private void OnValidate() {
            chunks = chunks.Distinct().ToList();
        }

        private void EnterChunk(Chunk chunk) {
            if (!loadedChunks.Contains(chunk)) {
                SceneManager.LoadSceneAsync(chunk.Scene, LoadSceneMode.Additive).completed +=
                    _ => AddLoadedChunk(chunk);
            }
        }

        private void ExitChunk(Chunk chunk) {
            if (loadedChunks.Contains(chunk)) {
                SceneManager.UnloadSceneAsync(chunk.Scene).completed += _ => RemoveLoadedChunk(chunk);
            } else {
                Debug.LogError($"Attempted to unload scene {chunk.Scene}, which was not loaded");
            }
        }
    }
}
