// Stand-in for the Unity engine (not Unity itself): the player loop as Unity runs it, at a fixed 50 frames a
// second with one physics step a frame, plus the plain physics step (no engine rebuilt: bodies move by their
// velocity, boxes overlap as axis-aligned boxes and nothing bounces). The host program calls Run or Frame.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineHost
    {
        internal static List<Transform> roots = new List<Transform>();
        internal static List<Object> destroyQueue = new List<Object>();
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        static readonly HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        /// <summary>The active objects of the scene, parents before children.</summary>
        public static IEnumerable<GameObject> ActiveObjects() => roots.ToList().SelectMany(r => ActiveTree(r.gameObject));

        internal static IEnumerable<GameObject> ActiveTree(GameObject g)
        {
            if (!g.activeInHierarchy) yield break;
            yield return g;
            foreach (var child in g.transform.children.ToList())
                foreach (var o in ActiveTree(child.gameObject)) yield return o;
        }

        static IEnumerable<MonoBehaviour> Live() =>
            ActiveObjects().SelectMany(g => g.components.OfType<MonoBehaviour>()).Where(m => m.enabled).ToList();

        internal static void Activate(GameObject g)
        {
            foreach (var m in ActiveTree(g).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList()) Wake(m);
        }

        internal static void Wake(MonoBehaviour m)
        {
            if (!m.awoken)
            {
                m.awoken = true;
                Send(m, "Awake");
            }
            if (m.enabled) Send(m, "OnEnable");
        }

        /// <summary>Calls the named method, private or public, the most derived first; errors are logged.</summary>
        internal static void Send(MonoBehaviour m, string name, object value = null)
        {
            var type = m.GetType();
            if (!messages.TryGetValue((type, name), out var method))
            {
                for (var t = type; method == null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(x => x.Name == name);
                }
                messages[(type, name)] = method;
            }
            if (method == null) return;
            var parameters = method.GetParameters();
            try
            {
                method.Invoke(m, parameters.Length == 0 ? null
                    : new[] { value == null || parameters[0].ParameterType.IsInstanceOfType(value) ? value : Convert.ChangeType(value, parameters[0].ParameterType) });
            }
            catch (TargetInvocationException e)
            {
                Console.Error.WriteLine($"Exception in {m.GetType().Name}.{name}: {e.InnerException}");
            }
        }

        /// <summary>Runs frames for the given seconds.</summary>
        public static void Run(float seconds)
        {
            for (float t = 0; t < seconds - 0.001f; t += Time.deltaTime) Frame();
        }

        /// <summary>One frame: Start, FixedUpdate and physics, Update, LateUpdate, coroutines, destroys.</summary>
        public static void Frame()
        {
            Time.time += Time.deltaTime;
            foreach (var m in Live().Where(x => !x.started))
            {
                m.started = true;
                Send(m, "Start");
            }
            SendToLive("FixedUpdate");
            PhysicsStep();
            SendToLive("Update");
            SendToLive("LateUpdate");
            foreach (var m in Live().Where(x => x.started))
                foreach (var r in m.routines.ToList())
                    if (m.enabled && m.gameObject.activeInHierarchy) r.Step(m);
            foreach (var o in destroyQueue.ToList()) DestroyNow(o);
            destroyQueue.Clear();
        }

        // Each script is checked again before its call, since an earlier call may have turned it off.
        static void SendToLive(string message)
        {
            foreach (var m in Live().Where(x => x.started && x.enabled && x.gameObject.activeInHierarchy)) Send(m, message);
        }

        /// <summary>Destroys every object of the scene now (a new scene starts empty).</summary>
        public static void Clear()
        {
            foreach (var r in roots.ToList()) DestroyNow(r.gameObject);
            destroyQueue.Clear();
            touching.Clear();
        }

        static void DestroyNow(Object o)
        {
            if (o.destroyed) return;
            var g = o as GameObject;
            var all = g != null ? Tree(g).ToList() : new List<GameObject>();
            foreach (var m in all.Where(x => x.activeInHierarchy).SelectMany(x => x.components.OfType<MonoBehaviour>()).Where(x => x.enabled))
                Send(m, "OnDisable");
            foreach (var m in all.SelectMany(x => x.components.OfType<MonoBehaviour>()).Where(x => x.awoken))
                Send(m, "OnDestroy");
            if (g == null)
            {
                o.destroyed = true;
                ((Component)o).gameObject.components.Remove((Component)o);
                return;
            }
            foreach (var x in all)
            {
                x.destroyed = true;
                x.components.ForEach(c => c.destroyed = true);
            }
            if (g.transform.parent == null) roots.Remove(g.transform);
            else g.transform.parent.children.Remove(g.transform);
        }

        static IEnumerable<GameObject> Tree(GameObject g) => new[] { g }.Concat(g.transform.children.SelectMany(c => Tree(c.gameObject)));

        static void PhysicsStep()
        {
            float dt = Time.fixedDeltaTime;
            foreach (var body in ActiveObjects().SelectMany(g => g.components.OfType<Rigidbody>()).ToList())
            {
                body.velocity = body.velocity * Math.Max(0, 1 - body.drag * dt);
                body.angularVelocity = body.angularVelocity * Math.Max(0, 1 - body.angularDrag * dt);
                body.transform.position += body.velocity * dt;
                var turn = body.angularVelocity * dt;
                if (turn.sqrMagnitude > 0)
                {
                    var q = System.Numerics.Quaternion.CreateFromAxisAngle(turn.normalized.N, turn.magnitude);
                    body.transform.rotation = new Quaternion(q.X, q.Y, q.Z, q.W) * body.transform.rotation;
                }
            }
            var colliders = ActiveObjects().SelectMany(g => g.components.OfType<BoxCollider>()).ToList();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    var a = colliders[i];
                    var b = colliders[j];
                    if (a.Body() == null && b.Body() == null) continue;
                    if (!Overlap(a, b))
                    {
                        // When the boxes part, the pair is only forgotten: no OnTriggerExit or
                        // OnCollisionExit is sent, unlike Unity. OnCollisionStay is never sent
                        // either.
                        touching.Remove((a, b));
                        continue;
                    }
                    bool entered = touching.Add((a, b));
                    if (a.isTrigger || b.isTrigger)
                    {
                        Notify(a, entered ? "OnTriggerEnter" : "OnTriggerStay", b);
                        Notify(b, entered ? "OnTriggerEnter" : "OnTriggerStay", a);
                    }
                    else if (entered)
                    {
                        // The contact point is the midpoint of the two centres, whereas Unity
                        // reports points on the touching surfaces.
                        var point = (a.transform.position + b.transform.position) * 0.5f;
                        Notify(a, "OnCollisionEnter", new Collision { gameObject = b.gameObject, contacts = new[] { new ContactPoint { point = point } } });
                        Notify(b, "OnCollisionEnter", new Collision { gameObject = a.gameObject, contacts = new[] { new ContactPoint { point = point } } });
                    }
                }
            }
        }

        static bool Overlap(BoxCollider a, BoxCollider b)
        {
            var d = a.transform.position - b.transform.position;
            var s = (a.size + b.size) * 0.5f;
            return Math.Abs(d.x) < s.x && Math.Abs(d.y) < s.y && Math.Abs(d.z) < s.z;
        }

        // The message goes to the collider's object and, when the body sits on a parent, to the body's object too.
        static void Notify(Collider c, string message, object other)
        {
            c.gameObject.SendMessage(message, other);
            var body = c.Body();
            if (body != null && body.gameObject != c.gameObject) body.gameObject.SendMessage(message, other);
        }
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime => 0.02f;
        public static float fixedDeltaTime => 0.02f;
    }

    public struct Touch
    {
        public Vector2 position;
    }

    public static class Input
    {
        /// <summary>Set by the host program: the fingers on the screen.</summary>
        public static Touch[] touches { get; set; } = new Touch[0];
        public static int touchCount => touches.Length;
        // No keyboard on the phone: every button reads as released.
        public static bool GetButton(string buttonName) => false;
    }

    public static class Screen
    {
        /// <summary>
        /// The stub always reports 1080, whereas Unity gives the real screen width in pixels.
        /// </summary>
        public static int width => 1080;
    }

    public static class Application
    {
        /// <summary>
        /// The stub uses a PersistentData folder under the current directory and creates it on each
        /// read. Unity uses a platform-specific application data folder.
        /// </summary>
        public static string persistentDataPath =>
            System.IO.Directory.CreateDirectory(System.IO.Path.Combine(Environment.CurrentDirectory, "PersistentData")).FullName;
        public static string streamingAssetsPath => System.IO.Path.Combine(AppContext.BaseDirectory, "StreamingAssets");
    }

    /// <summary>Kept in a JSON file in persistentDataPath, so they last across runs as in Unity.</summary>
    public static class PlayerPrefs
    {
        static string FilePath => System.IO.Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");

        static Dictionary<string, string> Load() => System.IO.File.Exists(FilePath)
            ? System.Text.Json.JsonSerializer.Deserialize<Dictionary<string, string>>(System.IO.File.ReadAllText(FilePath))
            : new Dictionary<string, string>();

        public static bool HasKey(string key) => Load().ContainsKey(key);
        public static string GetString(string key, string defaultValue = "") => Load().TryGetValue(key, out var v) ? v : defaultValue;

        public static void SetString(string key, string value)
        {
            var prefs = Load();
            prefs[key] = value;
            System.IO.File.WriteAllText(FilePath, System.Text.Json.JsonSerializer.Serialize(prefs));
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        /// <summary>
        /// The stub writes warnings to standard output like plain logs, with no warning level,
        /// unlike Unity.
        /// </summary>
        public static void LogWarning(object message) => Console.WriteLine(message);
        // Nothing is drawn: there is no renderer.
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
    }

    public static class JsonUtility
    {
        static readonly System.Text.Json.JsonSerializerOptions options = new System.Text.Json.JsonSerializerOptions { IncludeFields = true };
        /// <summary>
        /// System.Text.Json with IncludeFields also writes and reads public properties, which
        /// Unity's JsonUtility skips, since it handles only serializable fields.
        /// </summary>
        public static string ToJson(object obj) => System.Text.Json.JsonSerializer.Serialize(obj, obj.GetType(), options);
        public static T FromJson<T>(string json) => System.Text.Json.JsonSerializer.Deserialize<T>(json, options);
    }

    public class WaitForSeconds
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class WaitForEndOfFrame { }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        /// <summary>
        /// The type argument is ignored here. Unity adds the named component when the script is
        /// added.
        /// </summary>
        public RequireComponent(Type type) { }
    }
}

namespace UnityEngine.SceneManagement
{
    // Only the namespace is used by the scripts; there is one scene, built by the host program.
    public static class SceneManager { }
}
