// Stand-in for Thinksquirrel CameraShake (a camera shake effect): counts and logs each shake; nothing moves.
using UnityEngine;

namespace ThinksquirrelSoftware.Utilities
{
    public static class CameraShake
    {
        public static int shakeCount;

        public static void Shake(int numberOfShakes, Vector3 shakeAmount, Vector3 rotationAmount, float distance, float speed, float decay, float guiShakeModifier, bool multiplyByTimeScale)
        {
            shakeCount++;
            Debug.Log("CameraShake: " + numberOfShakes + " shakes of " + shakeAmount);
        }
    }
}
