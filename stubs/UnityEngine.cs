// Stand-in for Unity's engine (UnityEngine, UnityEngine.UI, UnityEngine.Networking), not the engine
// itself: only the members that the scripts in src/ call and that the start needs to build a scene,
// and a plain player loop in place of the engine's. No network is rebuilt: [ClientRpc] and [Command]
// methods run where they are called, and isServer follows the role that the start sets.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
    }

    public class GameObject : Object
    {
        public string name;
        public Transform transform;
        bool active = true;
        readonly List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
        }

        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            active = value;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            if (component is MonoBehaviour behaviour)
                PlayerLoop.behaviours.Add(behaviour);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        // The object's own components, then those of its active descendants, in hierarchy order.
        public T[] GetComponentsInChildren<T>() => components.OfType<T>()
            .Concat(transform.children.Where(c => c.gameObject.activeSelf).SelectMany(c => c.gameObject.GetComponentsInChildren<T>()))
            .ToArray();
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public T[] GetComponentsInChildren<T>() => gameObject.GetComponentsInChildren<T>();
    }

    public class Transform : Component
    {
        public Vector3 position;
        // Degrees about the up axis; a positive turn is to the right, seen from above, and 0 faces +z.
        public float heading;
        public Transform parent { get; private set; }
        internal readonly List<Transform> children = new List<Transform>();

        public void SetParent(Transform newParent)
        {
            parent?.children.Remove(this);
            parent = newParent;
            newParent.children.Add(this);
        }

        public void Rotate(Vector3 axis, float angle)
        {
            heading += axis.y * angle;
        }

        // Moves by v in the object's own frame: +z along the heading, +x to its right.
        public void Translate(Vector3 v)
        {
            double h = heading * Math.PI / 180;
            float sin = (float)Math.Sin(h), cos = (float)Math.Cos(h);
            position = new Vector3(position.x + v.x * cos + v.z * sin, position.y + v.y, position.z + v.z * cos - v.x * sin);
        }
    }

    public class MonoBehaviour : Component
    {
        internal bool awoken, started;
    }

    // Runs the frames as the engine does: Awake once an object is first active, every pending Start
    // before the frame's Updates, then Update on active objects, and [SyncVar] hooks on change.
    public static class PlayerLoop
    {
        public static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();

        public static void RunFrame()
        {
            foreach (var b in Active().Where(b => !b.awoken))
            {
                b.awoken = true;
                Call(b, "Awake");
            }
            foreach (var b in Active().Where(b => b.awoken && !b.started))
            {
                b.started = true;
                Call(b, "Start");
            }
            foreach (var b in Active().Where(b => b.started))
            {
                var synced = b.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                    .Where(f => f.IsDefined(typeof(Networking.SyncVarAttribute))).ToArray();
                var before = synced.Select(f => f.GetValue(b)).ToArray();
                Call(b, "Update");
                for (int i = 0; i < synced.Length; i++)
                {
                    var now = synced[i].GetValue(b);
                    if (!Equals(now, before[i]))
                        Call(b, synced[i].GetCustomAttribute<Networking.SyncVarAttribute>().hook, now);
                }
            }
        }

        // Checked as each behaviour's turn comes, so one that an earlier call hid is passed over.
        static IEnumerable<MonoBehaviour> Active() => behaviours.ToArray().Where(b => b.gameObject.activeInHierarchy);

        static void Call(MonoBehaviour b, string method, params object[] args)
        {
            b.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(b, args);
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

        public static Vector3 up => new Vector3(0, 1, 0);
        public static Vector3 forward => new Vector3(0, 0, 1);

        public static Vector3 operator *(Vector3 v, float d) => new Vector3(v.x * d, v.y * d, v.z * d);
    }

    public readonly record struct Color(float r, float g, float b, float a)
    {
        public static Color grey => new Color(0.5f, 0.5f, 0.5f, 1);
        public static Color black => new Color(0, 0, 0, 1);
        public static Color red => new Color(1, 0, 0, 1);
        public static Color white => new Color(1, 1, 1, 1);
    }

    public enum KeyCode { UpArrow, DownArrow, LeftArrow, RightArrow }

    public static class Time
    {
        public static float deltaTime;
    }

    // Fed by the start each frame with the names of the keys held or pressed in it ("up", "w", ...).
    public static class Input
    {
        public static string[] keys = new string[0];

        public static bool GetKey(KeyCode key) => GetKeyDown(key.ToString().Replace("Arrow", "").ToLower());
        public static bool GetKeyDown(string name) => keys.Contains(name);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Mathf
    {
        public static float Abs(float f) => Math.Abs(f);
    }

    public class AudioSource : Component
    {
        public bool mute;
        public bool isPlaying { get; private set; }

        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }

    public class SpaceAttribute : Attribute
    {
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text = "";
    }

    public class Image : Component
    {
        public Color color = Color.white;
    }
}

namespace UnityEngine.Networking
{
    public class NetworkBehaviour : MonoBehaviour
    {
        public bool isServer => NetworkServer.active;
    }

    public static class NetworkServer
    {
        public static bool active;
    }

    public class ClientRpcAttribute : Attribute
    {
    }

    public class CommandAttribute : Attribute
    {
    }

    public class SyncVarAttribute : Attribute
    {
        public string hook;
    }
}
