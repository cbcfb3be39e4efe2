/*
 * Static math helpers: transforming a point by a matrix built from Euler angles, offset and scale;
 * picking the longer or shorter vector; scalar min and max; reparenting with a reset local pose;
 * and a 2D angle that can extend to 0–360.
 */
using UnityEngine;
namespace renraren
{
    class Function_renraren
    {
        /* 计算最终矩阵 */
        public static Vector3 TRS(Vector3 origin, Vector3 rotation, Vector3 translate, Vector3 scale)
        {
            Matrix4x4 aftermartrix = Matrix4x4.TRS(translate, Quaternion.Euler(rotation), scale);
            return aftermartrix * origin;
        }

        public static Vector3 MAX(Vector3 a, Vector3 b)
        {
            // On equal magnitudes or values, every MAX and MIN overload returns b.
            if (a.magnitude > b.magnitude)
            {
                return a; 
            }
            return b;
        }

        public static Vector3 MIN(Vector3 a, Vector3 b)
        {
            if (a.magnitude < b.magnitude)
            {
                return a;
            }
            return b;
        }

        public static float MAX(float a, float b)
        {
            return a > b ? a : b;
        }

        public static float MIN(float a, float b)
        {
            return a < b ? a : b;
        }

        public static int MAX(int a, int b)
        {
            return a > b ? a : b;
        }

        public static int MIN(int a, int b)
        {
            return a < b ? a : b;
        }

        public static void ResetTransformParent(Transform t, Transform parent)
        {
            t.parent = parent;
            // Scale is left unchanged.
            t.localPosition = Vector3.zero;
            t.localRotation = Quaternion.identity;
        }

        public static float ANGLE(Vector2 from, Vector2 to, int state = 0)
        {
            float angle = Vector2.Angle(from, to);
            float[] factor = { 90, -90 };
            // State 1 turns from by +90° about z and state 2 by -90°; if to lies within 90° of the
            // result, the angle becomes 360 - angle. From (1,0) to (0,1) with state 1: 90°,
            // rotated from is (0,1), 0° away, so 270.
            if (state != 0)
            {
                from = TRS(from, new Vector3(0, 0, factor[state - 1]), new Vector3(0, 0, 0), new Vector3(1, 1, 1));
                if (Vector2.Angle(to, from) < 90)
                {
                    angle = 360 - angle;
                }
            }
            return angle;
        }
    }
}
