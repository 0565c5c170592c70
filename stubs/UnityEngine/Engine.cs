// Stand-in for the game engine's player loop: scene loading, the life cycle of scripts,
// coroutines, Invoke and messages sent by name. A frame is 0.02 s.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal class Invocation
        {
            public MonoBehaviour owner;
            public string method;
            public double at;
            public float rate;
        }

        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<Coroutine> coroutines = new List<Coroutine>();
        internal static List<Invocation> invokes = new List<Invocation>();
        internal static bool loading = true;
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>Set by Application.Quit: the host ends its run.</summary>
        public static bool QuitRequested { get; internal set; }

        /// <summary>Unloads the scene (its objects are destroyed) and starts building a new one.</summary>
        public static void BeginScene()
        {
            foreach (GameObject go in objects.ToList()) DestroyTree(go);
            objects.Clear();
            coroutines.Clear();
            invokes.Clear();
            loading = true;
            QuitRequested = false;
            Time.Reset();
            Input.Reset();
        }

        /// <summary>The scene exists: every script of an active object awakes.</summary>
        public static void EndScene()
        {
            loading = false;
            foreach (GameObject go in objects.ToList())
                if (go.activeInHierarchy) foreach (Component c in go.components.ToList()) Awake(c);
        }

        /// <summary>Runs one frame; a touch given by the host is handled at the start of its updates.</summary>
        public static void Step(Action touch = null)
        {
            if (WWW.InFlight) System.Threading.Thread.Sleep(20);
            Time.Advance();
            foreach (MonoBehaviour mb in Running(false))
                if (!mb.started) { mb.started = true; Call(mb, "Start"); }
            // Exactly one FixedUpdate and one physics step run per frame while timeScale is above
            // zero; Unity runs as many as the elapsed time calls for, possibly none.
            if (Time.timeScale > 0)
            {
                foreach (MonoBehaviour mb in Running(true)) Call(mb, "FixedUpdate");
                Physics2D.Step();
            }
            touch?.Invoke();
            // No LateUpdate follows Update here, unlike Unity.
            foreach (MonoBehaviour mb in Running(true)) Call(mb, "Update");
            foreach (Coroutine c in coroutines.ToList())
                if (!c.done && coroutines.Contains(c) && c.Ready()) c.Advance();
            coroutines.RemoveAll(c => c.done);
            foreach (Invocation inv in invokes.ToList())
            {
                if (!invokes.Contains(inv) || Time.now < inv.at - 1e-6) continue;
                if (inv.owner == null || inv.rate < 0) invokes.Remove(inv);
                else inv.at = Time.now + inv.rate;
                if (inv.owner != null) Call(inv.owner, inv.method);
            }
            Input.EndFrame();
        }

        static IEnumerable<MonoBehaviour> Running(bool startedOnly)
        {
            foreach (GameObject go in objects.ToList())
                if (go.activeInHierarchy)
                    foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToList())
                        if (mb.enabled && !mb.destroyed && go.activeInHierarchy && (mb.started || !startedOnly)) yield return mb;
        }

        /// <summary>The scene's root objects, for the host to look through.</summary>
        public static IEnumerable<GameObject> Roots() => objects.Where(go => go.transform.parent == null).ToList();

        internal static IEnumerable<GameObject> Active() => objects.Where(go => go.activeInHierarchy);

        internal static void Awake(Component c)
        {
            if (c is MonoBehaviour mb && !mb.awoken)
            {
                mb.awoken = true;
                // Only Awake is sent here; Unity follows it with OnEnable for an enabled script,
                // which this method does not send.
                Call(mb, "Awake");
            }
        }

        internal static void AwakeTree(GameObject go)
        {
            if (!go.activeInHierarchy) return;
            foreach (Component c in go.components.ToList()) Awake(c);
            foreach (Transform child in go.transform.children.ToList()) AwakeTree(child.gameObject);
        }

        internal static void StopTree(GameObject go) =>
            coroutines.RemoveAll(c => c.owner.destroyed || !c.owner.gameObject.activeInHierarchy);

        internal static void DestroyTree(GameObject go)
        {
            if (go.destroyed) return;
            foreach (Transform child in go.transform.children.ToList()) DestroyTree(child.gameObject);
            go.transform.parent?.children.Remove(go.transform);
            go.destroyed = true;
            foreach (Component c in go.components) c.destroyed = true;
            objects.Remove(go);
            StopTree(go);
            invokes.RemoveAll(i => i.owner.destroyed);
        }

        internal static MethodInfo Find(Type type, string name)
        {
            if (!methods.TryGetValue((type, name), out MethodInfo m))
            {
                for (Type t = type; m == null && t != null; t = t.BaseType)
                    m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(x => x.Name == name);
                methods[(type, name)] = m;
            }
            return m;
        }

        /// <summary>Sends a message by name, private methods included; an exception is logged, as the engine does.</summary>
        internal static void Call(MonoBehaviour mb, string name, object argument = null)
        {
            MethodInfo m = Find(mb.GetType(), name);
            if (m == null) return;
            try { m.Invoke(mb, m.GetParameters().Length == 0 ? null : new[] { argument }); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, System.Collections.IEnumerator routine, string name = null)
        {
            var c = new Coroutine { owner = owner, name = name };
            c.stack.Push(routine);
            coroutines.Add(c);
            c.Advance();
            return c;
        }
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal string name;
        internal Stack<System.Collections.IEnumerator> stack = new Stack<System.Collections.IEnumerator>();
        internal bool done;
        object waitFor;
        double resumeAt;
        int resumeFrame;

        internal bool Ready()
        {
            switch (waitFor)
            {
                case Coroutine c: return c.done || !Engine.coroutines.Contains(c);
                case WWW w: return w.isDone;
                case WaitForSeconds _: return Time.now >= resumeAt - 1e-6;
                default: return Time.frameCount >= resumeFrame;
            }
        }

        internal void Advance()
        {
            try
            {
                while (stack.Count > 0)
                {
                    System.Collections.IEnumerator top = stack.Peek();
                    if (!top.MoveNext()) { stack.Pop(); continue; }
                    object y = top.Current;
                    if (y is System.Collections.IEnumerator nested) { stack.Push(nested); continue; }
                    if (y is Coroutine c && c.done) continue;
                    waitFor = y;
                    if (y is WaitForSeconds w) resumeAt = Time.now + w.seconds;
                    resumeFrame = Time.frameCount + 1;
                    return;
                }
            }
            catch (Exception e) { Debug.LogException(e); }
            done = true;
        }
    }
}
