// Stand-in for Unity's engine: GameObject, a named, tagged node holding components and children (through its Transform).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum SendMessageOptions
    {
        RequireReceiver = 0,
        DontRequireReceiver = 1
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool dontDestroyOnLoad;
        internal bool isAssetRoot;
        bool activeSelfFlag = true;
        string objectTag = "Untagged";
        readonly Transform ownTransform;

        public GameObject(string name)
        {
            this.name = name;
            ownTransform = new Transform();
            AttachComponent(ownTransform);
            Engine.RegisterObject(this);
        }

        public Transform transform { get { return ownTransform; } }

        public GameObject gameObject { get { return this; } }

        /// <summary>
        /// Any string is accepted as a tag here, whereas Unity rejects a tag that is not defined in
        /// its tag manager with a UnityException.
        /// </summary>
        public string tag
        {
            get { return objectTag; }
            set { objectTag = value; }
        }

        public bool CompareTag(string tag) { return objectTag == tag; }

        public bool activeSelf { get { return activeSelfFlag; } }

        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = ownTransform; (object)t != null; t = t.parent)
                    if (!t.gameObject.activeSelfFlag)
                        return false;
                return !destroyed;
            }
        }

        // True for a prefab made with Engine.NewPrefab and everything under it.
        internal bool IsAsset { get { return ownTransform.root.gameObject.isAssetRoot; } }

        public void SetActive(bool value)
        {
            // A destroyed object silently ignores SetActive here, whereas Unity throws a
            // MissingReferenceException when a destroyed GameObject is used.
            if (activeSelfFlag == value || destroyed)
                return;
            activeSelfFlag = value;
            Engine.RefreshHierarchy(this);
        }

        internal void SetActiveRaw(bool value)
        {
            activeSelfFlag = value;
        }

        internal void AttachComponent(Component c)
        {
            c.owner = this;
            components.Add(c);
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type componentType)
        {
            foreach (object attribute in componentType.GetCustomAttributes(typeof(RequireComponent), true))
            {
                RequireComponent required = (RequireComponent)attribute;
                foreach (Type needed in required.Types)
                    if (needed != null && (object)GetComponent(needed) == null)
                        AddComponent(needed);
            }
            Component c = (Component)Activator.CreateInstance(componentType, true);
            AttachComponent(c);
            Engine.ComponentAdded(c);
            MonoBehaviour mb = c as MonoBehaviour;
            if ((object)mb != null)
                Engine.Refresh(mb);
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
                if (c is T)
                    return (T)(object)c;
            return default(T);
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
                if (type.IsInstanceOfType(c))
                    return c;
            return null;
        }

        public T[] GetComponents<T>()
        {
            List<T> found = new List<T>();
            foreach (Component c in components)
                if (c is T)
                    found.Add((T)(object)c);
            return found.ToArray();
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            List<T> found = new List<T>();
            CollectInChildren(ownTransform, includeInactive, found);
            return found.ToArray();
        }

        static void CollectInChildren<T>(Transform t, bool includeInactive, List<T> found)
        {
            if (!includeInactive && !t.gameObject.activeInHierarchy)
                return;
            foreach (Component c in t.gameObject.components)
                if (c is T)
                    found.Add((T)(object)c);
            for (int i = 0; i < t.childCount; i++)
                CollectInChildren(t.GetChild(i), includeInactive, found);
        }

        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            if (!Messages.Send(this, methodName, value) && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        public static GameObject Find(string name)
        {
            bool isPath = name.IndexOf('/') >= 0;
            foreach (GameObject go in Engine.SceneObjects())
            {
                if (!go.activeInHierarchy)
                    continue;
                if (!isPath && go.name == name)
                    return go;
                if (isPath && MatchesPath(go.transform, name))
                    return go;
            }
            return null;
        }

        static bool MatchesPath(Transform t, string path)
        {
            bool rooted = path.StartsWith("/");
            string[] parts = path.Trim('/').Split('/');
            for (int i = parts.Length - 1; i >= 0; i--)
            {
                if (t == null || t.name != parts[i])
                    return false;
                t = t.parent;
            }
            return !rooted || t == null;
        }

        /// <summary>
        /// A tag that no object carries gives null here even when that tag is undefined, whereas
        /// Unity throws a UnityException for an undefined tag.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag)
        {
            foreach (GameObject go in Engine.objects)
                if (go.objectTag == tag && Engine.IsSceneObject(go) && go.activeInHierarchy)
                    return go;
            return null;
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            List<GameObject> found = new List<GameObject>();
            foreach (GameObject go in Engine.objects)
                if (go.objectTag == tag && Engine.IsSceneObject(go) && go.activeInHierarchy)
                    found.Add(go);
            return found.ToArray();
        }
    }
}
