// Part of the stand-in for the Unity engine, which can't run here: plain rigid body physics for a
// sphere that moves among boxes, with Unity's collision and trigger messages and raycasts.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// This stub has only two modes, unlike Unity, which also has Acceleration and VelocityChange.
    /// </summary>
    public enum ForceMode
    {
        Force, Impulse
    }

    public class PhysicMaterial : Object
    {
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        public PhysicMaterial material;

        internal bool Takes { get { return enabled && gameObject.activeInHierarchy && !destroyed; } }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
    }

    public class Rigidbody : Component
    {
        [NonSerialized] internal Vector3 force;
        [NonSerialized] internal readonly HashSet<Collider> contacts = new HashSet<Collider>();
        [NonSerialized] internal readonly HashSet<Collider> triggers = new HashSet<Collider>();

        public float mass = 1;
        public float drag;
        public bool useGravity = true;
        public Vector3 velocity;

        /// <summary>
        /// A force is summed over the step; an impulse changes the velocity at once.
        /// </summary>
        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            if (mode == ForceMode.Impulse)
            {
                velocity += force / mass;
            }
            else
            {
                this.force += force;
            }
        }

        public void AddForce(float x, float y, float z, ForceMode mode = ForceMode.Force)
        {
            AddForce(new Vector3(x, y, z), mode);
        }
    }

    public struct RaycastHit
    {
        public float distance;
        public Vector3 point;
        public Collider collider;
    }

    public class Collision
    {
        public Collider collider { get; internal set; }
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);

        internal static void Reset()
        {
            gravity = new Vector3(0, -9.81f, 0);
        }

        /// <summary>
        /// One step, after the scripts' FixedUpdate: each active body takes its forces, gravity and
        /// drag and moves; its sphere is pushed out of the boxes it touches and slides along them.
        /// OnCollisionEnter goes out on the first step of a contact, OnTriggerEnter and
        /// OnTriggerExit when the sphere starts and stops overlapping a trigger.
        /// </summary>
        internal static void Simulate(float dt)
        {
            Collider[] colliders = Object.FindObjectsOfType<Collider>();
            foreach (Rigidbody body in Object.FindObjectsOfType<Rigidbody>())
            {
                body.velocity += (body.force / body.mass + (body.useGravity ? gravity : Vector3.zero)) * dt;
                body.velocity *= Mathf.Max(0, 1 - body.drag * dt);
                body.force = Vector3.zero;
                body.transform.position += body.velocity * dt;

                SphereCollider sphere = body.GetComponent<SphereCollider>();
                if (sphere == null || !sphere.Takes)
                {
                    continue;
                }
                HashSet<Collider> contacts = new HashSet<Collider>();
                HashSet<Collider> triggers = new HashSet<Collider>();
                // Only sphere-against-box overlaps are resolved in this stub, unlike Unity, which
                // also handles spheres meeting spheres and boxes meeting boxes.
                foreach (Collider other in colliders)
                {
                    BoxCollider box = other as BoxCollider;
                    Vector3 normal;
                    float depth;
                    if (box == null || !box.Takes || box.gameObject == body.gameObject || !Overlap(sphere, box, out normal, out depth))
                    {
                        continue;
                    }
                    if (box.isTrigger || sphere.isTrigger)
                    {
                        triggers.Add(box);
                        continue;
                    }
                    body.transform.position += normal * depth;
                    float into = Vector3.Dot(body.velocity, normal);
                    if (into < 0)
                    {
                        body.velocity -= normal * into;
                    }
                    contacts.Add(box);
                }

                // This stub sends only OnCollisionEnter, OnTriggerEnter and OnTriggerExit, unlike
                // Unity, which also sends OnCollisionStay, OnCollisionExit and OnTriggerStay.
                foreach (Collider box in contacts)
                {
                    if (!body.contacts.Contains(box))
                    {
                        Send(body.gameObject, "OnCollisionEnter", new Collision { collider = box });
                        Send(box.gameObject, "OnCollisionEnter", new Collision { collider = sphere });
                    }
                }
                foreach (Collider box in triggers)
                {
                    if (!body.triggers.Contains(box))
                    {
                        Send(box.gameObject, "OnTriggerEnter", sphere);
                        Send(body.gameObject, "OnTriggerEnter", box);
                    }
                }
                foreach (Collider box in body.triggers)
                {
                    if (!triggers.Contains(box) && box.Takes && sphere.Takes)
                    {
                        Send(box.gameObject, "OnTriggerExit", sphere);
                        Send(body.gameObject, "OnTriggerExit", box);
                    }
                }
                body.contacts.Clear();
                body.contacts.UnionWith(contacts);
                body.triggers.Clear();
                body.triggers.UnionWith(triggers);
            }
        }

        private static void Send(GameObject target, string message, object argument)
        {
            foreach (MonoBehaviour script in target.GetComponents<MonoBehaviour>())
            {
                PlayerLoop.Invoke(script, message, argument);
            }
        }

        /// <summary>
        /// Whether the sphere reaches into the box, with the way out (a unit vector) and how far.
        /// </summary>
        private static bool Overlap(SphereCollider sphere, BoxCollider box, out Vector3 normal, out float depth)
        {
            Transform t = box.transform;
            Vector3 center = sphere.transform.TransformPoint(sphere.center);
            float radius = sphere.radius * MaxAbs(sphere.transform.lossyScale);
            Vector3 local = t.InverseTransformPoint(center) - box.center;
            Vector3 half = box.size * 0.5f;
            Vector3 scale = t.lossyScale;
            Vector3 closest = new Vector3(Mathf.Clamp(local.x, -half.x, half.x), Mathf.Clamp(local.y, -half.y, half.y), Mathf.Clamp(local.z, -half.z, half.z));

            if (closest == local)
            {
                // The centre is inside: out through the nearest face.
                float[] l = { local.x, local.y, local.z };
                float[] h = { half.x, half.y, half.z };
                float[] s = { Math.Abs(scale.x), Math.Abs(scale.y), Math.Abs(scale.z) };
                int axis = 0;
                float nearest = float.MaxValue;
                float side = 1;
                for (int i = 0; i < 3; i++)
                {
                    float toFace = (h[i] - Math.Abs(l[i])) * s[i];
                    if (toFace < nearest)
                    {
                        nearest = toFace;
                        axis = i;
                        side = l[i] < 0 ? -1 : 1;
                    }
                }
                Vector3 direction = axis == 0 ? Vector3.right : axis == 1 ? Vector3.up : Vector3.forward;
                normal = (t.rotation * (direction * side)).normalized;
                depth = nearest + radius;
                return true;
            }

            Vector3 offset = center - t.TransformPoint(closest + box.center);
            float distance = offset.magnitude;
            normal = distance > 0 ? offset / distance : Vector3.up;
            depth = radius - distance;
            return distance < radius;
        }

        private static float MaxAbs(Vector3 v)
        {
            return Math.Max(Math.Abs(v.x), Math.Max(Math.Abs(v.y), Math.Abs(v.z)));
        }

        /// <summary>
        /// The nearest collider, not a trigger, along the ray, leaving out those that hold the
        /// origin.
        /// </summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo)
        {
            hitInfo = new RaycastHit();
            direction = direction.normalized;
            float best = float.MaxValue;
            foreach (Collider collider in Object.FindObjectsOfType<Collider>())
            {
                float distance;
                // Triggers are always skipped in this stub, unlike Unity, where a raycast hits
                // triggers by default because Physics.queriesHitTriggers starts out true.
                if (collider.Takes && !collider.isTrigger && Hit(collider, origin, direction, out distance) && distance < best)
                {
                    best = distance;
                    hitInfo.distance = distance;
                    hitInfo.point = origin + direction * distance;
                    hitInfo.collider = collider;
                }
            }
            return hitInfo.collider != null;
        }

        private static bool Hit(Collider collider, Vector3 origin, Vector3 direction, out float distance)
        {
            distance = 0;
            Transform t = collider.transform;
            SphereCollider sphere = collider as SphereCollider;
            BoxCollider box = collider as BoxCollider;
            if (sphere != null)
            {
                Vector3 toCenter = t.TransformPoint(sphere.center) - origin;
                float radius = sphere.radius * MaxAbs(t.lossyScale);
                float along = Vector3.Dot(toCenter, direction);
                float miss = toCenter.sqrMagnitude - along * along;
                if (toCenter.magnitude <= radius || along < 0 || miss > radius * radius)
                {
                    return false;
                }
                distance = along - Mathf.Sqrt(radius * radius - miss);
                return true;
            }
            if (box == null)
            {
                return false;
            }
            // In the box's own space the ray stays a ray with the same parameter.
            Vector3 o = t.InverseTransformPoint(origin) - box.center;
            Vector3 d = t.InverseTransformPoint(origin + direction) - box.center - o;
            Vector3 half = box.size * 0.5f;
            float[] os = { o.x, o.y, o.z };
            float[] ds = { d.x, d.y, d.z };
            float[] hs = { half.x, half.y, half.z };
            float near = float.MinValue;
            float far = float.MaxValue;
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(ds[i]) < 1e-9f)
                {
                    if (Math.Abs(os[i]) > hs[i])
                    {
                        return false;
                    }
                    continue;
                }
                float t1 = (-hs[i] - os[i]) / ds[i];
                float t2 = (hs[i] - os[i]) / ds[i];
                near = Math.Max(near, Math.Min(t1, t2));
                far = Math.Min(far, Math.Max(t1, t2));
            }
            distance = near;
            return near <= far && near > 0;
        }
    }
}
