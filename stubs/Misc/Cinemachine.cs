// Stand-in for Cinemachine (v2 API): the brain and the virtual cameras keep their settings and input
// values (readable); no camera is driven. The host sets a state-driven camera's LiveChild.
using UnityEngine;

namespace Cinemachine
{
    public interface ICinemachineCamera
    {
        GameObject VirtualCameraGameObject { get; }
    }

    public abstract class CinemachineVirtualCameraBase : MonoBehaviour, ICinemachineCamera
    {
        public GameObject VirtualCameraGameObject => this == null ? null : gameObject;
    }

    public class CinemachineBrain : MonoBehaviour { }

    public class CinemachineStateDrivenCamera : CinemachineVirtualCameraBase
    {
        public ICinemachineCamera LiveChild { get; set; }
    }

    public struct AxisState
    {
        public float m_InputAxisValue;
    }

    public class CinemachineFreeLook : CinemachineVirtualCameraBase
    {
        public struct Orbit
        {
            public float m_Height, m_Radius;

            public Orbit(float height, float radius)
            {
                m_Height = height;
                m_Radius = radius;
            }
        }

        public AxisState m_XAxis, m_YAxis;

        // Top, middle and bottom rigs, with Cinemachine's defaults.
        public Orbit[] m_Orbits = { new Orbit(4.5f, 1.75f), new Orbit(2.5f, 3f), new Orbit(0.4f, 1.3f) };
    }

    public class CinemachineCollider : MonoBehaviour { }
}
