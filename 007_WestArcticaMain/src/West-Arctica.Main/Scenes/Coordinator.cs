/*
 * Streams scenes in and out around the player. Start loads the always-included scenes and the
 * chunks near the player at once, then gives each chunk a trigger box whose callbacks call
 * EnterChunk and ExitChunk. Those start asynchronous loads or unloads, pendingChunks tracks where
 * the player is while each is in flight, and Settle records the result and raises ChunkLoaded or
 * ChunkUnloaded.
 */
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
        /// <summary>
        /// Chunks whose scene has finished loading and not yet finished unloading; read by
        /// LoadedBounds and the gizmos.
        /// </summary>
        private readonly List<Chunk> loadedChunks = new List<Chunk>();
        // Chunks whose scene is loading or unloading, and whether the player is inside when that ends.
        private readonly Dictionary<Chunk, bool> pendingChunks = new Dictionary<Chunk, bool>();

        /// <summary>
        /// Union of loaded chunk boxes, seeded with the first box so the origin is not pulled in;
        /// boxes spanning x 0..10 and 10..20 give 0..20, and with none loaded it is a zero-size box
        /// at the origin.
        /// </summary>
        public Bounds LoadedBounds => loadedChunks.Skip(1).Aggregate(loadedChunks.Count > 0 ? loadedChunks[0].Bounds : default, (bounds, chunk) => {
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
            // Raised after the list changes, so listeners reading LoadedBounds see the new set.
            ChunkLoaded?.Invoke();
        }

        private void RemoveLoadedChunk(Chunk chunk) {
            Debug.Log("Unloaded: " + chunk.Scene);
            loadedChunks.Remove(chunk);
            ChunkUnloaded?.Invoke();
        }

        private void Start() {
            // Chunks touching this 20-unit cube around the player are loaded immediately below;
            // these loads raise no ChunkLoaded.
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
                    continue;

                Gizmos.color = loadedChunks.Contains(chunk) ? Color.green : Color.magenta;
                Gizmos.DrawWireCube(chunk.Bounds.center, chunk.Bounds.size);
            }

            Gizmos.color = color;
        }

        private void OnValidate() {
            // Drops duplicate chunk entries so each chunk gets one trigger box.
            chunks = chunks.Distinct().ToList();
        }

        private void EnterChunk(Chunk chunk) {
            // A load or unload is already in flight, so only note that the player is inside; an
            // already loaded chunk needs nothing.
            if (pendingChunks.ContainsKey(chunk)) {
                pendingChunks[chunk] = true;
            } else if (!loadedChunks.Contains(chunk)) {
                pendingChunks[chunk] = true;
                SceneManager.LoadSceneAsync(chunk.Scene, LoadSceneMode.Additive).completed +=
                    _ => Settle(chunk, AddLoadedChunk);
            }
        }

        private void ExitChunk(Chunk chunk) {
            if (pendingChunks.ContainsKey(chunk)) {
                pendingChunks[chunk] = false;
            } else if (loadedChunks.Contains(chunk)) {
                pendingChunks[chunk] = false;
                SceneManager.UnloadSceneAsync(chunk.Scene).completed += _ => Settle(chunk, RemoveLoadedChunk);
            } else {
                Debug.LogError($"Attempted to unload scene {chunk.Scene}, which was not loaded");
            }
        }

        // Records a finished load or unload, then follows the player if they crossed the border meanwhile.
        private void Settle(Chunk chunk, Action<Chunk> record) {
            var inside = pendingChunks[chunk];
            pendingChunks.Remove(chunk);
            record(chunk);
            // Example: the player leaves during a load, so the flag is false; the load is
            // recorded, the chunk is now loaded, and ExitChunk starts unloading it.
            if (inside)
                EnterChunk(chunk);
            else if (loadedChunks.Contains(chunk))
                ExitChunk(chunk);
        }
    }
}
