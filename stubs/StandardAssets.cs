// Stand-in for Unity's Standard Assets utilities (UnityStandardAssets.Utility) that
// FirstPersonController uses: small working replacements of the members it calls.
using System;
using System.Collections;
using UnityEngine;

namespace UnityStandardAssets.Utility
{
    // Widens the camera's field of view while running and brings it back when walking.
    [Serializable]
    public class FOVKick
    {
        public Camera Camera;
        public float originalFov;
        public float FOVIncrease = 3f;
        public float TimeToIncrease = 1f;
        public float TimeToDecrease = 1f;

        public void Setup(Camera camera){
            Camera = camera;
            originalFov = camera.fieldOfView;
        }

        public IEnumerator FOVKickUp(){
            return MoveTo(originalFov + FOVIncrease, TimeToIncrease);
        }

        public IEnumerator FOVKickDown(){
            return MoveTo(originalFov, TimeToDecrease);
        }

        // Moves from the current field of view at FOVIncrease per the given time.
        IEnumerator MoveTo(float fov, float time){
            while(Camera.fieldOfView != fov){
                float step = FOVIncrease / time * Time.deltaTime;
                float d = fov - Camera.fieldOfView;
                Camera.fieldOfView = Mathf.Abs(d) <= step ? fov : Camera.fieldOfView + (d > 0 ? step : -step);
                yield return null;
            }
        }
    }

    // Nothing in the project asks it for a bob, so setting it up keeps nothing.
    [Serializable]
    public class CurveControlledBob
    {
        public void Setup(Camera camera, float bobBaseInterval){
        }
    }

    // A dip on landing: the offset goes to BobAmount and back, each way in BobDuration.
    [Serializable]
    public class LerpControlledBob
    {
        public float BobDuration = 0.2f;
        public float BobAmount = 0.1f;
        float offset;

        public float Offset(){
            return offset;
        }

        public IEnumerator DoBobCycle(){
            float t = 0;
            while(t < BobDuration){
                offset = BobAmount * t / BobDuration;
                t += Time.deltaTime;
                yield return null;
            }
            t = 0;
            while(t < BobDuration){
                offset = BobAmount * (1 - t / BobDuration);
                t += Time.deltaTime;
                yield return null;
            }
            offset = 0;
        }
    }
}
