/*
 * Holds yaw and pitch in degrees as its own state and writes them to a body (yaw) and a camera
 * (pitch). Init seeds them from the transforms, LookRotation adds touch drags and sets both
 * rotations on every call, and AdjustRotation and ForceRotation overwrite the state that the next
 * LookRotation applies.
 */
using System;
using UnityEngine;

namespace UnityStandardAssets.Characters.FirstPerson
{
    // Turns the body (yaw) and the camera (pitch) with a touch drag on the right half of the screen.
    [Serializable]
    public class MouseLook
    {
        public float XSensitivity = 0.1f;
        public float YSensitivity = 0.1f;
        public float MinimumX = -60f;
        public float MaximumX = 60f;

        private float m_Yaw;
        private float m_Pitch;

        public void Init(Transform character, Transform camera)
        {
            m_Yaw = character.localEulerAngles.y;
            m_Pitch = WrapAngle(camera.localEulerAngles.x);
        }

        public void LookRotation(Transform character, Transform camera)
        {
            foreach (Touch touch in Input.touches)
            {
                if (touch.position.x > Screen.width/2f && touch.phase == TouchPhase.Moved)
                {
                    float sensitivity = Account.instance.AimingSensitivity;
                    m_Yaw += touch.deltaPosition.x*XSensitivity*sensitivity;
                    // Worked case: a 50-pixel upward drag with AimingSensitivity 1 lowers pitch by
                    // 5, and a lower x angle tilts the camera up.
                    m_Pitch -= touch.deltaPosition.y*YSensitivity*sensitivity;
                    m_Pitch = Mathf.Clamp(m_Pitch, MinimumX, MaximumX);
                }
            }

            // These are set even when no touch moved, so a rotation set elsewhere on these
            // transforms is undone unless it is fed in through AdjustRotation or ForceRotation.
            character.localRotation = Quaternion.Euler(0f, m_Yaw, 0f);
            camera.localRotation = Quaternion.Euler(m_Pitch, 0f, 0f);
        }

        public void AdjustRotation(Quaternion newRot, Vector3 cameraRotation)
        {
            m_Yaw = newRot.eulerAngles.y;
            m_Pitch = Mathf.Clamp(WrapAngle(cameraRotation.x), MinimumX, MaximumX);
        }

        public void ForceRotation(Vector3 newRot)
        {
            m_Yaw = newRot.y;
            m_Pitch = 0f;
        }

        // Euler angles come as 0..360; pitch is kept as -180..180 so it can be clamped.
        private static float WrapAngle(float angle)
        {
            return angle > 180f ? angle - 360f : angle;
        }
    }
}
