using UnityEngine;

namespace JalriTec
{
    public static class MathUtils
    {
        /// <summary>
        /// The point of the segment from pt1 to pt2 that is closest to point; an end point when
        /// point lies beyond that end.
        /// </summary>
        public static Vector3 GetClosestPoint2Line(Vector3 pt1, Vector3 pt2, ref Vector3 point)
        {
            Vector3 line = pt2 - pt1;
            float sqrLength = line.sqrMagnitude;
            if (sqrLength == 0)
            {
                return pt1;
            }
            float t = Mathf.Clamp01(Vector3.Dot(point - pt1, line) / sqrLength);
            return pt1 + line * t;
        }
    }
}
