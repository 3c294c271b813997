// Stand-in for the Unity engine's devices: sound, animation, physics bodies, Android calls and
// the navigation agent. Each prints one line for what it does and remembers it; nothing is played,
// simulated or called on a phone.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        public AudioClip(string name) { this.name = name; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        public bool loop;

        public void Play() => Console.WriteLine("sound: " + clip?.name);

        public static void PlayClipAtPoint(AudioClip clip, Vector3 position) => Console.WriteLine("sound: " + clip?.name);
    }

    public static class AudioListener
    {
        static float level = 1;
        public static float volume
        {
            get => level;
            set { level = value; Console.WriteLine("volume " + value); }
        }
    }

    public class AnimationClip : Object
    {
        public AnimationClip(string name) { this.name = name; }
    }

    public enum WrapMode { Default, Once, Loop }

    public class Animation : Behaviour
    {
        public AnimationClip clip;
        public WrapMode wrapMode;
        public bool isPlaying;
        AnimationClip playing;

        /// <summary>Plays the clip; prints only when another clip starts.</summary>
        public void Play()
        {
            if (!isPlaying || playing != clip) Console.WriteLine(gameObject.name + " plays " + clip?.name + (wrapMode == WrapMode.Once ? " once" : ""));
            isPlaying = true;
            playing = clip;
        }

        public void Stop() => isPlaying = false;
    }

    public enum AvatarIKGoal { LeftFoot, RightFoot, LeftHand, RightHand }

    public class Animator : Behaviour
    {
        public string state;
        public readonly Dictionary<string, float> parameters = new Dictionary<string, float>();
        public readonly Dictionary<AvatarIKGoal, Vector3> ikPositions = new Dictionary<AvatarIKGoal, Vector3>();
        public readonly Dictionary<AvatarIKGoal, float> ikWeights = new Dictionary<AvatarIKGoal, float>();
        public readonly Dictionary<int, float> layerWeights = new Dictionary<int, float>();

        /// <summary>Plays a state; prints only when the state changes.</summary>
        public void Play(string stateName)
        {
            if (state != stateName) Console.WriteLine(gameObject.name + " animator plays " + stateName);
            state = stateName;
        }

        public float GetFloat(string name) => parameters.TryGetValue(name, out float v) ? v : 0;
        public void SetIKPosition(AvatarIKGoal goal, Vector3 position) => ikPositions[goal] = position;
        public void SetIKPositionWeight(AvatarIKGoal goal, float weight) => ikWeights[goal] = weight;
        public void SetLayerWeight(int layer, float weight) => layerWeights[layer] = weight;
    }

    public enum ForceMode { Force, Impulse }

    public class Rigidbody : Component
    {
        public float drag;
        /// <summary>
        /// This stub starts bodies kinematic, while Unity's default is false.
        /// </summary>
        public bool isKinematic = true;
        public Vector3 velocity;

        public void AddForce(Vector3 force) => AddForce(force.x, force.y, force.z, ForceMode.Force);

        public void AddForce(float x, float y, float z, ForceMode mode)
        {
            // The force changes velocity at once, with mass taken as 1, and Impulse adds the force
            // unscaled. Unity applies forces at the next physics step and divides by mass.
            velocity += new Vector3(x, y, z) * (mode == ForceMode.Impulse ? 1 : Time.deltaTime);
            Console.WriteLine(gameObject.name + " pushed, velocity " + velocity);
        }
    }

    public class Collision
    {
        public GameObject gameObject;
        public Collision(GameObject other) { gameObject = other; }
        public Transform transform => gameObject.transform;
    }

    public class AndroidJavaObject
    {
        static readonly AndroidJavaObject currentActivity = new AndroidJavaObject("currentActivity");
        protected readonly string className;

        public AndroidJavaObject(string className, params object[] args)
        {
            this.className = className;
        }

        public T GetStatic<T>(string field)
        {
            Console.WriteLine("android: " + className + "." + field);
            if (field == "currentActivity") return (T)(object)currentActivity;
            return typeof(T) == typeof(string) ? (T)(object)(className + "." + field) : default;
        }

        public void Call(string method, params object[] args) => Call<object>(method, args);

        public T Call<T>(string method, params object[] args)
        {
            Console.WriteLine("android: " + className + "." + method + "(" + string.Join(", ", args) + ")");
            // The result is this object when T fits it and default otherwise. Unity returns
            // whatever the Java method returns.
            return this is T self ? self : default;
        }

        public override string ToString() => className;
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}

namespace UnityEngine.AI
{
    /// <summary>Moves its transform straight towards the destination each frame; no path-finding.</summary>
    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        public bool isStopped;
        Vector3? destination;

        public bool SetDestination(Vector3 target)
        {
            destination = target;
            // Always reports success, whereas Unity returns false when no path to the target can
            // be requested.
            return true;
        }

        public float remainingDistance => destination == null ? 0 : Vector3.Distance(transform.position, destination.Value);
        public void Stop() => isStopped = true;
        public void Resume() => isStopped = false;

        void Update()
        {
            if (destination == null || isStopped) return;
            float left = remainingDistance, step = speed * Time.deltaTime;
            transform.position = left <= step ? destination.Value : transform.position + (destination.Value - transform.position) * (step / left);
        }
    }
}
