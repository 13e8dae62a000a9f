// Stand-in for Unity's player loop: Start, FixedUpdate with triggers, Update, coroutines, tweens and end-of-frame destruction.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class PlayerLoop
    {
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<GameObject> destroying = new List<GameObject>();
        internal static readonly List<Func<bool>> tweens = new List<Func<bool>>();
        static readonly List<Routine> routines = new List<Routine>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static HashSet<(BoxCollider, BoxCollider)> touching = new HashSet<(BoxCollider, BoxCollider)>();
        static double fixedTime;

        class Routine { public MonoBehaviour owner; public IEnumerator body; public Func<bool> ready; }

        // One frame of dt seconds of real time.
        public static void Frame(float dt)
        {
            Time.frameCount++;
            Time.unscaledTime += dt;
            Time.deltaTime = dt * Time.timeScale;
            Time.time += Time.deltaTime;
            foreach (var b in behaviours.ToArray())
                if (!b.started && b.isActiveAndEnabled) { b.started = true; Send(b, "Start"); }
            // Unlike Unity, which caps each frame's time with Time.maximumDeltaTime, this loop
            // runs as many fixed steps as the elapsed time needs.
            while (fixedTime + Time.fixedDeltaTime <= Time.time + 1e-6)
            {
                fixedTime += Time.fixedDeltaTime;
                Each("FixedUpdate");
                Triggers();
            }
            Each("Update");
            foreach (var r in routines.ToArray())
            {
                if (r.owner.destroyed || !r.owner.gameObject.activeInHierarchy) routines.Remove(r);
                else if (r.ready() && !Step(r)) routines.Remove(r);
            }
            foreach (var t in tweens.ToArray())
                if (t()) tweens.Remove(t);
            foreach (var g in destroying.ToArray())
            {
                if (g.destroyed) continue;
                foreach (var o in g.Tree().ToArray()) { o.destroyed = true; o.components.ForEach(c => c.destroyed = true); }
                if (g.transform.parent is null) Object.roots.Remove(g); else g.transform.parent.children.Remove(g.transform);
            }
            destroying.Clear();
            behaviours.RemoveAll(b => b.destroyed);
            Input.Fire1Down = false;
        }

        static void Each(string message)
        {
            foreach (var b in behaviours.ToArray())
                if (b.started && b.isActiveAndEnabled) Send(b, message);
        }

        // Calls a script's message by name; an exception is printed and the loop goes on.
        internal static void Send(Component target, string message, params object[] args)
        {
            var key = (target.GetType(), message);
            if (!methods.TryGetValue(key, out var method))
                methods[key] = method = key.Item1.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            try { method?.Invoke(target, args); }
            catch (TargetInvocationException e) { Debug.LogError(e.InnerException); }
        }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator body)
        {
            var r = new Routine { owner = owner, body = body };
            if (Step(r)) routines.Add(r);
        }

        static bool Step(Routine r)
        {
            try { if (!r.body.MoveNext()) return false; }
            catch (Exception e) { Debug.LogError(e); return false; }
            int frame = Time.frameCount;
            double scaled = Time.time, unscaled = Time.unscaledTime;
            Func<bool> after = r.body.Current switch
            {
                WaitForSeconds w => () => Time.time >= scaled + w.seconds - 1e-6,
                WaitForSecondsRealtime w => () => Time.unscaledTime >= unscaled + w.seconds - 1e-6,
                WWW w => () => w.isDone,
                _ => () => true,
            };
            r.ready = () => Time.frameCount > frame && after();
            return true;
        }

        // Pairs of enabled box colliders on active objects, one of them with a Rigidbody, that start to overlap.
        static void Triggers()
        {
            // In this stub neither collider needs isTrigger set, and only OnTriggerEnter is sent.
            // Unity requires one of the two colliders to be a trigger and also sends OnTriggerStay
            // and OnTriggerExit.
            var boxes = Object.FindObjectsOfType<BoxCollider>().Where(c => c.enabled).ToArray();
            var now = new HashSet<(BoxCollider, BoxCollider)>();
            for (int i = 0; i < boxes.Length; i++)
                for (int j = i + 1; j < boxes.Length; j++)
                {
                    var (a, b) = (boxes[i], boxes[j]);
                    if (a.GetComponent<Rigidbody>() is null && b.GetComponent<Rigidbody>() is null || !Overlap(a, b)) continue;
                    now.Add((a, b));
                    if (touching.Contains((a, b)) || touching.Contains((b, a))) continue;
                    foreach (var m in a.gameObject.components.OfType<MonoBehaviour>().ToArray()) Send(m, "OnTriggerEnter", b);
                    foreach (var m in b.gameObject.components.OfType<MonoBehaviour>().ToArray()) Send(m, "OnTriggerEnter", a);
                }
            touching = now;
        }

        // Separating axis test of two oriented boxes in world space.
        static bool Overlap(BoxCollider a, BoxCollider b)
        {
            var (ca, ua, ea) = Box(a);
            var (cb, ub, eb) = Box(b);
            var axes = ua.Concat(ub).Concat(ua.SelectMany(u => ub.Select(v => Vector3.Cross(u, v))));
            var d = cb - ca;
            foreach (var axis in axes)
            {
                if (Vector3.Dot(axis, axis) < 1e-8f) continue;
                float ra = 0, rb = 0;
                for (int i = 0; i < 3; i++)
                {
                    ra += ea[i] * Math.Abs(Vector3.Dot(ua[i], axis));
                    rb += eb[i] * Math.Abs(Vector3.Dot(ub[i], axis));
                }
                if (Math.Abs(Vector3.Dot(d, axis)) > ra + rb) return false;
            }
            return true;
        }

        static (Vector3, Vector3[], float[]) Box(BoxCollider c)
        {
            var t = c.transform;
            var q = t.rotation;
            // The box here is scaled only by the object's own localScale, while Unity sizes a
            // collider by its world scale, including parent scales.
            var s = c.size.Scale(t.localScale);
            return (t.position + q * c.center.Scale(t.localScale),
                new[] { q * new Vector3(1, 0, 0), q * new Vector3(0, 1, 0), q * new Vector3(0, 0, 1) },
                new[] { Math.Abs(s.x) / 2, Math.Abs(s.y) / 2, Math.Abs(s.z) / 2 });
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public class WaitForSecondsRealtime
    {
        internal readonly float seconds;
        public WaitForSecondsRealtime(float seconds) => this.seconds = seconds;
    }
}
