// Stand-in for the render pipeline's Volume (UnityEngine.Rendering): nothing is rendered; weight is kept.
namespace UnityEngine.Rendering
{
    public class Volume : MonoBehaviour
    {
        public float weight = 1f;
    }
}
