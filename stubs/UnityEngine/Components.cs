// Stand-in for Unity 4's built-in components the scripts use: Animation, AudioSource, Renderer,
// GUITexture, the colliders, Rigidbody and NavMeshAgent, and the Collision a contact hands in.
// No physics, no sound and no renderer: each keeps the state the scripts set and read.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class AnimationState
    {
        public int layer;
        public float speed = 1f;
        internal bool playing;
    }

    public class Animation : Behaviour
    {
        readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();

        /// <summary>The state of the named clip, made on first use.</summary>
        public AnimationState this[string name]
        {
            get
            {
                AnimationState state;
                if (!states.TryGetValue(name, out state)) states[name] = state = new AnimationState();
                return state;
            }
        }

        /// <summary>Plays the clip and stops the others of its layer.</summary>
        public bool Play(string animation)
        {
            AnimationState state = this[animation];
            foreach (AnimationState other in states.Values)
                if (other.layer == state.layer) other.playing = false;
            state.playing = true;
            return true;
        }

        /// <summary>Without blending, a cross-fade ends where Play does.</summary>
        public void CrossFade(string animation) { Play(animation); }

        public void Stop(string name) { this[name].playing = false; }

        public bool IsPlaying(string name) { return this[name].playing; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        bool playing;
        readonly List<AudioClip> shots = new List<AudioClip>();

        public bool isPlaying { get { return playing && enabled && gameObject.activeInHierarchy; } }

        /// <summary>The clips PlayOneShot has played, for the host to read.</summary>
        public IList<AudioClip> oneShots { get { return shots; } }

        public void Play() { playing = clip != null && enabled && gameObject.activeInHierarchy; }

        public void Stop() { playing = false; }

        public void PlayOneShot(AudioClip clip)
        {
            if (clip != null && enabled && gameObject.activeInHierarchy) shots.Add(clip);
        }
    }

    public class Renderer : Component
    {
        public Material sharedMaterial;
        bool ownMaterial;

        /// <summary>This renderer's own copy of its material, made on first use.</summary>
        public Material material
        {
            get
            {
                if (!ownMaterial) sharedMaterial = sharedMaterial == null ? new Material() : new Material(sharedMaterial);
                ownMaterial = true;
                return sharedMaterial;
            }
        }
    }

    public class GUITexture : Behaviour
    {
        public Texture texture;
        public Rect pixelInset;
    }

    public class Collider : Component
    {
        public bool enabled = true;
    }

    public class CapsuleCollider : Collider { }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public bool useGravity = true;
    }

    public class NavMeshAgent : Behaviour { }

    /// <summary>A contact, as the host hands it to OnCollisionEnter: the other object.</summary>
    public class Collision
    {
        public Collision(GameObject other) { gameObject = other; }

        public GameObject gameObject { get; private set; }
        public Transform transform { get { return gameObject.transform; } }
    }
}
