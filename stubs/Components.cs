// Stand-in for the Unity engine (not Unity itself): the built-in components the scripts use. They hold the
// values the scripts set; nothing is rendered and no sound is played.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum ForceMode { Force, Acceleration, VelocityChange }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public float drag, angularDrag = 0.05f;
        internal Vector3 angularVelocity;

        /// <summary>Force and Acceleration are alike for this body of unit mass.</summary>
        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force) =>
            velocity += mode == ForceMode.VelocityChange ? force : force * Time.fixedDeltaTime;

        public void AddRelativeForce(Vector3 force, ForceMode mode = ForceMode.Force) => AddForce(transform.rotation * force, mode);

        /// <summary>A torque in local axes; the body is taken as a unit sphere of unit mass.</summary>
        public void AddRelativeTorque(float x, float y, float z) =>
            angularVelocity += transform.rotation * new Vector3(x, y, z) * Time.fixedDeltaTime;
    }

    public class Collider : Component
    {
        public bool isTrigger;

        internal Rigidbody Body()
        {
            for (var t = transform; t != null; t = t.parent)
            {
                var body = t.GetComponent<Rigidbody>();
                if (body != null) return body;
            }
            return null;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;
    }

    public struct ContactPoint
    {
        public Vector3 point;
    }

    public class Collision
    {
        public GameObject gameObject;
        public ContactPoint[] contacts;
    }

    public struct RaycastHit
    {
        public float distance;
    }

    public class LineRenderer : Component
    {
        public Vector3[] positions = new Vector3[6];
        public void SetPosition(int index, Vector3 position) => positions[index] = position;
    }

    public class ParticleSystem : Component
    {
        public float startSize = 1, startLifetime = 1;
        public bool isPlaying;
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public class Animator : Behaviour
    {
        public Dictionary<string, object> parameters = new Dictionary<string, object>();
        public void SetBool(string name, bool value) => parameters[name] = value;
        public void SetFloat(string name, float value) => parameters[name] = value;
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop, isPlaying;
        public float pitch = 1;
        public void Play() => isPlaying = true;
    }

    public class Sprite : Object { }

    public class Canvas : Behaviour { }

    public class CanvasGroup : Component
    {
        public float alpha = 1;
    }
}

namespace UnityEngine.UI
{
    public class Button : Behaviour
    {
        public bool interactable = true;
        /// <summary>The on-click target the scene sets; the host calls it on a tap.</summary>
        public Action onClick;
        public Image image => GetComponent<Image>();
        public bool IsInteractable() => interactable;
    }

    public class Image : Behaviour
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class Text : Behaviour
    {
        public string text = "";
    }

    public class Slider : Behaviour
    {
        float sliderValue;

        /// <summary>Kept in 0..1, the slider's default range.</summary>
        public float value { get => sliderValue; set => sliderValue = Math.Clamp(value, 0, 1); }
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData { }

    public interface IPointerDownHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }

    public interface IPointerUpHandler
    {
        void OnPointerUp(PointerEventData eventData);
    }
}
