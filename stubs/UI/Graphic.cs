// Stand-in for UnityEngine.UI.Graphic and Image: colour and sprite kept as plain state, nothing drawn.
namespace UnityEngine.UI
{
    public abstract class Graphic : MonoBehaviour
    {
        [SerializeField]
        private Color m_Color = Color.white;

        public virtual Color color
        {
            get => m_Color;
            set => m_Color = value;
        }
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        public bool preserveAspect;
    }
}
