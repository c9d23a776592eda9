// stand-in for the unity engine, written from the calls that the scripts in src/ and the example make:
// it holds the scene and runs its frames, and renders nothing
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        private static int nextId;

        // the live components, in the order they were created
        internal static readonly List<Component> scene = new List<Component>();

        private int id = ++nextId;
        internal bool destroyed;

        public virtual string name { get; set; }

        public int GetInstanceID()
        {
            return id;
        }

        // false for null and for a destroyed object
        public static implicit operator bool(Object obj)
        {
            return obj != null && !obj.destroyed;
        }

        // a new object with the original's components and transform
        public static T Instantiate<T>(T original) where T : Component
        {
            GameObject source = original.gameObject;
            GameObject copy = new GameObject(source.name);
            copy.transform.position = source.transform.position;
            copy.transform.localScale = source.transform.localScale;
            T result = null;
            foreach (Component part in source.components)
            {
                Component clone = (Component)part.MemberwiseClone();
                clone.id = ++nextId;
                clone.destroyed = false;
                if (clone is MonoBehaviour behaviour)
                {
                    behaviour.started = false;
                }
                copy.attach(clone);
                if (part == original)
                {
                    result = (T)clone;
                }
            }
            return result;
        }

        // the object, and for a gameobject its components, leave the scene
        public static void Destroy(Object obj)
        {
            obj.destroyed = true;
            if (obj is GameObject gameObject)
            {
                foreach (Component part in gameObject.components)
                {
                    part.destroyed = true;
                }
            }
            scene.RemoveAll(part => part.destroyed);
        }

        public static T FindObjectOfType<T>() where T : Component
        {
            return scene.OfType<T>().FirstOrDefault();
        }

        public static T[] FindObjectsOfType<T>() where T : Component
        {
            return scene.OfType<T>().ToArray();
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();

        public Transform transform { get; } = new Transform();

        public GameObject(string name)
        {
            this.name = name;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T part = new T();
            attach(part);
            return part;
        }

        internal void attach(Component part)
        {
            part.gameObject = this;
            components.Add(part);
            scene.Add(part);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public override string name
        {
            get { return gameObject.name; }
        }

        public Component GetComponent(Type type)
        {
            return gameObject.components.FirstOrDefault(part => part && type.IsInstanceOfType(part));
        }
    }

    public class MonoBehaviour : Component
    {
        internal bool started;

        // the engine's log is standard error, so that the screen on standard output stays readable
        public static void print(object message)
        {
            Console.Error.WriteLine(message);
        }
    }

    public class Transform
    {
        public Vector3 position;
        public Vector3 localScale = new Vector3(1f, 1f, 1f);
    }

    public struct Vector2
    {
        public float x;
        public float y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }
    }

    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }
    }

    public static class Time
    {
        public static int frameCount { get; internal set; }
    }

    public static class Input
    {
        internal static string down;

        // true during the one frame in which that button went down
        public static bool GetButtonDown(string buttonName)
        {
            return buttonName == down;
        }
    }

    // the engine's frame loop, for the program that plays the scene
    public static class Engine
    {
        // one frame, with the named button pressed during it
        public static void Frame(string button = null)
        {
            Time.frameCount++;
            Input.down = button;
            // what is created during this frame starts in the next one
            MonoBehaviour[] live = Object.FindObjectsOfType<MonoBehaviour>();
            foreach (MonoBehaviour behaviour in live)
            {
                if (behaviour && !behaviour.started)
                {
                    behaviour.started = true;
                    call(behaviour, "Start");
                }
            }
            foreach (MonoBehaviour behaviour in live)
            {
                if (behaviour)
                {
                    call(behaviour, "Update");
                }
            }
            Input.down = null;
        }

        // an empty scene, before its first frame
        public static void Clear()
        {
            Object.scene.Clear();
            Time.frameCount = 0;
        }

        private static void call(MonoBehaviour behaviour, string method)
        {
            MethodInfo info = behaviour.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes);
            info?.Invoke(behaviour, BindingFlags.DoNotWrapExceptions, null, null, null);
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text;
    }
}
