// Stand-in for the Unity engine (not the engine itself): objects, components, prefabs and frames,
// with only the members that src/ and its host call.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        //Copy a prefab into the scene with its components and their field values
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            GameObject copy = new GameObject(original.name + "(Clone)");
            copy.layer = original.layer;
            copy.transform.position = position;
            copy.transform.localScale = original.transform.localScale;
            foreach (Component component in original.components)
            {
                Component clone = (Component) component.MemberwiseClone();
                clone.gameObject = copy;
                copy.components.Add(clone);
            }
            return copy;
        }

        //Take a component off its object, or a whole object out of the scene, calling OnDestroy on its
        //behaviours
        public static void Destroy(Object target)
        {
            if (target is Component component)
            {
                component.gameObject.components.Remove(component);
            } else
            {
                GameObject gameObject = (GameObject) target;
                Engine.scene.Remove(gameObject);
                foreach (MonoBehaviour behaviour in gameObject.components.OfType<MonoBehaviour>())
                {
                    Engine.Call(behaviour, "OnDestroy");
                }
            }
        }
    }

    public class GameObject : Object
    {
        public string name;
        public int layer;
        public Transform transform = new Transform();
        public List<Component> components = new List<Component>();

        //A new object is in the scene; a prefab is a template outside it
        public GameObject(string name, bool prefab = false)
        {
            this.name = name;
            if (!prefab)
            {
                Engine.scene.Add(this);
            }
        }

        //Finds a component of T or of a class derived from T
        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            component.gameObject = this;
            components.Add(component);
            return component;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class MonoBehaviour : Component
    {
        internal bool started;
    }

    public class Transform
    {
        public Vector3 position;
        public Vector3 localScale = new Vector3(1, 1, 1);
    }

    public class Animator : Component
    {
        //Last trigger set, for the host to show
        public string trigger;

        public void SetTrigger(string name)
        {
            trigger = name;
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
    }

    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public static implicit operator Vector2(Vector3 v)
        {
            return new Vector2(v.x, v.y);
        }
    }

    public struct Quaternion
    {
        public static Quaternion identity = new Quaternion();
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    public static class Time
    {
        public static float deltaTime;
    }

    public static class Application
    {
        public static void Quit()
        {
            Engine.quit = true;
        }
    }

    //The host's side of the engine, for the example and the tests alone
    public static class Engine
    {
        public static List<GameObject> scene = new List<GameObject>();
        public static bool quit;

        //Run one frame: Start once for each new behaviour, then Update for each live one
        public static void Frame(float seconds)
        {
            Time.deltaTime = seconds;
            List<MonoBehaviour> behaviours = scene.SelectMany(o => o.components).OfType<MonoBehaviour>().ToList();
            foreach (MonoBehaviour behaviour in behaviours)
            {
                if (!behaviour.started && Alive(behaviour))
                {
                    behaviour.started = true;
                    Call(behaviour, "Start");
                }
            }
            foreach (MonoBehaviour behaviour in behaviours)
            {
                if (Alive(behaviour))
                {
                    Call(behaviour, "Update");
                }
            }
        }

        static bool Alive(Component component)
        {
            return scene.Contains(component.gameObject) && component.gameObject.components.Contains(component);
        }

        //Start, Update and OnDestroy are found by name, whatever their access
        internal static void Call(MonoBehaviour behaviour, string name)
        {
            MethodInfo method = behaviour.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method != null)
            {
                method.CreateDelegate<Action>(behaviour)();
            }
        }
    }
}
