// Stand-in for the Unity engine: rigidbodies, colliders and rays, with no collision solver. Contacts
// and triggers reach the scripts as the host's SendMessage("OnCollisionEnter" / "OnTriggerEnter", ...).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public float mass = 1;
        public bool isKinematic;
        public bool useGravity = true;

        /// <summary>Changes the velocity by the mode's rule over one physics step.</summary>
        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            // The velocity changes at once here, while Unity applies an added force at the next
            // physics step.
            float step = Time.fixedDeltaTime;
            switch (mode)
            {
                case ForceMode.Force: velocity += force * (step / mass); break;
                case ForceMode.Acceleration: velocity += force * step; break;
                case ForceMode.Impulse: velocity += force / mass; break;
                case ForceMode.VelocityChange: velocity += force; break;
            }
        }

        // No rotation is simulated, so a torque changes nothing.
        public void AddTorque(Vector3 torque) { }

        internal void Move(float step)
        {
            if (isKinematic) return;
            if (useGravity) velocity += Physics.gravity * step;
            transform.position += velocity * step;
        }
    }

    public class PhysicMaterial : Object
    {
        public float staticFriction = 0.6f;
        public float dynamicFriction = 0.6f;
        public float bounciness;
    }

    public class Collider : Component
    {
        public bool isTrigger;
        public PhysicMaterial material = new PhysicMaterial();
    }

    public class SphereCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
    }

    public class WheelCollider : Collider
    {
        public float motorTorque;
        public float steerAngle;
    }

    public struct RaycastHit
    {
        public Vector3 point;
    }

    public struct ContactPoint
    {
        public Vector3 point;
        public Vector3 normal;
        public Collider otherCollider;

        public ContactPoint(Vector3 point, Vector3 normal, Collider otherCollider)
        {
            this.point = point;
            this.normal = normal;
            this.otherCollider = otherCollider;
        }
    }

    public class Collision : IEnumerable
    {
        public ContactPoint[] contacts;

        public Collision(params ContactPoint[] contacts) { this.contacts = contacts; }

        public IEnumerator GetEnumerator() { return contacts.GetEnumerator(); }
    }

    public static class LayerMask
    {
        // Unity's built-in layers; other names get the next user layer, as the layer settings would.
        static readonly List<string> layers = new List<string> { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI", null, null };

        public static int NameToLayer(string layerName)
        {
            // Unity returns -1 for a name that is not set in the layer settings and never adds
            // one.
            if (!layers.Contains(layerName)) layers.Add(layerName);
            return layers.IndexOf(layerName);
        }
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);

        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance, int layerMask)
        {
            RaycastHit hit;
            return Raycast(origin, direction, out hit, maxDistance, layerMask);
        }

        /// <summary>The nearest active sphere on the mask's layers; as in Unity, one the ray starts inside is missed.</summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = new RaycastHit();
            bool found = false;
            direction = direction.normalized;
            // Only sphere colliders can be hit here, while Unity's raycast tests colliders of
            // every shape.
            foreach (SphereCollider sphere in Object.FindObjectsOfType<SphereCollider>())
            {
                if ((layerMask & (1 << sphere.gameObject.layer)) == 0) continue;
                Vector3 scale = sphere.transform.lossyScale;
                float radius = sphere.radius * Math.Max(Math.Abs(scale.x), Math.Max(Math.Abs(scale.y), Math.Abs(scale.z)));
                Vector3 toCenter = sphere.transform.TransformPoint(sphere.center) - origin;
                float along = Vector3.Dot(toCenter, direction);
                float missSquared = Vector3.Dot(toCenter, toCenter) - along * along;
                if (missSquared > radius * radius) continue;
                float distance = along - (float)Math.Sqrt(radius * radius - missSquared);
                if (distance >= 0 && distance <= maxDistance)
                {
                    maxDistance = distance;
                    hitInfo.point = origin + direction * distance;
                    found = true;
                }
            }
            return found;
        }
    }
}
