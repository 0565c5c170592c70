// Stand-in for the game engine (UnityEngine): objects, components and transforms, plain.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        string objectName = "";
        internal bool destroyed;

        public string name { get => NameOf(); set => Rename(value); }
        internal virtual string NameOf() => objectName;
        internal virtual void Rename(string value) => objectName = value;

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
            if (aNull || bNull) return aNull && bNull;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => other is Object o ? this == o : other is null && destroyed;
        public override int GetHashCode() => base.GetHashCode();
        public static implicit operator bool(Object o) => o != null;

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            GameObject source = original as GameObject ?? (original as Component).gameObject;
            GameObject copy = Cloner.Copy(source);
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            copy.name = source.name + "(Clone)";
            if (copy.activeSelf && !Engine.loading) Engine.AwakeTree(copy);
            return copy as T ?? copy.GetComponent(original.GetType()) as T;
        }

        public static void Destroy(Object obj)
        {
            // Destruction takes effect at once here and sends no OnDestroy; Unity destroys the
            // object after the current Update loop and calls OnDestroy on its scripts.
            if (obj is GameObject go) Engine.DestroyTree(go);
            else if (obj is Component c) { c.destroyed = true; c.gameObject.components.Remove(c); }
        }
    }

    public sealed class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        internal bool prefab;
        bool active = true;
        public string tag = "Untagged";
        public Transform transform { get; internal set; }
        public GameObject gameObject => this;

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform();
            Attach(transform);
            Engine.objects.Add(this);
        }

        internal GameObject() { }

        internal void Attach(Component c)
        {
            c.gameObject = this;
            components.Add(c);
        }

        internal void SetActiveSilently(bool value) => active = value;
        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (active == value) return;
            bool was = activeInHierarchy;
            active = value;
            if (was && !value) Engine.StopTree(this);
            if (!was && activeInHierarchy && !Engine.loading) Engine.AwakeTree(this);
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();
        internal Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType);

        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T();
            Attach(c);
            if (activeInHierarchy && !Engine.loading && !prefab) Engine.Awake(c);
            return c;
        }

        // Calls the named method on every script of this object, as the engine's SendMessage does.
        public void SendMessage(string methodName)
        {
            // A name that no script defines is skipped silently; Unity's SendMessage logs an error
            // by default when there is no receiver.
            foreach (MonoBehaviour mb in components.OfType<MonoBehaviour>().ToList())
                Engine.Call(mb, methodName);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
        internal override string NameOf() => gameObject.name;
        internal override void Rename(string value) => gameObject.name = value;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        internal virtual Component CloneFor(GameObject owner)
        {
            // MemberwiseClone copies every field, private and non-serialized ones included, and
            // leaves reference-type fields such as lists shared with the source; Unity's
            // Instantiate copies only serialized data.
            Component c = (Component)MemberwiseClone();
            owner.Attach(c);
            return c;
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        internal override Component CloneFor(GameObject owner)
        {
            MonoBehaviour c = (MonoBehaviour)base.CloneFor(owner);
            c.awoken = c.started = false;
            return c;
        }

        public Coroutine StartCoroutine(System.Collections.IEnumerator routine) => Engine.StartCoroutine(this, routine);
        public Coroutine StartCoroutine(string methodName) =>
            Engine.StartCoroutine(this, (System.Collections.IEnumerator)Engine.Find(GetType(), methodName).Invoke(this, null), methodName);
        /// <summary>Stops the coroutines started by this method name.</summary>
        public void StopCoroutine(string methodName) => Engine.coroutines.RemoveAll(c => c.owner == this && c.name == methodName);
        public void StopAllCoroutines() => Engine.coroutines.RemoveAll(c => c.owner == this);

        public void Invoke(string methodName, float time) => Engine.invokes.Add(new Engine.Invocation { owner = this, method = methodName, at = Time.now + time, rate = -1 });
        public void InvokeRepeating(string methodName, float time, float repeatRate) => Engine.invokes.Add(new Engine.Invocation { owner = this, method = methodName, at = Time.now + time, rate = repeatRate });
        public void CancelInvoke(string methodName) => Engine.invokes.RemoveAll(i => i.owner == this && i.method == methodName);

        public static void print(object message) => Debug.Log(message);
    }

    public class Transform : Component, System.Collections.IEnumerable
    {
        Vector3 local;
        Quaternion localRotation = Quaternion.identity;
        Transform parentTransform;
        internal List<Transform> children = new List<Transform>();
        public Vector3 localScale = Vector3.one;

        internal override Component CloneFor(GameObject owner)
        {
            Transform t = (Transform)MemberwiseClone();
            t.children = new List<Transform>();
            t.parentTransform = null;
            owner.transform = t;
            owner.Attach(t);
            return t;
        }

        public Vector3 localPosition { get => local; set => local = value; }
        public Vector3 position
        {
            // World position is the parent's world position plus localPosition, ignoring the
            // parent's rotation and scale; Unity applies both.
            get => parentTransform == null ? local : parentTransform.position + local;
            set => local = parentTransform == null ? value : value - parentTransform.position;
        }
        public Quaternion rotation
        {
            get => parentTransform == null ? localRotation : parentTransform.rotation * localRotation;
            set => localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value;
        }
        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value.x, value.y, value.z); }

        public Transform parent
        {
            get => parentTransform;
            set
            {
                Vector3 world = position;
                Quaternion worldRotation = rotation;
                bool was = gameObject.activeInHierarchy;
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
                position = world;
                rotation = worldRotation;
                if (was && !gameObject.activeInHierarchy) Engine.StopTree(gameObject);
                if (!was && gameObject.activeInHierarchy && !Engine.loading) Engine.AwakeTree(gameObject);
            }
        }

        internal void AttachTo(Transform newParent)
        {
            parentTransform = newParent;
            newParent.children.Add(this);
        }

        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        public System.Collections.IEnumerator GetEnumerator() => children.ToList().GetEnumerator();
        /// <summary>
        /// Only direct children are matched, by exact name; Unity's Find also accepts a
        /// slash-separated path to deeper descendants.
        /// </summary>
        public Transform Find(string childName) => children.FirstOrDefault(c => c.name == childName);

        public void Translate(Vector3 translation) => position += rotation * translation;
        public void Translate(float x, float y, float z) => Translate(new Vector3(x, y, z));
    }

    static class Cloner
    {
        // Deep copy of a hierarchy; references to objects inside the copied hierarchy point at the copies.
        public static GameObject Copy(GameObject source)
        {
            var map = new Dictionary<Object, Object>();
            GameObject root = CopyTree(source, map);
            foreach (Component copy in map.Values.OfType<Component>())
                for (Type t = copy.GetType(); t != typeof(Component); t = t.BaseType)
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                            if (typeof(Object).IsAssignableFrom(f.FieldType) && f.GetValue(copy) is Object o && map.TryGetValue(o, out Object mapped))
                                f.SetValue(copy, mapped);
            return root;
        }

        static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map)
        {
            var go = new GameObject(source.name) { tag = source.tag };
            go.components.Clear();
            go.SetActiveSilently(source.activeSelf);
            map[source] = go;
            foreach (Component c in source.components) map[c] = c.CloneFor(go);
            foreach (Transform child in source.transform.children.ToList())
            {
                GameObject childCopy = CopyTree(child.gameObject, map);
                childCopy.transform.AttachTo(go.transform);
            }
            return go;
        }
    }
}
