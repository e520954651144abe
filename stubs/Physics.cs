// Stand-in for the Unity engine: rigidbody, colliders and ray casts. There is no physics
// simulation: the host sends the contacts and triggers that Unity's physics would.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum RigidbodyConstraints
    {
        FreezeRotation = 112
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity { get; set; }
        public RigidbodyConstraints constraints { get; set; }

        /// <summary>A force on a body of mass 1, applied over the current frame.</summary>
        public void AddForce(Vector3 force)
        {
            velocity += force * Time.deltaTime;
        }
    }

    public class PhysicMaterial : Object
    {
    }

    /// <summary>A sphere of the given radius about its object's position, for ray casts.</summary>
    public class Collider : Component
    {
        public float radius { get; set; } = 0.5f;
    }

    public class CapsuleCollider : Collider
    {
        public PhysicMaterial material { get; set; }
    }

    public class Collision
    {
        public Collision(Collider collider)
        {
            this.collider = collider;
        }

        public Collider collider { get; }
    }

    public struct Ray
    {
        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction.normalized;
        }

        public Vector3 origin { get; }
        public Vector3 direction { get; }
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public float distance { get; internal set; }
    }

    public static class Physics
    {
        public static Vector3 gravity { get; set; } = new Vector3(0f, -9.81f, 0f);

        /// <summary>The nearest collider on the mask's layers that the ray passes within its radius.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = new RaycastHit();
            foreach (GameObject gameObject in Scene.Objects)
            {
                Collider collider = gameObject.GetComponent<Collider>();
                if (collider == null || !gameObject.activeSelf || (layerMask & (1 << gameObject.layer)) == 0)
                {
                    continue;
                }
                Vector3 toCentre = collider.transform.position - ray.origin;
                float along = Vector3.Dot(toCentre, ray.direction);
                float miss = (toCentre - ray.direction * along).magnitude;
                if (along >= 0f && along <= maxDistance && miss <= collider.radius && (hitInfo.collider == null || along < hitInfo.distance))
                {
                    hitInfo.collider = collider;
                    hitInfo.distance = along;
                }
            }
            return hitInfo.collider != null;
        }
    }

    /// <summary>Gives layer numbers out by name at first use; layer 0 is Default.</summary>
    public static class LayerMask
    {
        private static readonly Dictionary<string, int> s_layers = new Dictionary<string, int> { { "Default", 0 } };

        public static int NameToLayer(string layerName)
        {
            if (!s_layers.TryGetValue(layerName, out int layer))
            {
                layer = s_layers.Count + 7;
                s_layers.Add(layerName, layer);
            }
            return layer;
        }

        public static int GetMask(params string[] layerNames)
        {
            int mask = 0;
            foreach (string layerName in layerNames)
            {
                mask |= 1 << NameToLayer(layerName);
            }
            return mask;
        }
    }
}
