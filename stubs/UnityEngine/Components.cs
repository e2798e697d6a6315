// Stand-in for the Unity engine: camera, animation, navigation, audio and renderers. Nothing is drawn
// or heard; each part keeps the state the scripts read.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView = 60;

        /// <summary>The enabled camera tagged "MainCamera".</summary>
        public static Camera main { get { return FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled && c.tag == "MainCamera"); } }

        // A fixed screen size, as nothing is rendered.
        public Rect pixelRect { get { return new Rect(0, 0, 1280, 720); } }

        /// <summary>Perspective projection in pixels; z is the depth in front of the camera.</summary>
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            Rect screen = pixelRect;
            float focal = screen.height / 2 / (float)Math.Tan(fieldOfView / 2 * Mathf.Deg2Rad);
            return new Vector3(screen.width / 2 + local.x / local.z * focal, screen.height / 2 + local.y / local.z * focal, local.z);
        }
    }

    public class Canvas : Behaviour { }

    public struct AnimatorStateInfo
    {
        public float normalizedTime;
    }

    /// <summary>Every state is one second long; time runs while the animator is enabled.</summary>
    public class Animator : Behaviour
    {
        public float speed = 1;
        float normalizedTime;
        List<string> trueBools = new List<string>();

        public void Play(string stateName, int layer, float normalizedTime) { this.normalizedTime = normalizedTime; }

        public void SetBool(string name, bool value)
        {
            trueBools.Remove(name);
            if (value) trueBools.Add(name);
        }

        public bool GetBool(string name) { return trueBools.Contains(name); }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo { normalizedTime = normalizedTime }; }

        internal override void Tick()
        {
            if (enabled) normalizedTime += Time.deltaTime * speed;
        }
    }

    /// <summary>Walks straight toward its destination, as there is no navmesh.</summary>
    public class NavMeshAgent : Behaviour
    {
        public Vector3 velocity;
        public float speed = 3.5f;
        public float stoppingDistance;
        public bool updatePosition = true;
        public bool updateRotation = true;
        Vector3 goal;
        bool hasPath, stopped;

        public Vector3 destination
        {
            get { return goal; }
            set { goal = value; hasPath = true; }
        }

        public void Stop()
        {
            stopped = true;
            velocity = Vector3.zero;
        }

        internal override void Tick()
        {
            if (!enabled || stopped || !hasPath) return;
            Vector3 way = goal - transform.position;
            bool arrives = way.magnitude <= speed * Time.deltaTime;
            velocity = arrives ? Vector3.zero : way.normalized * speed;
            if (updatePosition) transform.position = arrives ? goal : transform.position + velocity * Time.deltaTime;
        }
    }

    public class AudioClip : Object { }

    /// <summary>Nothing is heard; a played source reports isPlaying.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool playOnAwake = true;
        public float minDistance = 1;
        public float volume = 1;

        public bool isPlaying { get; private set; }

        public void Play() { isPlaying = true; }
    }

    public class Material : Object
    {
        public Vector2 mainTextureOffset;

        public Material() { }

        public Material(Material source)
        {
            name = source.name;
            mainTextureOffset = source.mainTextureOffset;
        }
    }

    public class Renderer : Component
    {
        Material[] slots = new Material[1];
        // A clone shares the original's materials until it reads its own.
        [NonSerialized] bool ownCopy;

        /// <summary>On first read the renderer takes its own copy of the material, as in Unity.</summary>
        public Material material
        {
            get
            {
                if (!ownCopy)
                {
                    slots[0] = new Material(slots[0]);
                    ownCopy = true;
                }
                return slots[0];
            }
            set
            {
                slots[0] = value;
                ownCopy = true;
            }
        }

        /// <summary>A copy of the array: changes count only once it is assigned back.</summary>
        public Material[] materials
        {
            get { return (Material[])slots.Clone(); }
            set { slots = (Material[])value.Clone(); }
        }
    }

    public class SkinnedMeshRenderer : Renderer { }
}
