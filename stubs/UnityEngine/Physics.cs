// Stand-in for Unity's 3D physics and layers: colliders, bodies and collisions hold their values;
// nothing is simulated and a raycast hits nothing. Layers are the engine's built-in ones.
using System;

namespace UnityEngine
{
    public class Collider : Behaviour { }

    /// <summary>What a collision message carries; whoever plays the physics builds it.</summary>
    public class Collision
    {
        public Collider collider { get; set; }
    }

    public class Collision2D
    {
        public Collider2D collider { get; set; }
    }

    public enum RigidbodyConstraints { None = 0, FreezeRotation = 112, FreezeAll = 126 }

    public class Rigidbody : Component
    {
        public bool useGravity { get; set; } = true;
        public RigidbodyConstraints constraints { get; set; }
    }

    [Serializable]
    public struct LayerMask
    {
        static readonly string[] builtIn = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };

        public int value;

        public static implicit operator int(LayerMask mask) => mask.value;
        public static implicit operator LayerMask(int value) => new LayerMask { value = value };
        public static int NameToLayer(string layerName) => Array.IndexOf(builtIn, layerName);
    }

    public struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
    }

    public struct RaycastHit
    {
        public Vector3 point { get; set; }
    }

    public static class Physics
    {
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = default;
            return false;
        }
    }
}
