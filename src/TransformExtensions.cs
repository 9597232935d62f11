/*
 * Sets a transform's local scale from three separate float components.
 */
using UnityEngine;

public static class TransformExtensions
{
    public static void SetLocalScale(this Transform transform, float x, float y, float z)
    {
        transform.localScale = new Vector3(x, y, z);
    }
}
