/*
 * Stand-in for the Unity engine: the player loop. Engine.Frame(seconds) runs one frame the way
 * the engine does: Start for new behaviours, FixedUpdate and the 2D physics step at fixed 0.02 s
 * steps of scaled time, Update, coroutines, LateUpdate, then the destroys and the scene load asked
 * for during the frame. Awake and OnEnable run when an object first becomes active in a scene.
 * Exceptions thrown by scripts are printed and kept, and the frame goes on, as in the engine.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<Object> toDestroy = new List<Object>();
        static readonly Queue<Action> posted = new Queue<Action>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static int created;

        /// <summary>True while a scene builder runs: objects wake only once the scene is complete.</summary>
        internal static bool building;
        internal static int frame;
        internal static bool inFixedStep;

        /// <summary>Exceptions that scripts threw, oldest first.</summary>
        public static readonly List<Exception> exceptions = new List<Exception>();

        /// <summary>Runs one frame of realDelta seconds of real time.</summary>
        public static void Frame(float realDelta)
        {
            frame++;
            Time.Advance(realDelta);
            Input.BeginFrame();
            lock (posted) for (int n = posted.Count; n > 0; n--) Guard(posted.Dequeue());
            RunStarts();
            while (Time.fixedTime + Time.fixedDeltaTime <= Time.time + 1e-6f)
            {
                Time.fixedTime += Time.fixedDeltaTime;
                inFixedStep = true;
                Each("FixedUpdate");
                Physics2D.Step(Time.fixedDeltaTime);
                inFixedStep = false;
            }
            Each("Update");
            StepCoroutines();
            Each("LateUpdate");
            DestroyPending();
            SceneManagement.SceneManager.LoadPending();
        }

        /// <summary>Runs frames of step seconds until seconds have passed (a simulated clock).</summary>
        public static void Run(float seconds, float step = 1f / 60f)
        {
            for (float t = 0; t < seconds - 1e-4f; t += step) Frame(step);
        }

        /// <summary>Has action run on the main thread at the start of the next frame.</summary>
        public static void Post(Action action) { lock (posted) posted.Enqueue(action); }

        /// <summary>Destroys every object, persistent ones and prefabs too, and starts time again.</summary>
        public static void Reset()
        {
            foreach (GameObject g in objects) { g.destroyed = true; g.components.ForEach(c => c.destroyed = true); }
            objects.Clear(); behaviours.Clear(); coroutines.Clear(); toDestroy.Clear(); exceptions.Clear();
            lock (posted) posted.Clear();
            Physics2D.Reset();
            Time.Reset();
            Input.Reset();
            SceneManagement.SceneManager.Reset();
        }

        internal static int NextOrder => created;

        /// <summary>Makes root a prefab: an object outside the scene, never found or updated, only copied.</summary>
        public static GameObject Prefab(GameObject root)
        {
            root.asset = true;
            return root;
        }

        internal static int Register(GameObject go) { objects.Add(go); return created++; }

        internal static void Added(Component c)
        {
            if (c is Collider2D col) Physics2D.colliders.Add(col);
            if (c is Rigidbody2D rb) Physics2D.bodies.Add(rb);
            if (!(c is MonoBehaviour m)) return;
            behaviours.Add(m);
            if (!building && c.gameObject.Live) Wake(m);
        }

        static void Wake(MonoBehaviour m)
        {
            if (!m.awoken) { m.awoken = true; Call(m, "Awake", null); }
            if (m.enabled && !m.onEnabled && m.gameObject.Live && !m.destroyed) { m.onEnabled = true; Call(m, "OnEnable", null); }
        }

        static void Sleep(MonoBehaviour m)
        {
            if (!m.onEnabled) return;
            m.onEnabled = false;
            Call(m, "OnDisable", null);
        }

        internal static void EnableChanged(MonoBehaviour m) { if (m.enabled) Wake(m); else Sleep(m); }

        /// <summary>Wakes or puts to sleep the behaviours of go's subtree after its active state changed.</summary>
        internal static void ActiveChanged(GameObject go, bool nowActive)
        {
            if (building || !go.InScene) return;
            List<GameObject> tree = new List<GameObject>();
            Collect(go.transform, tree);
            foreach (GameObject g in tree)
            {
                foreach (Component c in g.components.ToArray())
                {
                    if (!(c is MonoBehaviour m) || m.destroyed) continue;
                    if (nowActive) { if (g.activeInHierarchy) Wake(m); }
                    else { Sleep(m); StopCoroutines(co => co.owner == m); }
                }
            }
        }

        static void Collect(Transform t, List<GameObject> into)
        {
            into.Add(t.gameObject);
            foreach (Transform c in t.children.ToArray()) Collect(c, into);
        }

        /// <summary>Wakes every active object of a scene that has just been built.</summary>
        internal static void WakeScene(int firstObject)
        {
            foreach (GameObject g in objects.ToArray())
                if (g.order >= firstObject && g.transform.parentTransform == null && g.Live) ActiveChanged(g, true);
        }

        internal static void DestroyScene()
        {
            DestroyNow(objects.FindAll(g => g.transform.parentTransform == null && g.InScene && !g.persistent).ToArray());
        }

        static void RunStarts()
        {
            for (int pass = 0; pass < 10; pass++)
            {
                bool any = false;
                foreach (MonoBehaviour m in behaviours.ToArray())
                {
                    if (m.started || !m.awoken || !m.enabled || m.destroyed || !m.gameObject.Live) continue;
                    m.started = true;
                    any = true;
                    // The value Start returns is dropped, so an IEnumerator Start never runs its
                    // body in this stub, whereas Unity runs such a Start as a coroutine.
                    Call(m, "Start", null);
                }
                if (!any) return;
            }
        }

        static void Each(string message)
        {
            foreach (MonoBehaviour m in behaviours.ToArray())
                if (m.started && m.enabled && !m.destroyed && m.gameObject.Live) Call(m, message, null);
        }

        internal static void Destroy(Object obj)
        {
            if (!ReferenceEquals(obj, null) && !toDestroy.Contains(obj)) toDestroy.Add(obj);
        }

        internal static void DestroyPending()
        {
            Object[] list = toDestroy.ToArray();
            toDestroy.Clear();
            DestroyNow(list);
        }

        /// <summary>As the engine does: OnDisable for every behaviour that goes, then OnDestroy and removal.</summary>
        static void DestroyNow(Object[] list)
        {
            List<Component> going = new List<Component>();
            List<GameObject> trees = new List<GameObject>();
            foreach (Object obj in list)
            {
                if (obj.destroyed) continue;
                if (obj is GameObject go)
                {
                    List<GameObject> tree = new List<GameObject>();
                    Collect(go.transform, tree);
                    foreach (GameObject g in tree) going.AddRange(g.components);
                    trees.AddRange(tree);
                }
                else if (obj is Component c && !(c is Transform)) going.Add(c);
            }
            foreach (Component c in going) if (c is MonoBehaviour m && !m.destroyed) Sleep(m);
            foreach (Component c in going)
            {
                if (c.destroyed) continue;
                DestroyComponent(c);
                if (!(c is Transform)) c.gameObject.components.Remove(c);
            }
            foreach (GameObject g in trees)
            {
                if (g.transform.parentTransform != null) g.transform.parentTransform.children.Remove(g.transform);
                g.destroyed = true;
                objects.Remove(g);
            }
        }

        static void DestroyComponent(Component c)
        {
            if (c is MonoBehaviour m)
            {
                if (m.awoken) Call(m, "OnDestroy", null);
                StopCoroutines(co => co.owner == m);
                behaviours.Remove(m);
            }
            c.destroyed = true;
            if (c is Collider2D col) Physics2D.colliders.Remove(col);
            if (c is Rigidbody2D rb) Physics2D.bodies.Remove(rb);
        }

        internal static GameObject FindFirst(Predicate<GameObject> match)
        {
            foreach (GameObject g in objects) if (g.Live && match(g)) return g;
            return null;
        }

        internal static List<GameObject> FindAll(Predicate<GameObject> match)
        {
            List<GameObject> found = new List<GameObject>();
            foreach (GameObject g in objects) if (g.Live && match(g)) found.Add(g);
            return found;
        }

        /// <summary>Every object in the loaded scenes, active or not, in creation order.</summary>
        public static List<GameObject> SceneObjects() => objects.FindAll(g => g.InScene);

        /// <summary>Calls the method of that name on each script of go that has one (SendMessage).</summary>
        internal static void Send(GameObject go, string method, object argument)
        {
            foreach (Component c in go.components.ToArray())
                if (c is MonoBehaviour m && !m.destroyed) Call(m, method, argument);
        }

        internal static object Call(object target, string method, object argument)
        {
            MethodInfo mi = Find(target.GetType(), method, argument != null);
            if (mi == null) return null;
            try { return mi.Invoke(target, argument != null ? new[] { argument } : null); }
            catch (TargetInvocationException e) { Report(e.InnerException); return null; }
        }

        static MethodInfo Find(Type type, string method, bool withArgument)
        {
            if (methods.TryGetValue((type, method), out MethodInfo found)) return found;
            for (Type t = type; t != null && found == null; t = t.BaseType)
                foreach (MethodInfo mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (mi.Name == method && mi.GetParameters().Length == (withArgument ? 1 : 0)) { found = mi; break; }
            methods[(type, method)] = found;
            return found;
        }

        internal static void Guard(Action action)
        {
            try { action(); } catch (Exception e) { Report(e); }
        }

        static void Report(Exception e)
        {
            exceptions.Add(e);
            Console.Error.WriteLine(e);
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine co = new Coroutine { owner = owner, routine = routine };
            coroutines.Add(co);
            Advance(co);
            return co;
        }

        internal static void StopCoroutines(Predicate<Coroutine> match)
        {
            foreach (Coroutine co in coroutines.ToArray()) if (match(co)) { co.done = true; coroutines.Remove(co); }
        }

        static void Advance(Coroutine co)
        {
            co.lastFrame = frame;
            bool more = false;
            try { more = co.routine.MoveNext(); } catch (Exception e) { Report(e); }
            if (!more) { co.done = true; coroutines.Remove(co); return; }
            object wait = co.routine.Current;
            if (wait is IEnumerator nested) wait = StartCoroutine(co.owner, nested);
            if (wait is WaitForSeconds w) co.until = Time.time + w.seconds;
            if (wait is WaitForSecondsRealtime r) co.untilReal = Time.realtimeSinceStartup + r.seconds;
            co.wait = wait;
        }

        static void StepCoroutines()
        {
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (co.done || co.lastFrame == frame) continue;
                object w = co.wait;
                // A yield value of any type not listed here resumes at the next frame's coroutine
                // step. In Unity, WaitForEndOfFrame and WaitForFixedUpdate resume at their own
                // points of the frame instead.
                bool ready = w is WaitForSeconds ? Time.time >= co.until - 1e-5f
                    : w is WaitForSecondsRealtime ? Time.realtimeSinceStartup >= co.untilReal - 1e-5f
                    : w is Coroutine c ? c.done
                    : w is CustomYieldInstruction y ? !y.keepWaiting
                    : w is AsyncOperation op ? op.isDone
                    : true;
                if (ready) Advance(co);
            }
        }
    }

    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal object wait;
        internal float until, untilReal;
        internal int lastFrame;
        internal bool done;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForSecondsRealtime : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSecondsRealtime(float seconds) { this.seconds = seconds; }
    }

    public abstract class CustomYieldInstruction
    {
        public abstract bool keepWaiting { get; }
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
    }

    public static class Time
    {
        static float scaledTime, frameDelta, levelStart, realTime, fixedStepTime;
        public static float timeScale = 1;
        public static float fixedDeltaTime = 0.02f;
        internal static float fixedTime { get { return fixedStepTime; } set { fixedStepTime = value; } }

        public static float time => Engine.inFixedStep ? fixedStepTime : scaledTime;
        public static float deltaTime => Engine.inFixedStep ? fixedDeltaTime : frameDelta;
        public static float timeSinceLevelLoad => scaledTime - levelStart;
        /// <summary>
        /// This counts only the seconds handed to Engine.Frame, not the wall clock, unlike Unity,
        /// where it reads the real time since startup.
        /// </summary>
        public static float realtimeSinceStartup => realTime;

        internal static void Advance(float realDelta)
        {
            realTime += realDelta;
            // The cap on a frame's delta is fixed at 1/3 s here, whereas Unity takes it from
            // Time.maximumDeltaTime, which has that default but can be changed.
            frameDelta = Math.Min(realDelta, 1f / 3f) * timeScale;
            scaledTime += frameDelta;
        }

        internal static void LevelLoaded() { levelStart = scaledTime; }
        internal static void Reset() { scaledTime = frameDelta = levelStart = realTime = fixedStepTime = 0; timeScale = 1; }
    }
}
