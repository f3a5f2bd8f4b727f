using UnityEngine;

namespace TelraTia.Math
{
    public static class Bezier
    {
        /// <summary>The point at t (0 to 1) of the cubic curve from start to end, pulled by the two control points.</summary>
        public static Vector3 Cubic(float t, Vector3 start, Vector3 startControl, Vector3 endControl, Vector3 end)
        {
            float u = 1f - t;
            return u * u * u * start + 3f * u * u * t * startControl + 3f * u * t * t * endControl + t * t * t * end;
        }
    }
}
