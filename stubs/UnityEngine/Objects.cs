// Stand-in for the Unity engine (not rebuilt): objects, components and transforms, as far as the
// Quatabex scripts use them. Children and components that a script reaches by index, name or type
// are made on first use: they stand in for what the scenes and prefabs held.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Imitates Unity's objects, components and transforms; objects register in PlayerLoop's root
    /// list, and Instantiate, Destroy and activation are handed to PlayerLoop.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute { }

    public class Object
    {
        private string objectName = "";
        internal bool destroyed;

        public virtual string name { get => objectName; set => objectName = value; }

        public static implicit operator bool(Object o) => o is not null && !o.destroyed;

        public static GameObject Instantiate(GameObject original)
        {
            var copy = original.Clone(null);
            PlayerLoop.Activate(copy);
            return copy;
        }

        public static void Destroy(Object obj) => PlayerLoop.destroyQueue.Add(obj);

        public static void DontDestroyOnLoad(Object target)
        {
            var t = (target as GameObject ?? ((Component)target).gameObject).transform;
            while (t.parent != null) t = t.parent;
            PlayerLoop.kept.Add(t.gameObject);
        }

        public static T FindObjectOfType<T>() where T : Object => (T)(Object)PlayerLoop.FindActive(typeof(T));
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name) : this(name, true) { }

        internal GameObject(string name, bool sceneRoot)
        {
            this.name = name;
            // Every object gets a RectTransform here, where Unity gives non-UI objects a plain
            // Transform.
            transform = new RectTransform { gameObject = this };
            components.Add(transform);
            if (sceneRoot) PlayerLoop.roots.Add(this);
        }

        public Transform transform { get; }
        public GameObject gameObject => this;
        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (activeSelf == value) return;
            bool was = activeInHierarchy;
            activeSelf = value;
            if (was != activeInHierarchy)
            {
                if (value) PlayerLoop.Activate(this);
                else PlayerLoop.Deactivate(this);
            }
        }

        /// <summary>
        /// Only the object's own name is compared here, while Unity's Find also accepts a
        /// slash-separated path.
        /// </summary>
        public static GameObject Find(string name) => PlayerLoop.SceneObjects().FirstOrDefault(g => g.name == name && g.activeInHierarchy);

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));

        /// <summary>
        /// A missing component is added and returned in this stub, while Unity's GetComponent gives
        /// null.
        /// </summary>
        public Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType) ?? AddComponent(type);

        public T[] GetComponents<T>() => components.OfType<T>().ToArray();

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type);
            c.gameObject = this;
            components.Add(c);
            if (c is MonoBehaviour && PlayerLoop.InScene(this) && activeInHierarchy) PlayerLoop.Activate(this);
            return c;
        }

        internal GameObject Clone(Transform parent)
        {
            var copy = new GameObject(parent == null ? name + "(Clone)" : name, parent == null);
            copy.activeSelf = activeSelf;
            ((RectTransform)copy.transform).CopyFrom((RectTransform)transform);
            foreach (var c in components.Where(c => c is not Transform))
            {
                var k = c.CloneFor(copy);
                copy.components.Add(k);
            }
            foreach (var child in transform.children) child.gameObject.Clone(copy.transform);
            if (parent != null) copy.transform.SetParent(parent);
            return copy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }

        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T[] GetComponents<T>() => gameObject.GetComponents<T>();

        internal virtual Component CloneFor(GameObject owner)
        {
            var k = (Component)MemberwiseClone();
            k.gameObject = owner;
            return k;
        }
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// Setting enabled in this stub calls neither OnEnable nor OnDisable, unlike Unity.
        /// </summary>
        public bool enabled { get; set; } = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, onEnabled, started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var c = new Coroutine(this, routine);
            PlayerLoop.coroutines.Add(c);
            c.Step();
            return c;
        }

        public void StopCoroutine(Coroutine routine) => routine.done = true;

        public void StopAllCoroutines() => PlayerLoop.coroutines.ForEach(c => { if (c.owner == this) c.done = true; });

        internal override Component CloneFor(GameObject owner)
        {
            var k = (MonoBehaviour)base.CloneFor(owner);
            k.awoken = k.onEnabled = k.started = false;
            return k;
        }
    }

    public class Transform : Component, IEnumerable
    {
        internal readonly List<Transform> children = new List<Transform>();

        public Transform parent { get; private set; }
        public int childCount => children.Count;
        public Vector3 localPosition { get; set; }
        public Vector3 localScale { get; set; } = Vector3.one;
        public Quaternion rotation { get; set; } = Quaternion.identity;

        /// <summary>
        /// The parent's rotation and scale are ignored here; Unity's world position applies them.
        /// </summary>
        public Vector3 position
        {
            get => parent == null ? localPosition : parent.position + localPosition;
            set => localPosition = parent == null ? value : value - parent.position;
        }

        public void SetPositionAndRotation(Vector3 position, Quaternion rotation)
        {
            this.position = position;
            this.rotation = rotation;
        }

        /// <summary>
        /// An index past the end creates new children in this stub, where Unity throws.
        /// </summary>
        public Transform GetChild(int index)
        {
            while (children.Count <= index) new GameObject(children.Count.ToString(), false).transform.SetParent(this);
            return children[index];
        }

        /// <summary>
        /// A missing child is created and returned in this stub, where Unity returns null.
        /// </summary>
        public Transform Find(string n)
        {
            var found = children.FirstOrDefault(c => c.name == n);
            if (found != null) return found;
            var made = new GameObject(n, false).transform;
            made.SetParent(this);
            return made;
        }

        public void SetParent(Transform p)
        {
            if (parent != null) parent.children.Remove(this);
            else PlayerLoop.roots.Remove(gameObject);
            parent = p;
            if (p != null) p.children.Add(this);
            else PlayerLoop.roots.Add(gameObject);
        }

        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta { get; set; }
        public Vector2 anchoredPosition { get; set; }
        public Rect rect => new Rect(-sizeDelta.x / 2, -sizeDelta.y / 2, sizeDelta.x, sizeDelta.y);

        internal void CopyFrom(RectTransform t)
        {
            localPosition = t.localPosition;
            localScale = t.localScale;
            rotation = t.rotation;
            sizeDelta = t.sizeDelta;
            anchoredPosition = t.anchoredPosition;
        }
    }

    public static class RectTransformUtility
    {
        /// <summary>
        /// The camera, rotation and scale are ignored and the result is always true; Unity projects
        /// through the camera and can return false.
        /// </summary>
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            localPoint = screenPoint - (Vector2)rect.position;
            return true;
        }
    }
}
