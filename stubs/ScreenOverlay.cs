// Stand-in for Unity Standard Assets' image effect ScreenOverlay: only the intensity the scripts set.
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
    public class ScreenOverlay : MonoBehaviour
    {
        public float intensity = 1;
    }
}
