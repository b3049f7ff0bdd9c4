/*
 * Shared math helpers: radian constants, a fractional-part function, a linear color-space check
 * and a tolerance comparison for floats.
 */
using UnityEngine;

namespace Colorful
{
    public static class CLib
    {
        public const float PI_2 = Mathf.PI / 2f;
        public const float PI2 = Mathf.PI * 2f;

        public static float Frac(float f)
        {
            // Floor keeps the result in [0,1) for negative input too: Frac(-1.25) = -1.25 - (-2) =
            // 0.75.
            return f - Mathf.Floor(f);
        }

        public static bool IsLinearColorSpace()
        {
            return QualitySettings.activeColorSpace == ColorSpace.Linear;
        }

        public static bool Approximately(float source, float about, float range = 0.0001f)
        {
            return Mathf.Abs(source - about) < range;
        }
    }
}
