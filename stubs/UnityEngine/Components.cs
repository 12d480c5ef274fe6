// Stand-in for Unity's built-in components and assets that have no engine here: renderers,
// camera, colliders, rigidbody, Animator, ParticleSystem, AudioSource, sprites, meshes, clips,
// textures. No physics, rendering or sound: each keeps what is set on it and what was last
// played or triggered, so a run can be read back.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    // ===== Assets (blank placeholders) =====
    public class Sprite : Object
    {
    }

    public class Mesh : Object
    {
    }

    public class AudioClip : Object
    {
    }

    public class Texture : Object
    {
    }

    public enum RenderTextureFormat
    {
        Default,
    }

    public class RenderTexture : Texture
    {
        public RenderTexture(int width, int height, int depth, RenderTextureFormat format)
        {
            this.width = width;
            this.height = height;
        }

        public int width { get; }
        public int height { get; }
    }

    public class TextAsset : Object
    {
        public TextAsset(string text)
        {
            this.text = text;
        }

        public string text { get; }
    }

    // ===== Rendering =====
    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class MeshRenderer : Renderer
    {
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
    }

    public class ParticleSystemRenderer : Renderer
    {
        public Mesh mesh { get; set; }
    }

    public class MeshFilter : Component
    {
        public Mesh sharedMesh { get; set; }
        /// <summary>
        /// Unity's mesh getter hands back an instance copied from sharedMesh. This stub returns
        /// sharedMesh itself, so changes made through mesh reach the shared mesh.
        /// </summary>
        public Mesh mesh { get { return sharedMesh; } set { sharedMesh = value; } }
    }

    public class Camera : Behaviour
    {
        /// <summary>
        /// The first enabled, active camera tagged "MainCamera".
        /// </summary>
        public static Camera main
        {
            get
            {
                foreach (Component c in Engine.FindAll(typeof(Camera)))
                {
                    if (((Camera)c).isEnabled && c.CompareTag("MainCamera"))
                    {
                        return (Camera)c;
                    }
                }
                return null;
            }
        }

        public RenderTexture targetTexture { get; set; }
        public float farClipPlane { get; set; } = 1000f;
        public int renderCount { get; private set; }

        public void Render()
        {
            renderCount++;
        }
    }

    public static class Shader
    {
        public static int globalMaximumLOD { get; set; } = int.MaxValue;
    }

    // ===== Physics =====
    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }
        public Rigidbody attachedRigidbody { get { return GetComponentInParent<Rigidbody>(); } }
    }

    public class SphereCollider : Collider
    {
        public float radius { get; set; } = 0.5f;
    }

    public class BoxCollider : Collider
    {
        public Vector3 size { get; set; } = Vector3.one;
    }

    public class MeshCollider : Collider
    {
    }

    /// <summary>
    /// What the host hands to OnCollisionEnter/Exit: the collider that was hit.
    /// </summary>
    public class Collision
    {
        public Collision(Collider collider)
        {
            this.collider = collider;
        }

        public Collider collider { get; }
        public GameObject gameObject { get { return collider.gameObject; } }
        public Transform transform { get { return collider.transform; } }
    }

    public enum ForceMode
    {
        Force,
        Acceleration,
        Impulse,
        VelocityChange,
    }

    /// <summary>
    /// Forces change the velocity it keeps; nothing moves it, since there is no physics here.
    /// </summary>
    public class Rigidbody : Component
    {
        public Vector3 velocity { get; set; }
        public Vector3 angularVelocity { get; set; }
        public bool isKinematic { get; set; }
        public bool useGravity { get; set; } = true;
        public float mass { get; set; } = 1f;
        public float drag { get; set; }
        public int solverIterations { get; set; } = 6;
        public float maxDepenetrationVelocity { get; set; } = 10f;
        public Vector3 lastExplosion { get; private set; }

        /// <summary>
        /// Sets the position at once. Unity applies MovePosition during the next physics step.
        /// </summary>
        public void MovePosition(Vector3 position)
        {
            transform.position = position;
        }

        private Vector3 Change(Vector3 force, ForceMode mode)
        {
            switch (mode)
            {
                case ForceMode.Force:
                    return force * (Time.fixedDeltaTime / mass);
                case ForceMode.Acceleration:
                    return force * Time.fixedDeltaTime;
                case ForceMode.Impulse:
                    return force / mass;
                default:
                    return force;
            }
        }

        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            velocity += Change(force, mode);
        }

        public void AddRelativeForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            velocity += Change(transform.rotation * force, mode);
        }

        public void AddRelativeTorque(Vector3 torque, ForceMode mode = ForceMode.Force)
        {
            angularVelocity += Change(transform.rotation * torque, mode);
        }

        /// <summary>
        /// explosionRadius is ignored and the push does not weaken with distance. In Unity, a body
        /// outside the radius gets no force and the force falls off with distance.
        /// </summary>
        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius)
        {
            lastExplosion = explosionPosition;
            Vector3 away = (transform.position - explosionPosition).normalized;
            velocity += away * (explosionForce * Time.fixedDeltaTime / mass);
        }
    }

    // ===== Animation =====
    /// <summary>
    /// Keeps the state last played, the triggers set and the parameters; no animation runs, so no
    /// animation event is sent.
    /// </summary>
    public class Animator : Behaviour
    {
        private Dictionary<int, object> parameters = new Dictionary<int, object>();
        private HashSet<int> triggers = new HashSet<int>();

        public string playedState { get; private set; }
        public string lastTrigger { get; private set; }
        public float speed { get; set; } = 1f;

        /// <summary>
        /// Not Unity's hash, so these ids only agree with others made by this stub, not with values
        /// taken from Unity.
        /// </summary>
        public static int StringToHash(string name)
        {
            unchecked
            {
                int hash = 17;
                foreach (char c in name)
                {
                    hash = hash * 31 + c;
                }
                return hash;
            }
        }

        public void Play(string stateName)
        {
            Play(stateName, -1, 0f);
        }

        /// <summary>
        /// layer and normalizedTime are ignored and only the state name is kept. Unity uses both.
        /// </summary>
        public void Play(string stateName, int layer, float normalizedTime)
        {
            playedState = stateName;
        }

        /// <summary>
        /// A trigger stays set until ResetTrigger. Unity also clears a trigger once a transition
        /// consumes it.
        /// </summary>
        public void SetTrigger(string name)
        {
            lastTrigger = name;
            triggers.Add(StringToHash(name));
        }

        public void ResetTrigger(string name)
        {
            triggers.Remove(StringToHash(name));
        }

        public bool IsTriggerSet(string name)
        {
            return triggers.Contains(StringToHash(name));
        }

        public void SetBool(string name, bool value)
        {
            parameters[StringToHash(name)] = value;
        }

        public bool GetBool(string name)
        {
            return parameters.TryGetValue(StringToHash(name), out object v) && (bool)v;
        }

        public void SetFloat(string name, float value)
        {
            SetFloat(StringToHash(name), value);
        }

        public void SetFloat(int id, float value)
        {
            parameters[id] = value;
        }

        public float GetFloat(string name)
        {
            return parameters.TryGetValue(StringToHash(name), out object v) ? (float)v : 0f;
        }

        internal override Component CloneComponent()
        {
            Animator copy = (Animator)base.CloneComponent();
            copy.parameters = new Dictionary<int, object>(parameters);
            copy.triggers = new HashSet<int>(triggers);
            return copy;
        }
    }

    public enum ParticleSystemStopBehavior
    {
        StopEmittingAndClear,
        StopEmitting,
    }

    /// <summary>
    /// Keeps whether it is playing or paused and how often it was played.
    /// </summary>
    public class ParticleSystem : Component
    {
        private float simulationSpeed = 1f;

        public struct MainModule
        {
            internal ParticleSystem system;

            public float simulationSpeed
            {
                get { return system.simulationSpeed; }
                set { system.simulationSpeed = value; }
            }
        }

        public MainModule main { get { return new MainModule { system = this }; } }
        public bool isPlaying { get; private set; }
        public bool isPaused { get; private set; }
        public bool isEmitting { get { return isPlaying; } }
        public float time { get; set; }
        public int playCount { get; private set; }

        public void Play()
        {
            Play(true);
        }

        /// <summary>
        /// withChildren is ignored and no child system plays. Unity plays child systems when it is
        /// true.
        /// </summary>
        public void Play(bool withChildren)
        {
            isPlaying = true;
            isPaused = false;
            playCount++;
        }

        public void Pause()
        {
            isPaused = true;
            isPlaying = false;
        }

        public void Stop()
        {
            Stop(true, ParticleSystemStopBehavior.StopEmitting);
        }

        public void Stop(bool withChildren, ParticleSystemStopBehavior stopBehavior)
        {
            isPlaying = false;
            isPaused = false;
            if (stopBehavior == ParticleSystemStopBehavior.StopEmittingAndClear)
            {
                time = 0;
            }
        }
    }

    // ===== Sound =====
    /// <summary>
    /// Keeps its settings, whether it is playing and the clip last played; no sound is made.
    /// </summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public bool loop { get; set; }
        public bool mute { get; set; }
        public bool playOnAwake { get; set; }
        public float minDistance { get; set; } = 1f;
        public float maxDistance { get; set; } = 500f;
        public bool isPlaying { get; private set; }
        public AudioClip lastPlayed { get; private set; }
        public int playCount { get; private set; }

        /// <summary>
        /// Without a clip nothing plays.
        /// </summary>
        public void Play()
        {
            if (clip == null)
            {
                return;
            }
            isPlaying = true;
            lastPlayed = clip;
            playCount++;
        }

        public void Stop()
        {
            isPlaying = false;
        }

        public void Pause()
        {
            isPlaying = false;
        }

        public void UnPause()
        {
            isPlaying = clip != null;
        }

        public void PlayOneShot(AudioClip clip)
        {
            PlayOneShot(clip, 1f);
        }

        /// <summary>
        /// volumeScale is ignored here. Unity scales the one-shot's volume by it.
        /// </summary>
        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            lastPlayed = clip;
            playCount++;
        }
    }

    // ===== Culling =====
    public struct CullingGroupEvent
    {
        public int index { get; internal set; }
        public bool isVisible { get; internal set; }
        public bool wasVisible { get; internal set; }
        public bool hasBecomeVisible { get { return isVisible && !wasVisible; } }
        public bool hasBecomeInvisible { get { return !isVisible && wasVisible; } }
    }

    /// <summary>
    /// Keeps its spheres and callback; the host may report a visibility change through it.
    /// </summary>
    public class CullingGroup : IDisposable
    {
        public delegate void StateChanged(CullingGroupEvent sphere);

        public Camera targetCamera { get; set; }
        public bool enabled { get; set; } = true;
        public StateChanged onStateChanged { get; set; }
        public BoundingSphere[] spheres { get; private set; }
        public int sphereCount { get; private set; }

        public void SetBoundingSpheres(BoundingSphere[] array)
        {
            spheres = array;
        }

        public void SetBoundingSphereCount(int count)
        {
            sphereCount = count;
        }

        public void Dispose()
        {
            onStateChanged = null;
        }
    }
}
