/*
 * Returns a copy of a vector with only y replaced.
 */
using UnityEngine;

public static class VectorExtensions
{
    public static Vector3 SetY(this Vector3 v, float y)
    {
        // Vector3 is a struct, so the caller's v stays unchanged.
        Vector3 newV = v;
        newV.y = y;
        return newV;
    }
}
