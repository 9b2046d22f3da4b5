// Stand-in for Unity's engine: Component, the base of everything attached to a GameObject.
using System;

namespace UnityEngine
{
    /// <summary>
    /// Unlike Unity's Component, this stub offers no GetComponentInChildren, GetComponentInParent,
    /// GetComponentsInParent or SendMessage.
    /// </summary>
    public class Component : Object
    {
        internal GameObject owner;

        public GameObject gameObject { get { return owner; } }

        public Transform transform { get { return (object)owner == null ? null : owner.transform; } }

        public override string name
        {
            get { return (object)owner == null ? base.name : owner.name; }
            set { if ((object)owner == null) base.name = value; else owner.name = value; }
        }

        public string tag
        {
            get { return owner.tag; }
            set { owner.tag = value; }
        }

        public bool CompareTag(string tag) { return owner.CompareTag(tag); }

        public T GetComponent<T>() { return owner.GetComponent<T>(); }

        public Component GetComponent(Type type) { return owner.GetComponent(type); }

        public T[] GetComponents<T>() { return owner.GetComponents<T>(); }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return owner.GetComponentsInChildren<T>(includeInactive); }
    }
}
