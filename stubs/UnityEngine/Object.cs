// Stand-in for the Unity engine: objects, components and the game objects that hold them.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        public string name { get; set; }
        internal bool destroyed;

        // As in Unity, a destroyed object compares equal to null.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = (object)a == null || a.destroyed;
            bool bNull = (object)b == null || b.destroyed;
            return aNull || bNull ? aNull == bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public override bool Equals(object other)
        {
            return base.Equals(other);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (GameObject g in Engine.scene)
            {
                foreach (Component c in g.components)
                {
                    if (c is T found)
                    {
                        return found;
                    }
                }
            }
            return null;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public T GetComponent<T>() where T : Component
        {
            return gameObject.GetComponent<T>();
        }

        // Itself and its descendants, in sibling order.
        public T[] GetComponentsInChildren<T>() where T : Component
        {
            var found = new List<T>();
            Collect(transform, found);
            return found.ToArray();
        }

        static void Collect<T>(Transform t, List<T> found) where T : Component
        {
            foreach (Component c in t.gameObject.components)
            {
                if (c is T match)
                {
                    found.Add(match);
                }
            }
            foreach (Transform child in t.children)
            {
                Collect(child, found);
            }
        }
    }

    public class Behaviour : Component
    {
    }

    // Scripts: the frame loop sends their messages.
    public class MonoBehaviour : Behaviour
    {
        internal bool woken;
        internal bool started;
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject, new()
        {
            // Only constructs the object; Unity's CreateInstance also sends the new
            // ScriptableObject Awake and OnEnable.
            return new T();
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();

        public Transform transform { get; private set; }

        // Naming RectTransform among the components makes it the object's transform, as for UI objects.
        public GameObject(string name, params Type[] types)
        {
            this.name = name;
            transform = Array.IndexOf(types, typeof(RectTransform)) >= 0 ? new RectTransform() : new Transform();
            transform.gameObject = this;
            components.Add(transform);
            Engine.scene.Add(this);
            foreach (Type type in types)
            {
                if (type != typeof(RectTransform))
                {
                    AddComponent(type);
                }
            }
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            // RequireComponent attributes are not honoured here; Unity's AddComponent also adds
            // the components a type requires.
            var c = (Component)Activator.CreateInstance(type);
            c.gameObject = this;
            components.Add(c);
            // As Unity's serializer does, null public arrays, lists and strings start empty.
            foreach (var field in type.GetFields())
            {
                if (field.GetValue(c) != null)
                {
                    continue;
                }
                if (field.FieldType.IsArray)
                {
                    field.SetValue(c, Array.CreateInstance(field.FieldType.GetElementType(), 0));
                }
                else if (field.FieldType == typeof(string) || field.FieldType.IsGenericType && field.FieldType.GetGenericTypeDefinition() == typeof(List<>))
                {
                    field.SetValue(c, field.FieldType == typeof(string) ? "" : Activator.CreateInstance(field.FieldType));
                }
            }
            if (c is MonoBehaviour b)
            {
                Engine.behaviours.Add(b);
            }
            return c;
        }

        public T GetComponent<T>() where T : Component
        {
            foreach (Component c in components)
            {
                if (c is T found)
                {
                    return found;
                }
            }
            return null;
        }

        public static GameObject Find(string name)
        {
            // Matches the exact name of the first object added; Unity's Find skips inactive
            // objects and also accepts a path with '/'.
            return Engine.scene.Find(g => g.name == name);
        }
    }
}
