/*
 * Loads the scene at the serialized path, in single or additive mode, as soon as this component
 * wakes.
 */
namespace Utilities
{
    using UnityEngine;
    using UnityEngine.SceneManagement;

    public class LoadSceneOnAwake: MonoBehaviour
    {
        [SerializeField, ScenePath] private string scene = default;
        [SerializeField] private LoadSceneMode mode = default;

        private void Awake()
        {
            SceneManager.LoadScene(scene, mode);
        }
    }
}
