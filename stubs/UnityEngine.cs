// Stand-in for the Unity engine's scripting API (UnityEngine): only the members that the scripts,
// the example and the tests use. Engine.cs beside it plays the engine's frame loop.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using Numerics = System.Numerics;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;

        public virtual string name { get; set; }

        // As in the engine, a destroyed object compares equal to null.
        public static bool operator ==(Object a, Object b) => a is null || a.destroyed ? b is null || b.destroyed : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => base.Equals(other);
        public override int GetHashCode() => base.GetHashCode();

        public static void Destroy(Object obj)
        {
            // Destroy takes effect at once in this stub, unlike Unity, which waits until the end
            // of the current frame.
            obj.destroyed = true;
            if (obj is GameObject gameObject)
            {
                gameObject.components.ForEach(component => component.destroyed = true);
                Engine.objects.Remove(gameObject);
            }
            else if (obj is Component component)
            {
                component.gameObject.components.Remove(component);
            }
        }

        // The stand-in has one scene, which only Engine.Clear empties.
        public static void DontDestroyOnLoad(Object target)
        {
        }

        public static T[] FindObjectsByType<T>(FindObjectsInactive findObjectsInactive, FindObjectsSortMode sortMode) where T : Object =>
            Engine.objects.Where(gameObject => findObjectsInactive == FindObjectsInactive.Include || gameObject.activeInHierarchy)
                .SelectMany(gameObject => gameObject.components).OfType<T>().ToArray();
    }

    public enum FindObjectsInactive { Exclude, Include }

    public enum FindObjectsSortMode { None }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new();

        public string tag = "Untagged";

        public GameObject(string name)
        {
            this.name = name;
            Engine.objects.Add(this);
            transform = AddComponent<Transform>();
        }

        public Transform transform { get; }

        public bool activeSelf { get; private set; } = true;

        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>
        /// This stub sends no OnDisable when an object is deactivated, unlike Unity, which calls it
        /// on the enabled scripts under that object.
        /// </summary>
        public void SetActive(bool value)
        {
            activeSelf = value;
            Engine.Sync();
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            Engine.Sync();
            return component;
        }

        public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();

        public T GetComponentInParent<T>() where T : Component =>
            GetComponent<T>() ?? transform.parent?.gameObject.GetComponentInParent<T>();
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;

        public override string name { get => gameObject.name; set => gameObject.name = value; }

        public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();

        public T GetComponentInParent<T>() where T : Component => gameObject.GetComponentInParent<T>();

        public bool CompareTag(string tag) => gameObject.tag == tag;
    }

    public class Behaviour : Component
    {
        private bool isEnabled = true;

        public bool enabled
        {
            get => isEnabled;
            // Setting enabled to false sends no OnDisable in this stub, unlike Unity, which calls
            // it on an active script.
            set { isEnabled = value; Engine.Sync(); }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, live, started;

        public void StartCoroutine(System.Collections.IEnumerator routine) => Engine.StartCoroutine(this, routine);

        public void StopAllCoroutines() => Engine.StopCoroutines(this);
    }

    public class Transform : Component
    {
        private Vector3 localPosition;
        private Quaternion localRotation = Quaternion.identity;

        public Vector3 localScale = new Vector3(1, 1, 1);

        /// <summary>
        /// Set it before placing the object.
        /// </summary>
        public Transform parent;

        public Vector3 position
        {
            get => parent == null ? localPosition : parent.TransformPoint(localPosition);
            set => localPosition = parent == null ? value : parent.InverseTransformPoint(value);
        }

        public Quaternion rotation
        {
            get => parent == null ? localRotation : parent.rotation * localRotation;
            set => localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value;
        }

        public Vector3 TransformPoint(Vector3 point)
        {
            Vector3 inParent = localPosition + localRotation * ((Numerics.Vector3)localScale * point);
            return parent == null ? inParent : parent.TransformPoint(inParent);
        }

        public Vector3 InverseTransformPoint(Vector3 point)
        {
            var inParent = parent == null ? point : parent.InverseTransformPoint(point);
            return (Numerics.Vector3)(Quaternion.Inverse(localRotation) * (inParent - localPosition)) / localScale;
        }

        public void LookAt(Transform target)
        {
            rotation = Quaternion.LookRotation(target.position - position);
        }
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 forward => new Vector3(0, 0, 1);

        public static implicit operator Numerics.Vector3(Vector3 v) => new(v.x, v.y, v.z);
        public static implicit operator Vector3(Numerics.Vector3 v) => new(v.X, v.Y, v.Z);
        public static Vector3 operator +(Vector3 a, Vector3 b) => Numerics.Vector3.Add(a, b);
        public static Vector3 operator -(Vector3 a, Vector3 b) => Numerics.Vector3.Subtract(a, b);
        public static Vector3 operator *(Vector3 a, float d) => Numerics.Vector3.Multiply(a, d);
        public static Vector3 operator /(Vector3 a, float d) => Numerics.Vector3.Divide(a, d);

        public static float Distance(Vector3 a, Vector3 b) => Numerics.Vector3.Distance(a, b);

        public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";
    }

    public struct Quaternion
    {
        private Numerics.Quaternion value;

        private Quaternion(Numerics.Quaternion value)
        {
            this.value = value;
        }

        public static Quaternion identity => new(Numerics.Quaternion.Identity);

        /// <summary>
        /// Degrees; rotates about z, then x, then y, as the engine does.
        /// </summary>
        public static Quaternion Euler(float x, float y, float z) =>
            new(Numerics.Quaternion.CreateFromYawPitchRoll(y * MathF.PI / 180, x * MathF.PI / 180, z * MathF.PI / 180));

        public static Quaternion Inverse(Quaternion rotation) => new(Numerics.Quaternion.Inverse(rotation.value));

        /// <summary>
        /// The rotation that turns forward (+z) to the given direction, keeping world up.
        /// </summary>
        public static Quaternion LookRotation(Vector3 forward)
        {
            var z = Numerics.Vector3.Normalize(forward);
            var x = Numerics.Vector3.Normalize(Numerics.Vector3.Cross(Numerics.Vector3.UnitY, z));
            var y = Numerics.Vector3.Cross(z, x);
            return new(Numerics.Quaternion.CreateFromRotationMatrix(new Numerics.Matrix4x4(x.X, x.Y, x.Z, 0, y.X, y.Y, y.Z, 0, z.X, z.Y, z.Z, 0, 0, 0, 0, 1)));
        }

        public static Quaternion operator *(Quaternion a, Quaternion b) => new(a.value * b.value);
        public static Vector3 operator *(Quaternion rotation, Vector3 point) => Numerics.Vector3.Transform(point, rotation.value);
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
    }

    public static class Random
    {
        private static System.Random random = new();

        public static void InitState(int seed) => random = new System.Random(seed);

        public static int Range(int minInclusive, int maxExclusive) => random.Next(minInclusive, maxExclusive);
    }

    public enum CursorLockMode { None, Locked }

    public static class Cursor
    {
        public static CursorLockMode lockState { get; set; }
    }

    public class Camera : Behaviour
    {
        public static Camera main => Engine.objects.FirstOrDefault(gameObject => gameObject.tag == "MainCamera")?.GetComponent<Camera>();
    }

    public class Light : Behaviour
    {
    }

    public class AudioClip : Object
    {
        public float length { get; set; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float time;
        public float volume = 1f;

        public bool isPlaying { get; private set; }

        /// <summary>
        /// This stub plays no sound and never advances time. isPlaying stays true until Stop,
        /// unlike Unity, where it turns false once the clip ends.
        /// </summary>
        public void Play() => isPlaying = true;

        public void Stop() => isPlaying = false;
    }

    public class AnimationClip : Object
    {
    }

    public enum ForceMode { Impulse }

    /// <summary>
    /// A body of mass 1 that its velocity moves each frame.
    /// </summary>
    public class Rigidbody : Component
    {
        public Vector3 velocity;

        public void AddForce(Vector3 impulse, ForceMode mode) => velocity += impulse;
    }

    public class Collider : Component
    {
        public bool isTrigger;
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = new Vector3(1, 1, 1);

        internal bool Contains(Vector3 point)
        {
            var local = Numerics.Vector3.Abs(transform.InverseTransformPoint(point) - center);
            return local.X <= size.x / 2 && local.Y <= size.y / 2 && local.Z <= size.z / 2;
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class SerializeField : Attribute
    {
    }

    public class RequireComponent : Attribute
    {
        public RequireComponent(Type type)
        {
        }
    }

    public static class JsonUtility
    {
        private static readonly JsonSerializerOptions options = new() { IncludeFields = true };

        public static string ToJson(object obj) => JsonSerializer.Serialize(obj, obj.GetType(), options);

        public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, options);
    }

    public static class Application
    {
        /// <summary>
        /// This stub gives the application's base directory, unlike Unity, which gives a per-user
        /// data folder.
        /// </summary>
        public static string persistentDataPath => AppContext.BaseDirectory;
    }

    public class Texture2D : Object
    {
    }

    public class LightmapData
    {
        public Texture2D lightmapColor;
    }

    public static class LightmapSettings
    {
        public static LightmapData[] lightmaps { get; set; } = new LightmapData[0];
    }
}
