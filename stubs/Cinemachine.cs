// Stand-in for Cinemachine, the Unity package whose virtual camera ScalableCamera sizes, so that the
// scripts in src/ build and run here. It holds only the lens size that they set; nothing is rendered.
using UnityEngine;

namespace Cinemachine
{
    public class CinemachineVirtualCamera : MonoBehaviour
    {
        public LensSettings m_Lens;
    }

    public struct LensSettings
    {
        public float OrthographicSize;
    }
}
