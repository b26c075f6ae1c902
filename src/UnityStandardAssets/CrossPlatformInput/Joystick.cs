/*
 * Turns the knob's offset from its enable-time position into two axes from -1 to 1. Pointer down
 * and drag both place the knob and store the axes, release or ForceQuit recenters it, and GetAxis
 * only reads the stored values.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace UnityStandardAssets.CrossPlatformInput
{
    // On-screen stick: the knob follows the pointer within MovementRange of where it started.
    public class Joystick : MonoBehaviour, IPointerDownHandler, IDragHandler, IPointerUpHandler
    {
        public int MovementRange = 100;

        private Vector3 m_StartPos;
        private float m_Horizontal;
        private float m_Vertical;

        void OnEnable()
        {
            m_StartPos = transform.position;
        }

        public void OnPointerDown(PointerEventData data)
        {
            OnDrag(data);
        }

        public void OnDrag(PointerEventData data)
        {
            Vector3 offset = new Vector3(data.position.x - m_StartPos.x, data.position.y - m_StartPos.y, 0f);
            if (offset.magnitude > MovementRange)
            {
                // The clamp is to a circle, so a pointer 300 units to the right gives offset (100,
                // 0) and horizontal 1 with the default range, while a full diagonal gives about
                // 0.71 on each axis.
                offset = offset.normalized*MovementRange;
            }
            transform.position = m_StartPos + offset;
            m_Horizontal = offset.x/MovementRange;
            m_Vertical = offset.y/MovementRange;
        }

        public void OnPointerUp(PointerEventData data)
        {
            ForceQuit();
        }

        // Lets go of the stick: knob back to the start, both axes zero.
        public void ForceQuit()
        {
            transform.position = m_StartPos;
            m_Horizontal = 0f;
            m_Vertical = 0f;
        }

        public void GetAxis(out float horizontal, out float vertical)
        {
            horizontal = m_Horizontal;
            vertical = m_Vertical;
        }
    }
}
