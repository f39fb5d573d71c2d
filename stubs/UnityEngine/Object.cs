/*
 * A stand-in for the Unity engine (the engine itself is not rebuilt): objects, components and the
 * transform hierarchy, written from what the game's scripts call. A transform keeps its world
 * position as it is set (a parent's move does not carry its children) and its local scale; an
 * object counts as collapsed when its own x or y scale, or a parent's, is zero.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>Marks a private field that the scene sets and that Instantiate copies.</summary>
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    public class Object
    {
        internal bool destroyed;

        public string name { get; set; }

        // A destroyed object compares equal to null, as in the engine.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = ReferenceEquals(a, null) || a.destroyed;
            bool bNull = ReferenceEquals(b, null) || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        public override bool Equals(object other) => ReferenceEquals(this, other);

        public override int GetHashCode() => base.GetHashCode();

        /// <summary>Destroyed at the end of the frame.</summary>
        public static void Destroy(Object obj)
        {
            if (obj != null) Player.pendingDestroy.Add(obj);
        }

        public static void DestroyImmediate(Object obj) => Player.DestroyNow(obj);

        public static void DontDestroyOnLoad(Object target) { }

        /// <summary>Copies the object, its children and each component's public and [SerializeField] fields.</summary>
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation, Transform parent)
        {
            GameObject clone = Copy(original, parent, original.name + "(Clone)");
            clone.transform.position = position;
            clone.Wake();
            return clone;
        }

        static GameObject Copy(GameObject original, Transform parent, string name)
        {
            var copy = new GameObject(name, original.transform is RectTransform ? new[] { typeof(RectTransform) } : Type.EmptyTypes);
            copy.active = original.active;
            copy.transform.SetParent(parent, false);
            copy.transform.position = original.transform.position;
            copy.transform.localScale = original.transform.localScale;
            foreach (Component component in original.components.Where(c => !(c is Transform)))
            {
                var added = (Component)Activator.CreateInstance(component.GetType(), true);
                for (Type t = component.GetType(); t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (f.IsPublic || f.IsDefined(typeof(SerializeField))) f.SetValue(added, f.GetValue(component));
                    }
                }
                copy.Attach(added);
            }
            foreach (Transform child in original.transform.children)
            {
                Copy(child.gameObject, copy.transform, child.gameObject.name);
            }
            return copy;
        }
    }

    public class GameObject : Object
    {
        internal static List<GameObject> all = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true;

        public Transform transform { get; }

        /// <summary>Passing typeof(RectTransform) makes a UI object; other types are added as components.</summary>
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            transform = components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
            all.Add(this);
            Attach(transform);
            foreach (Type type in components.Where(t => t != typeof(RectTransform)))
            {
                AddComponent(type);
            }
        }

        public bool activeSelf => active;

        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            active = value;
            Wake();
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        /// <summary>Itself first, then its active children.</summary>
        public T GetComponentInChildren<T>()
        {
            T found = GetComponent<T>();
            foreach (Transform child in transform.children.Where(c => c.gameObject.active))
            {
                if (found != null) break;
                found = child.gameObject.GetComponentInChildren<T>();
            }
            return found;
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        internal Component AddComponent(Type type)
        {
            var component = (Component)Activator.CreateInstance(type, true);
            Attach(component);
            Wake();
            return component;
        }

        internal void Attach(Component component)
        {
            component.gameObject = this;
            components.Add(component);
            if (component is MonoBehaviour behaviour) Player.behaviours.Add(behaviour);
        }

        /// <summary>Awake for each behaviour that is active in the hierarchy for the first time.</summary>
        internal void Wake()
        {
            if (!activeInHierarchy) return;
            foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour>().Where(b => !b.awoken).ToList())
            {
                behaviour.awoken = true;
                behaviour.Call("Awake");
            }
            foreach (Transform child in transform.children.ToList())
            {
                child.gameObject.Wake();
            }
        }

        /// <summary>An active object of that name, or null.</summary>
        public static GameObject Find(string name) => all.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
    }

    public class Behaviour : Component { }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool started;
        static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>Runs to the first yield now; `yield return null` resumes on the next frame.</summary>
        public void StartCoroutine(IEnumerator routine)
        {
            if (routine.MoveNext()) Player.coroutines.Add(routine);
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            Player.invokes.Add(new Player.Invoke { owner = this, method = methodName, next = Time.now + time, rate = repeatRate });
        }

        public void CancelInvoke(string methodName)
        {
            Player.invokes.RemoveAll(i => i.owner == this && i.method == methodName);
        }

        /// <summary>Calls a parameterless method by name, private ones too, if the class has it.</summary>
        internal void Call(string name)
        {
            if (!methods.TryGetValue((GetType(), name), out MethodInfo method))
            {
                method = GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes);
                methods[(GetType(), name)] = method;
            }
            try
            {
                method?.Invoke(this, null);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException);
            }
        }
    }

    public class Transform : Component, IEnumerable
    {
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 position { get; set; }

        public Vector3 localScale { get; set; } = new Vector3(1f, 1f, 1f);

        public Transform parent { get; private set; }

        /// <summary>Makes this the last child of the new parent; positions are kept as they are.</summary>
        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            parent?.children.Remove(this);
            parent = newParent;
            newParent?.children.Add(this);
            gameObject.Wake();
        }

        /// <summary>A direct child of that name, active or not.</summary>
        public Transform Find(string childName) => children.FirstOrDefault(c => c.gameObject.name == childName);

        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();

        internal bool collapsed => localScale.x == 0f || localScale.y == 0f || (parent != null && parent.collapsed);
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta { get; set; }
    }
}
