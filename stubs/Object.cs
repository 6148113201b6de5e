// Stand-in for the Unity engine (not Unity itself): scene objects, components, Instantiate/Destroy and the
// messages Unity sends to scripts by name. The player loop that drives them is in EngineHost.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        string objectName;
        internal bool destroyed;

        /// <summary>A component's name is its object's.</summary>
        public string name
        {
            get => this is Component c ? c.gameObject.name : objectName;
            set
            {
                if (this is Component c) c.gameObject.name = value;
                else objectName = value;
            }
        }

        // Destroyed objects compare equal to null, as in Unity.
        public static bool operator ==(Object a, Object b) =>
            ReferenceEquals(a, b) || (a is null || a.destroyed) && (b is null || b.destroyed);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => ReferenceEquals(this, o);
        public override int GetHashCode() => base.GetHashCode();
        public override string ToString() => name;

        /// <summary>Copies the original's whole object; references inside the copy point into the copy.</summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            var source = original as GameObject ?? ((Component)(Object)original).gameObject;
            var map = new Dictionary<Object, Object>();
            var copy = source.Clone(null, map);
            foreach (var component in map.Values.OfType<Component>().Where(c => !(c is Transform)))
            {
                for (var t = component.GetType(); t != typeof(Component); t = t.BaseType)
                {
                    foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        f.SetValue(component, Remap(f.GetValue(component), map));
                    }
                }
            }
            copy.name = source.name + "(Clone)";
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            EngineHost.Activate(copy);
            return (T)map[original];
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o && map.TryGetValue(o, out var copy)) return copy;
            if (value is Delegate d && d.Target is Object target && map.TryGetValue(target, out var newTarget))
            {
                return Delegate.CreateDelegate(d.GetType(), newTarget, d.Method);
            }
            // Only arrays are walked here; a List of objects keeps pointing at the original's
            // objects, unlike Unity, which also remaps references inside serialized lists.
            if (value is Array a && typeof(Object).IsAssignableFrom(a.GetType().GetElementType()))
            {
                var b = (Array)a.Clone();
                for (int i = 0; i < b.Length; i++) b.SetValue(Remap(b.GetValue(i), map), i);
                return b;
            }
            return value;
        }

        /// <summary>Destroys a GameObject (with its children) or a component at the end of the frame.</summary>
        public static void Destroy(Object o)
        {
            if (o != null) EngineHost.destroyQueue.Add(o);
        }

        internal object CloneMembers() => MemberwiseClone();
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T[] GetComponentsInChildren<T>() => gameObject.GetComponentsInChildren<T>();
    }

    public class Behaviour : Component
    {
        bool isEnabled = true;

        public bool enabled
        {
            get => isEnabled;
            set
            {
                if (isEnabled == value) return;
                isEnabled = value;
                if (this is MonoBehaviour m && gameObject.activeInHierarchy) EngineHost.Send(m, value ? "OnEnable" : "OnDisable");
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;
        internal List<Routine> routines = new List<Routine>();

        /// <summary>Runs the coroutine's first step now and the rest in later frames.</summary>
        public void StartCoroutine(IEnumerator routine)
        {
            var r = new Routine { enumerator = routine };
            routines.Add(r);
            r.Step(this);
        }

        public void StopCoroutine(IEnumerator routine) => routines.RemoveAll(r => r.enumerator == routine);
    }

    internal class Routine
    {
        public IEnumerator enumerator;
        public float resumeAt;

        public void Step(MonoBehaviour owner)
        {
            if (Time.time < resumeAt) return;
            if (!enumerator.MoveNext())
            {
                owner.routines.Remove(this);
            }
            else if (enumerator.Current is WaitForSeconds w)
            {
                resumeAt = Time.time + w.seconds;
            }
        }
    }

    public sealed class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        public bool activeSelf { get; private set; } = true;
        public int layer;
        public string tag = "Untagged";

        public GameObject(string name) : this(name, true) { }

        GameObject(string name, bool inScene)
        {
            this.name = name;
            // Every object starts with a RectTransform in this stub, unlike Unity, which gives a
            // new GameObject a plain Transform.
            components.Add(new RectTransform { gameObject = this });
            if (inScene) EngineHost.roots.Add(transform);
        }

        public Transform transform => (Transform)components[0];
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T { gameObject = this };
            components.Add(c);
            if (activeInHierarchy && c is MonoBehaviour m) EngineHost.Wake(m);
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T[] GetComponentsInChildren<T>() => EngineHost.ActiveTree(this).SelectMany(g => g.components.OfType<T>()).ToArray();

        /// <summary>Activates or deactivates; Awake and OnEnable run at once, as in Unity.</summary>
        public void SetActive(bool value)
        {
            if (activeSelf == value) return;
            if (!value)
            {
                var wasActive = EngineHost.ActiveTree(this).ToList();
                activeSelf = false;
                foreach (var m in wasActive.SelectMany(g => g.components.OfType<MonoBehaviour>()))
                {
                    m.routines.Clear();
                    if (m.enabled) EngineHost.Send(m, "OnDisable");
                }
            }
            else
            {
                activeSelf = true;
                EngineHost.Activate(this);
            }
        }

        /// <summary>Calls a method by name on every script of this object.</summary>
        public void SendMessage(string methodName, object value = null)
        {
            foreach (var m in components.OfType<MonoBehaviour>().ToList()) EngineHost.Send(m, methodName, value);
        }

        public static GameObject Find(string name) => EngineHost.ActiveObjects().FirstOrDefault(g => g.name == name);
        public static GameObject FindGameObjectWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();
        /// <summary>
        /// A tag that is not defined gives an empty result in this stub, unlike Unity, which
        /// throws.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag) => EngineHost.ActiveObjects().Where(g => g.tag == tag).ToArray();

        internal GameObject Clone(Transform parent, Dictionary<Object, Object> map)
        {
            var g = new GameObject(name, false) { layer = layer, tag = tag, activeSelf = activeSelf };
            map[this] = g;
            g.components.Clear();
            foreach (var c in components)
            {
                // Every field is copied as is, private and non-serialized ones included, unlike
                // Unity, which copies only serialized fields into a clone.
                var copy = (Component)c.CloneMembers();
                copy.gameObject = g;
                if (copy is MonoBehaviour m) m.routines = new List<Routine>();
                g.components.Add(copy);
                map[c] = copy;
            }
            if (parent == null) EngineHost.roots.Add(g.transform);
            g.transform.children = new List<Transform>();
            g.transform.parent = parent;
            parent?.children.Add(g.transform);
            foreach (var child in transform.children) child.gameObject.Clone(g.transform, map);
            return g;
        }
    }

    public class Transform : Component
    {
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;
        public Transform parent { get; internal set; }
        internal List<Transform> children = new List<Transform>();

        public Vector3 position
        {
            get => parent == null ? localPosition : parent.TransformPoint(localPosition);
            set => localPosition = parent == null ? value : parent.InverseTransformPoint(value);
        }

        public Quaternion rotation
        {
            get => parent == null ? localRotation : parent.rotation * localRotation;
            set => localRotation = parent == null ? value : parent.rotation.Inverse() * value;
        }

        public Vector3 localEulerAngles
        {
            get => localRotation.eulerAngles;
            set => localRotation = Quaternion.Euler(value.x, value.y, value.z);
        }

        public Vector3 forward => rotation * Vector3.forward;

        /// <summary>Moves under a new parent, keeping the world position and rotation.</summary>
        public void SetParent(Transform newParent)
        {
            var pos = position;
            var rot = rotation;
            if (parent == null) EngineHost.roots.Remove(this);
            else parent.children.Remove(this);
            parent = newParent;
            if (parent == null) EngineHost.roots.Add(this);
            else parent.children.Add(this);
            position = pos;
            rotation = rot;
        }

        /// <summary>
        /// Scale is ignored here, unlike Unity, whose TransformPoint and world position also apply
        /// the localScale of this transform and its parents.
        /// </summary>
        public Vector3 TransformPoint(Vector3 point) => position + rotation * point;
        public Vector3 TransformPoint(float x, float y, float z) => TransformPoint(new Vector3(x, y, z));
        public Vector3 InverseTransformPoint(Vector3 point) => rotation.Inverse() * (point - position);
        public Vector3 TransformDirection(Vector3 direction) => rotation * direction;
        public Vector3 InverseTransformDirection(Vector3 direction) => rotation.Inverse() * direction;
        public void Translate(float x, float y, float z) => position += rotation * new Vector3(x, y, z);
        public void LookAt(Transform target) => rotation = Quaternion.LookRotation(target.position - position);
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;
    }
}
