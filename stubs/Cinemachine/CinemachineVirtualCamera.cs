// Stand-in for Cinemachine's virtual camera and transposer: not Cinemachine. They hold the follow
// target and the damping; nothing moves the camera.
using UnityEngine;

namespace Cinemachine
{
    public class CinemachineVirtualCamera : Behaviour
    {
        public Transform Follow { get; set; }

        /// <summary>
        /// The pipeline component of that type, kept on the camera's own object.
        /// </summary>
        public T GetCinemachineComponent<T>() where T : Component => GetComponent<T>();
    }

    public class CinemachineTransposer : Behaviour
    {
        public float m_XDamping = 1f;
        public float m_YDamping = 1f;
        public float m_ZDamping = 1f;
    }
}
