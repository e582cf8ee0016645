/*
 * Helpers for the horizontal plane that drop Y. One maps a Vector3 to (x, z), and the other
 * measures distance ignoring height, so (0,5,0) to (3,0,4) gives 5.
 */
using UnityEngine;

namespace GARTADOR
{
    public static class VectorExtensions
    {
        public static Vector2 ToVector2XZ(this Vector3 vector)
        {
            return new Vector2(vector.x, vector.z);
        }
    }
    
    public class Utils
    {
        public static float DistanceXZ(Vector3 a, Vector3 b)
        {
            var A = new Vector2(a.x, a.z);
            var B = new Vector2(b.x, b.z);
            
            return Vector2.Distance(A, B);
        }
        
    }
}
