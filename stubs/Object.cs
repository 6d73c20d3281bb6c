// Stand-in for the Unity engine: objects, components and transforms, with only the members the game calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        internal bool mDestroyed;
        public virtual string name { get; set; }

        internal virtual bool IsAlive => !mDestroyed;

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || !a.IsAlive, bNull = b is null || !b.IsAlive;
            return aNull || bNull ? aNull == bNull : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object obj) => obj != null;
        public override bool Equals(object other) => other is Object o && this == o;
        public override int GetHashCode() => base.GetHashCode();

        // Clones a GameObject with its components and children, then calls Awake on the clone's behaviours.
        public static T Instantiate<T>(T original) where T : Object
        {
            // A component passed as original fails this cast, unlike Unity, which clones the
            // component's whole GameObject and returns the matching copy.
            GameObject clone = ((GameObject)(Object)original).CloneTree(null);
            clone.name = original.name + "(Clone)";
            clone.SetInScene(true);
            clone.AwakeTree();
            return (T)(Object)clone;
        }

        // The live components of that type on the scene's active objects
        public static T[] FindObjectsOfType<T>() where T : Object =>
            Engine.mObjects.Where(o => o.activeInHierarchy).SelectMany(o => o.mComponents.OfType<T>()).ToArray();

        public static void Destroy(Object obj, float delay = 0f)
        {
            // Destruction happens at once and no OnDestroy is called, unlike Unity, which defers
            // it to the end of the frame and calls OnDestroy.
            if (delay > 0f)
                Engine.Schedule(delay, () => Destroy(obj));
            else if (obj is GameObject go)
                go.DestroyTree();
            else if (obj is Component c && c.gameObject != null)
            {
                c.gameObject.mComponents.Remove(c);
                c.mDestroyed = true;
            }
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> mComponents = new List<Component>();
        internal bool mActive = true, mInScene = true;
        public string tag = "Untagged";
        public Transform transform { get; private set; }
        public GameObject gameObject => this;

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            SetTransform(components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform());
            Engine.mObjects.Add(this);
            foreach (Type type in components.Where(t => !typeof(Transform).IsAssignableFrom(t)))
                AddComponent(type);
        }

        void SetTransform(Transform t)
        {
            t.gameObject = this;
            transform = t;
            mComponents.Add(t);
        }

        public bool activeSelf => mActive;
        public bool activeInHierarchy => mInScene && mActive && !mDestroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>
        /// Only the flag changes, while Unity also calls OnEnable, OnDisable and, on first
        /// activation, Awake.
        /// </summary>
        public void SetActive(bool value) => mActive = value;

        public T GetComponent<T>()
        {
            foreach (Component c in mComponents)
                if (c is T found)
                    return found;
            return default;
        }
        public T[] GetComponents<T>() => mComponents.OfType<T>().ToArray();
        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        /// <summary>
        /// Awake is not called here, unlike Unity, where AddComponent on an active object calls it
        /// at once.
        /// </summary>
        public Component AddComponent(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type);
            c.gameObject = this;
            mComponents.Add(c);
            return c;
        }

        public static GameObject Find(string name) => Engine.mObjects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);

        // Calls the method of that name, of any access, on every behaviour of the object, with the value when it takes one.
        public void SendMessage(string methodName, object value = null)
        {
            // A method that no behaviour has is skipped silently, unlike Unity, whose default
            // SendMessage logs an error when nothing receives it.
            foreach (MonoBehaviour b in mComponents.OfType<MonoBehaviour>().ToList())
                b.Call(methodName, value);
        }

        internal GameObject CloneTree(Transform parent)
        {
            GameObject clone = new GameObject(name, transform.GetType()) { tag = tag, mActive = mActive };
            clone.transform.localPosition = transform.localPosition;
            clone.transform.localScale = transform.localScale;
            clone.transform.eulerAngles = transform.eulerAngles;
            clone.transform.mParent = parent;
            parent?.mChildren.Add(clone.transform);
            foreach (Component c in mComponents.Where(c => c != transform))
                clone.mComponents.Add(c.CloneFor(clone));
            foreach (Transform child in transform.mChildren)
                child.gameObject.CloneTree(clone.transform);
            return clone;
        }

        internal IEnumerable<GameObject> Tree() => new[] { this }.Concat(transform.mChildren.SelectMany(c => c.gameObject.Tree()));

        internal void SetInScene(bool value)
        {
            foreach (GameObject o in Tree())
                o.mInScene = value;
        }

        internal void AwakeTree()
        {
            foreach (GameObject o in Tree().Where(o => o.activeInHierarchy).ToList())
                foreach (MonoBehaviour b in o.mComponents.OfType<MonoBehaviour>().ToList())
                    b.DoAwake();
        }

        internal void DestroyTree()
        {
            foreach (GameObject o in Tree().ToList())
            {
                o.mDestroyed = true;
                Engine.mObjects.Remove(o);
            }
            transform.mParent?.mChildren.Remove(transform);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }
        internal override bool IsAlive => !mDestroyed && gameObject.IsAlive;

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        internal virtual Component CloneFor(GameObject owner)
        {
            Component c = (Component)MemberwiseClone();
            c.gameObject = owner;
            return c;
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool mAwoken, mStarted;

        internal void DoAwake()
        {
            if (mAwoken)
                return;
            mAwoken = true;
            Call("Awake", null);
        }

        internal void Call(string methodName, object value)
        {
            var method = Engine.Method(GetType(), methodName);
            if (method != null)
                method.Invoke(this, method.GetParameters().Length == 0 ? null : new[] { value });
        }

        internal override Component CloneFor(GameObject owner)
        {
            MonoBehaviour b = (MonoBehaviour)base.CloneFor(owner);
            b.mAwoken = b.mStarted = false;
            return b;
        }

        public void Invoke(string methodName, float time) => Engine.Schedule(time, () => Call(methodName, null), this);
        public void CancelInvoke() => Engine.mTimers.RemoveAll(t => t.Owner == this);

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine c = new Coroutine { Owner = this, Routine = routine };
            c.Step();
            return c;
        }
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour Owner;
        internal IEnumerator Routine;

        // Runs the routine to its next yield, then waits for the next frame or the time it asks for.
        internal void Step()
        {
            if (!Routine.MoveNext())
                return;
            // Any yielded value other than WaitForSeconds waits one frame, so a yielded nested
            // coroutine is not waited for as it is in Unity.
            float wait = Routine.Current is WaitForSeconds w ? w.mSeconds : 0f;
            Engine.Schedule(wait, Step, Owner, true);
        }
    }

    public sealed class WaitForSeconds
    {
        internal float mSeconds;
        public WaitForSeconds(float seconds) => mSeconds = seconds;
    }

    public class Transform : Component
    {
        internal Transform mParent;
        internal readonly List<Transform> mChildren = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        public Vector3 eulerAngles;

        public Transform parent => mParent;
        public Transform GetChild(int index) => mChildren[index];

        // Plain hierarchy: a child's position is its parent's plus its local position.
        public Vector3 position
        {
            get => mParent == null ? localPosition : mParent.position + localPosition;
            set => localPosition = mParent == null ? value : value - mParent.position;
        }

        public Vector3 right
        {
            get
            {
                // Only the z angle counts and the parent's rotation is ignored, unlike Unity,
                // where right follows the full world rotation.
                float angle = eulerAngles.z * Mathf.Deg2Rad;
                return new Vector3(MathF.Cos(angle), MathF.Sin(angle), 0f);
            }
        }
        public Vector3 up => new Vector3(-right.y, right.x, 0f);

        public void SetParent(Transform newParent)
        {
            Vector3 world = position;
            mParent?.mChildren.Remove(this);
            mParent = newParent;
            newParent?.mChildren.Add(this);
            position = world;
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 anchoredPosition
        {
            // This is simply the local position, while in Unity it is measured from the anchors'
            // reference point.
            get => localPosition;
            set => localPosition = new Vector3(value.x, value.y, localPosition.z);
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }
}
