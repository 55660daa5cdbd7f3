// Stand-in for Unity's Physics2D: trigger enter/stay/exit messages (no simulation).
using System.Collections.Generic;

namespace UnityEngine
{
    public class Physics2D
    {
        // Trigger pairs that overlapped at the last step, keyed by the two collider ids (lower first).
        private static readonly Dictionary<long, Collider2D[]> s_Contacts = new Dictionary<long, Collider2D[]>();

        // Once a frame (Engine.Step): pairs of live 2D colliders, at least one a trigger and at least one
        // with a Rigidbody2D, whose world bounds overlap in x and y get OnTriggerEnter2D on the first frame,
        // OnTriggerStay2D after, and OnTriggerExit2D when they part, are disabled or destroyed.
        internal static void StepTriggers()
        {
            List<Collider2D> live = Collider2D.GetLive();
            Dictionary<Collider2D, Rigidbody2D> bodies = new Dictionary<Collider2D, Rigidbody2D>();
            Dictionary<Collider2D, Bounds> bounds = new Dictionary<Collider2D, Bounds>();
            foreach (Collider2D c in live)
            {
                bodies[c] = c.attachedRigidbody;
                bounds[c] = c.bounds;
            }

            HashSet<long> touching = new HashSet<long>();
            List<Collider2D[]> entered = new List<Collider2D[]>();
            List<Collider2D[]> stayed = new List<Collider2D[]>();
            for (int i = 0; i < live.Count; i++)
            {
                for (int j = i + 1; j < live.Count; j++)
                {
                    Collider2D a = live[i], b = live[j];
                    if (!a.isTrigger && !b.isTrigger) continue;
                    Rigidbody2D ra = bodies[a], rb = bodies[b];
                    if (ra == null && rb == null) continue;
                    // Colliders of one body, or of one GameObject, never touch each other.
                    if (ra != null && ra == rb) continue;
                    if (a.gameObject == b.gameObject) continue;
                    if (!Overlap2D(bounds[a], bounds[b])) continue;

                    long key = Key(a, b);
                    Collider2D[] pair = a.GetInstanceID() < b.GetInstanceID() ? new Collider2D[] { a, b } : new Collider2D[] { b, a };
                    touching.Add(key);
                    if (s_Contacts.ContainsKey(key)) stayed.Add(pair);
                    else
                    {
                        s_Contacts[key] = pair;
                        entered.Add(pair);
                    }
                }
            }

            List<Collider2D[]> exited = new List<Collider2D[]>();
            foreach (KeyValuePair<long, Collider2D[]> contact in s_Contacts)
            {
                if (!touching.Contains(contact.Key)) exited.Add(contact.Value);
            }
            foreach (Collider2D[] pair in exited) s_Contacts.Remove(Key(pair[0], pair[1]));

            foreach (Collider2D[] pair in exited) Send(pair, "OnTriggerExit2D");
            foreach (Collider2D[] pair in entered) Send(pair, "OnTriggerEnter2D");
            foreach (Collider2D[] pair in stayed) Send(pair, "OnTriggerStay2D");
        }

        // For Engine.Reset.
        internal static void ResetAll()
        {
            s_Contacts.Clear();
        }

        private static bool Overlap2D(Bounds a, Bounds b)
        {
            return a.min.x <= b.max.x && a.max.x >= b.min.x && a.min.y <= b.max.y && a.max.y >= b.min.y;
        }

        private static long Key(Collider2D a, Collider2D b)
        {
            long lo = System.Math.Min(a.GetInstanceID(), b.GetInstanceID()), hi = System.Math.Max(a.GetInstanceID(), b.GetInstanceID());
            return (lo << 32) | hi;
        }

        // Each collider's GameObject hears about the other one (which may be gone by an exit);
        // destroyed or inactive objects hear nothing.
        private static void Send(Collider2D[] pair, string message)
        {
            Collider2D a = pair[0], b = pair[1];
            if (a != null && a.gameObject.activeInHierarchy) a.gameObject.SendMessage(message, b, SendMessageOptions.DontRequireReceiver);
            if (b != null && b.gameObject.activeInHierarchy) b.gameObject.SendMessage(message, a, SendMessageOptions.DontRequireReceiver);
        }
    }
}
