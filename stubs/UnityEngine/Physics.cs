// Stand-in for the Unity engine: plain physics with only the members this project calls. Bodies
// move by their velocity, colliders are axis-aligned boxes, and contacts send OnCollisionEnter.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Imitates physics: each step moves every active rigidbody by its velocity and treats solid
    /// colliders as axis-aligned boxes swept over that move. A newly overlapping pair gets
    /// OnCollisionEnter once, and the pair is remembered until the boxes part.
    /// </summary>
    public class Rigidbody : Component
    {
        /// <summary>
        /// No gravity, mass or drag is applied in this stub, unlike Unity, where a rigidbody falls
        /// under gravity by default.
        /// </summary>
        [NonSerialized] public Vector3 velocity;
        [NonSerialized] internal Vector3 moved;

        public void Sleep()
        {
            velocity = Vector3.zero;
        }
    }

    public class ConstantForce : Component
    {
        public Vector3 relativeForce;
    }

    public class Collider : Component
    {
        public bool isTrigger;
        public Vector3 center;
        public Vector3 size = new Vector3(1f, 1f, 1f);

        internal Rigidbody body
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    Rigidbody rb = t.GetComponent<Rigidbody>();
                    if (rb)
                    {
                        return rb;
                    }
                }
                return null;
            }
        }

        /// <summary>The box swept over the body's last step, so a fast body does not pass through.</summary>
        internal Vector3 min
        {
            // The box ignores the transform's rotation and scale, unlike Unity, whose box
            // colliders turn and scale with their object.
            get { return Physics.Min(transform.position + center - size / 2f, transform.position + center - size / 2f - Moved); }
        }

        internal Vector3 max
        {
            get { return Physics.Max(transform.position + center + size / 2f, transform.position + center + size / 2f - Moved); }
        }

        Vector3 Moved
        {
            get { return body ? body.moved : Vector3.zero; }
        }
    }

    public class BoxCollider : Collider
    {
    }

    public struct ContactPoint
    {
        public Vector3 point;
    }

    public class Collision
    {
        public GameObject gameObject;
        public Collider collider;
        public ContactPoint[] contacts;
    }

    public struct RaycastHit
    {
        public Collider collider;
        public Transform transform;
        public Vector3 point;
        public float distance;
    }

    public static class Physics
    {
        internal static readonly HashSet<Tuple<Collider, Collider>> contacts = new HashSet<Tuple<Collider, Collider>>();

        static List<Collider> Colliders()
        {
            return Object.FindObjectsOfType<Collider>().ToList();
        }

        internal static void Step(float dt)
        {
            foreach (Rigidbody rb in Object.FindObjectsOfType<Rigidbody>())
            {
                ConstantForce force = rb.GetComponent<ConstantForce>();
                if (force)
                {
                    rb.velocity = rb.velocity + rb.transform.rotation * force.relativeForce * dt;
                }
                rb.moved = rb.velocity * dt;
                rb.transform.position = rb.transform.position + rb.moved;
            }
            List<Collider> solid = Colliders().Where(c => !c.isTrigger).ToList();
            Rigidbody[] bodies = solid.Select(c => c.body).ToArray();
            Vector3[] lo = solid.Select(c => c.min).ToArray(), hi = solid.Select(c => c.max).ToArray();
            contacts.RemoveWhere(p => !p.Item1 || !p.Item2 || !Overlap(p.Item1.min, p.Item1.max, p.Item2.min, p.Item2.max));
            for (int i = 0; i < solid.Count; i++)
            {
                for (int j = i + 1; j < solid.Count; j++)
                {
                    if ((bodies[i] || bodies[j]) && bodies[i] != bodies[j] && Overlap(lo[i], hi[i], lo[j], hi[j]) && contacts.Add(Tuple.Create(solid[i], solid[j])))
                    {
                        Vector3 point = (Max(lo[i], lo[j]) + Min(hi[i], hi[j])) / 2f;
                        // Contacts only send messages here: bodies are not pushed apart or slowed,
                        // unlike in Unity, where the solver keeps solid colliders from passing
                        // through each other.
                        Touch(solid[i], solid[j], point);
                        Touch(solid[j], solid[i], point);
                    }
                }
            }
        }

        static bool Overlap(Vector3 aMin, Vector3 aMax, Vector3 bMin, Vector3 bMax)
        {
            return aMin.x <= bMax.x && bMin.x <= aMax.x && aMin.y <= bMax.y && bMin.y <= aMax.y && aMin.z <= bMax.z && bMin.z <= aMax.z;
        }

        internal static Vector3 Max(Vector3 a, Vector3 b)
        {
            return new Vector3(Math.Max(a.x, b.x), Math.Max(a.y, b.y), Math.Max(a.z, b.z));
        }

        internal static Vector3 Min(Vector3 a, Vector3 b)
        {
            return new Vector3(Math.Min(a.x, b.x), Math.Min(a.y, b.y), Math.Min(a.z, b.z));
        }

        static void Touch(Collider self, Collider other, Vector3 point)
        {
            if (!self || !other)
            {
                return;
            }
            Collision col = new Collision
            {
                gameObject = other.body ? other.body.gameObject : other.gameObject,
                collider = other,
                contacts = new[] { new ContactPoint { point = point } }
            };
            List<GameObject> receivers = new List<GameObject> { self.gameObject };
            if (self.body && self.body.gameObject != self.gameObject)
            {
                receivers.Add(self.body.gameObject);
            }
            foreach (MonoBehaviour b in receivers.SelectMany(g => g.components).OfType<MonoBehaviour>().Where(b => b.on).ToList())
            {
                EngineHost.Send(b, "OnCollisionEnter", col);
            }
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance = float.PositiveInfinity)
        {
            hit = new RaycastHit { distance = maxDistance };
            Vector3 d = direction.normalized;
            float[] o = { origin.x, origin.y, origin.z }, v = { d.x, d.y, d.z };
            foreach (Collider c in Colliders())
            {
                Vector3 min = c.min, max = c.max;
                float[] lo = { min.x, min.y, min.z }, hi = { max.x, max.y, max.z };
                if (Enumerable.Range(0, 3).All(k => o[k] >= lo[k] && o[k] <= hi[k]))
                {
                    continue;
                }
                float near = 0f, far = float.PositiveInfinity;
                for (int k = 0; k < 3 && near <= far; k++)
                {
                    if (Math.Abs(v[k]) < 1e-6f)
                    {
                        far = o[k] < lo[k] || o[k] > hi[k] ? -1f : far;
                        continue;
                    }
                    float t1 = (lo[k] - o[k]) / v[k], t2 = (hi[k] - o[k]) / v[k];
                    near = Math.Max(near, Math.Min(t1, t2));
                    far = Math.Min(far, Math.Max(t1, t2));
                }
                if (near <= far && near < hit.distance)
                {
                    hit = new RaycastHit { collider = c, transform = c.body ? c.body.transform : c.transform, point = origin + d * near, distance = near };
                }
            }
            return hit.collider != null;
        }
    }
}
