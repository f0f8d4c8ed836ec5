// Stand-in for the Unity 3 engine (UnityEngine.dll): Object, GameObject, Component, Transform and
// MonoBehaviour. Nothing is drawn; objects live in one scene list that Player runs frame by frame.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name = string.Empty;
        internal bool destroyed;

        // As in Unity, a destroyed object compares equal to null.
        public static bool operator ==(Object a, Object b)
        {
            bool goneA = (object)a == null || a.destroyed;
            bool goneB = (object)b == null || b.destroyed;
            if (goneA || goneB)
            {
                return goneA && goneB;
            }
            return (object)a == (object)b;
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object o)
        {
            return o != null;
        }

        public override bool Equals(object o)
        {
            return ReferenceEquals(this, o);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public static void Destroy(Object obj)
        {
            Player.Destroy(obj);
        }

        public static void DestroyObject(Object obj)
        {
            Player.Destroy(obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject;
            if (go == null)
            {
                go = ((Component)target).gameObject;
            }
            go.kept = true;
        }

        public static Object Instantiate(Object original)
        {
            // Only a GameObject can be copied in this stub, and any other Object fails the cast;
            // Unity's Instantiate also takes a component, copying its whole GameObject and
            // returning the matching component.
            return ((GameObject)original).Copy(null);
        }
    }

    public sealed class GameObject : Object
    {
        public string tag = "Untagged";
        public int layer;
        public Transform transform;
        internal List<Component> components = new List<Component>();
        internal bool kept;
        internal bool inScene;
        private bool activeSelf = true;

        public GameObject(string name) : this(name, true)
        {
        }

        internal GameObject(string name, bool inScene)
        {
            this.name = name;
            this.inScene = inScene;
            transform = new Transform();
            transform.gameObject = this;
            components.Add(transform);
            if (inScene)
            {
                Player.objects.Add(this);
            }
        }

        // Unity 3: the object's own flag; a parent's flag hides no child.
        public bool active
        {
            get { return activeSelf; }
            set
            {
                if (activeSelf == value)
                {
                    return;
                }
                activeSelf = value;
                if (inScene && !destroyed)
                {
                    foreach (Component c in components.ToArray())
                    {
                        if (c is MonoBehaviour)
                        {
                            ((MonoBehaviour)c).Call(value ? "OnEnable" : "OnDisable");
                        }
                    }
                }
            }
        }

        public GameObject gameObject { get { return this; } }
        public Renderer renderer { get { return GetComponent<Renderer>(); } }
        public Camera camera { get { return GetComponent<Camera>(); } }
        public Collider collider { get { return GetComponent<Collider>(); } }
        public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        // Awake runs at once, then OnEnable when the object is active.
        public Component AddComponent(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type);
            Attach(c);
            return c;
        }

        private void Attach(Component c)
        {
            c.gameObject = this;
            components.Add(c);
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null && inScene)
            {
                mb.Call("Awake");
                if (activeSelf)
                {
                    mb.Call("OnEnable");
                }
            }
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
            {
                if (!c.destroyed && type.IsInstanceOfType(c))
                {
                    return c;
                }
            }
            return null;
        }

        public T GetComponent<T>() where T : Component
        {
            return (T)GetComponent(typeof(T));
        }

        // Calls the method by name on every script of the object, with the value when it takes one.
        public void SendMessage(string methodName, object value = null)
        {
            // A method name that no script defines is silently ignored in this stub, while Unity's
            // SendMessage with its default options logs an error when nothing receives it.
            foreach (Component c in components.ToArray())
            {
                if (c is MonoBehaviour && !c.destroyed)
                {
                    ((MonoBehaviour)c).Call(methodName, value);
                }
            }
        }

        // Of several active objects with the name, the newest.
        public static GameObject Find(string name)
        {
            for (int i = Player.objects.Count - 1; i >= 0; i--)
            {
                GameObject go = Player.objects[i];
                if (go.activeSelf && go.name == name)
                {
                    return go;
                }
            }
            return null;
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            return Player.objects.FindAll(go => go.activeSelf && go.tag == tag).ToArray();
        }

        // A copy of the object, its components (field by field) and its children, in the scene.
        internal GameObject Copy(Transform parent)
        {
            GameObject go = new GameObject(parent == null ? name + "(Clone)" : name);
            go.tag = tag;
            go.layer = layer;
            go.activeSelf = activeSelf;
            go.transform.localPosition = transform.localPosition;
            go.transform.localScale = transform.localScale;
            if (parent != null)
            {
                go.transform.parentT = parent;
                parent.children.Add(go.transform);
            }
            foreach (Component c in components.ToArray())
            {
                if (!(c is Transform) && !c.destroyed)
                {
                    go.Attach(c.Clone());
                }
            }
            foreach (Transform child in transform.children.ToArray())
            {
                child.gameObject.Copy(go.transform);
            }
            return go;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;

        public Transform transform { get { return gameObject.transform; } }
        public Renderer renderer { get { return gameObject.renderer; } }
        public Camera camera { get { return gameObject.camera; } }
        public Collider collider { get { return gameObject.collider; } }
        public Rigidbody rigidbody { get { return gameObject.rigidbody; } }

        public Component GetComponent(Type type)
        {
            return gameObject.GetComponent(type);
        }

        public T GetComponent<T>() where T : Component
        {
            return gameObject.GetComponent<T>();
        }

        internal Component Clone()
        {
            // A shallow field copy, so lists and references to other objects are shared with the
            // original; Unity's Instantiate copies serialized fields and points references inside
            // the copied hierarchy at the copies.
            Component c = (Component)MemberwiseClone();
            c.destroyed = false;
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null)
            {
                mb.started = false;
            }
            return c;
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class Transform : Component
    {
        public Vector3 localPosition;
        public Vector3 localScale = new Vector3(1, 1, 1);
        internal Transform parentT;
        internal List<Transform> children = new List<Transform>();

        public Vector3 position
        {
            // World position is the parent's position plus the local one, with no rotation or
            // scale; Unity also applies the parent's rotation and scale.
            get { return parentT == null ? localPosition : parentT.position + localPosition; }
            set { localPosition = parentT == null ? value : value - parentT.position; }
        }

        // Keeps the world position, as Unity does.
        public Transform parent
        {
            get { return parentT; }
            set
            {
                Vector3 p = position;
                if (parentT != null)
                {
                    parentT.children.Remove(this);
                }
                parentT = value;
                if (value != null)
                {
                    value.children.Add(this);
                }
                position = p;
            }
        }

        public int childCount { get { return children.Count; } }

        public int GetChildCount()
        {
            return children.Count;
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        // Direct children only, inactive ones too.
        public Transform Find(string name)
        {
            // Matches a direct child's name only; Unity's Transform.Find also takes paths such as
            // "a/b" to reach deeper descendants.
            return children.Find(t => t.gameObject.name == name);
        }

        public Transform FindChild(string name)
        {
            return Find(name);
        }

        public void Translate(float x, float y, float z)
        {
            position = position + new Vector3(x, y, z);
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        public void Invoke(string methodName, float time)
        {
            Player.invokes.Add(new Player.Pending { target = this, method = methodName, due = Time.time + time });
        }

        public static void print(object message)
        {
            Debug.Log(message);
        }

        // Calls the script's own method of that name, public or not, as the engine's messages do. What it throws
        // is logged, and the caller goes on, as the engine does.
        internal void Call(string method, object arg = null)
        {
            for (Type t = GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
            {
                MethodInfo m = t.GetMethod(method, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly);
                if (m == null)
                {
                    continue;
                }
                try
                {
                    m.Invoke(this, m.GetParameters().Length == 0 ? null : new object[] { arg });
                }
                catch (TargetInvocationException e)
                {
                    Debug.Log(e.InnerException);
                }
                return;
            }
        }
    }
}
