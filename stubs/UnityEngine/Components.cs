// Stand-in for the Unity engine's (UnityEngine) components and physics. Nothing is rendered, played
// or simulated: clips are names, sounds are silent, and a ray meets colliders as spheres.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Animation : Behaviour
    {
        readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
        string playing;

        /// <summary>
        /// An unknown clip name gets a new state here, while Unity returns null.
        /// </summary>
        public AnimationState this[string name] => states.TryGetValue(name, out AnimationState state) ? state : states[name] = new AnimationState();

        /// <summary>
        /// Only the name is kept and the mode is ignored. Unity plays an existing clip and returns
        /// false for a missing one.
        /// </summary>
        public void Play(string animation, PlayMode mode = PlayMode.StopSameLayer) => playing = animation;

        public void CrossFade(string animation) => playing = animation;

        // Clips have no time here, so there is nothing to rewind.
        public void Rewind(string name) { }

        /// <summary>True for the clip played last.</summary>
        public bool IsPlaying(string name) => playing == name;
    }

    public class AnimationState
    {
        public float speed = 1;
    }

    public enum PlayMode
    {
        StopSameLayer,
        StopAll
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        public float pitch = 1;

        public void Play() { }

        public void PlayOneShot(AudioClip clip) { }
    }

    public class AudioClip : Object
    {
        public float length;
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60;
        public RenderingPath renderingPath;

        public static Camera main => GameObject.FindWithTag("MainCamera")?.camera;
    }

    public enum RenderingPath
    {
        UsePlayerSettings,
        Forward,
        DeferredLighting
    }

    public class Renderer : Component
    {
        public bool enabled = true;
    }

    public class Light : Behaviour
    {
    }

    public class Texture : Object
    {
        public int width, height;
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }
    }

    public static class Shader
    {
        internal static readonly HashSet<string> keywords = new HashSet<string>();

        public static void EnableKeyword(string keyword) => keywords.Add(keyword);

        public static void DisableKeyword(string keyword) => keywords.Remove(keyword);

        public static bool IsKeywordEnabled(string keyword) => keywords.Contains(keyword);
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;

        // The velocity changes by the force over a mass of 1.
        public void AddForce(Vector3 force) => velocity += force;

        /// <summary>
        /// The position is ignored, so no spin results. Unity also adds torque when the point is
        /// off the centre of mass.
        /// </summary>
        public void AddForceAtPosition(Vector3 force, Vector3 position) => velocity += force;
    }

    /// <summary>A sphere of radius around its transform's position.</summary>
    public class Collider : Component
    {
        public float radius = 0.5f;
    }

    public struct LayerMask
    {
        public int value;
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public Vector3 normal;
        public Collider collider;
        public Transform transform => collider?.transform;
        public Rigidbody rigidbody => collider?.rigidbody;
    }

    public class Collision
    {
        public Collision(GameObject gameObject) => this.gameObject = gameObject;

        public GameObject gameObject { get; }
    }

    public static class Physics
    {
        // The nearest collider on an active object in the mask; one whose sphere holds the origin is not met.
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance, int layerMask)
        {
            hitInfo = new RaycastHit();
            Vector3 d = direction.normalized;
            foreach (Collider c in GameObject.all.Where(g => g.activeInHierarchy && (layerMask & 1 << g.layer) != 0).Select(g => g.collider).Where(c => c))
            {
                Vector3 toCenter = c.transform.position - origin;
                float along = Vector3.Dot(toCenter, d);
                float square = c.radius * c.radius - (Vector3.Dot(toCenter, toCenter) - along * along);
                float t = along - System.MathF.Sqrt(square);
                if (square >= 0 && t > 0 && t <= distance)
                {
                    distance = t;
                    hitInfo.point = origin + d * t;
                    hitInfo.normal = (hitInfo.point - c.transform.position).normalized;
                    hitInfo.collider = c;
                }
            }
            return hitInfo.collider != null;
        }

        public static void IgnoreCollision(Collider collider1, Collider collider2) => Host.ignored.Add((collider1, collider2));
    }
}
