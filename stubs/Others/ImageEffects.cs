// Stand-in for Unity Standard Assets' image effects (BlurOptimized, MotionBlur): hold the settings the game writes; nothing is rendered.
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
    public class BlurOptimized : MonoBehaviour
    {
        public float blurSize;
    }

    public class MotionBlur : MonoBehaviour
    {
    }
}
