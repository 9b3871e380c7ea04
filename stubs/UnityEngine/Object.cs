// Stand-in for the Unity engine: objects, components, the hierarchy and the scripts' base class.
// Only what the game's scripts and the host call is here.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        internal virtual bool Alive => !destroyed;

        // Unity's equality: a destroyed object equals null and is false in a test.
        public static implicit operator bool(Object obj) => !ReferenceEquals(obj, null) && obj.Alive;
        public static bool operator ==(Object a, Object b) => !((bool)a || (bool)b) || ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);

        public override string ToString() => name;

        // Destroys the object after the delay in scaled time, at the end of the frame at the earliest.
        public static void Destroy(Object obj, float t = 0) => Engine.Schedule(t, null, false, () => DestroyImmediate(obj));

        public static void DestroyImmediate(Object obj)
        {
            if (obj is GameObject gameObject)
                gameObject.Remove();
            else if (obj)
                obj.destroyed = true;
        }

        public static T FindObjectOfType<T>() where T : Object =>
            Engine.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.GetComponents<T>()).FirstOrDefault();
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public readonly Transform transform;
        readonly List<Component> components = new List<Component>();
        bool active = true;

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);
        public AudioSource audio => GetComponent<AudioSource>();

        public void SetActive(bool value)
        {
            bool was = activeInHierarchy;
            active = value;
            if (was != activeInHierarchy)
                Engine.Activation(this, value);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this, name = name };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();

        // Only active objects are found, as in Unity.
        public static GameObject Find(string name) => Engine.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
        public static GameObject FindGameObjectWithTag(string tag) => Engine.objects.FirstOrDefault(o => o.tag == tag && o.activeInHierarchy);

        // Calls the named method on each script of this object, as the engine does with its messages.
        public void SendMessage(string methodName, object value)
        {
            foreach (var script in GetComponents<MonoBehaviour>())
                Engine.Call(script, methodName, value);
        }

        internal void Remove()
        {
            if (destroyed)
                return;
            foreach (Transform child in transform)
                child.gameObject.Remove();
            destroyed = true;
            transform.parent = null;
            Engine.objects.Remove(this);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;

        internal override bool Alive => !destroyed && gameObject.Alive;

        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    /// <summary>
    /// Position only, with no rotation or scale: a child's position is its parent's plus its own
    /// offset, and a new parent keeps the world position.
    /// </summary>
    public class Transform : Component, IEnumerable
    {
        Transform parentTransform;
        readonly List<Transform> children = new List<Transform>();
        Vector3 localPosition;

        public Vector3 position
        {
            get => parentTransform is null ? localPosition : parentTransform.position + localPosition;
            set => localPosition = parentTransform is null ? value : value - parentTransform.position;
        }

        public Transform parent
        {
            get => parentTransform;
            set
            {
                var world = position;
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
                position = world;
            }
        }

        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();
    }

    public class MonoBehaviour : Component
    {
        internal bool awake, started;

        public static void print(object message) => Debug.Log(message);

        // Runs after the delay in scaled time, even on an inactive object, unless it is destroyed.
        public void Invoke(string methodName, float time) => Engine.Schedule(time, this, false, () => Engine.Call(this, methodName), methodName);

        public void CancelInvoke(string methodName) => Engine.Cancel(this, methodName);

        public void StartCoroutine(string methodName) => StartCoroutine((IEnumerator)Engine.Call(this, methodName));

        // Runs to the first yield at once; deactivating or destroying the object stops it.
        public void StartCoroutine(IEnumerator routine)
        {
            if (gameObject.activeInHierarchy)
                Engine.Step(this, routine);
            else
                Debug.Log("Coroutine couldn't be started because " + name + " is inactive");
        }
    }
}
