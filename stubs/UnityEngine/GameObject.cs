// Stand-in for the Unity engine's GameObject: components, activation with Awake/OnEnable/OnDisable,
// hierarchy searches in hierarchy order, Find, SendMessage and the legacy component properties.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> Components = new List<Component>();
        internal bool m_IsAsset;
        bool m_ActiveSelf = true;
        Transform m_Transform;

        public int layer;
        public string tag = "Untagged";

        public GameObject() : this("New Game Object") { }

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            m_IsAsset = Host.BuildingAssets;
            m_Transform = new Transform();
            AttachComponent(m_Transform);
            Host.Register(this);
            foreach (Type type in components) AddComponent(type);
        }

        public GameObject gameObject { get { return this; } }
        public Transform transform { get { return m_Transform; } }
        public bool activeSelf { get { return m_ActiveSelf; } }

        public bool activeInHierarchy
        {
            get { return !m_Destroyed && !m_IsAsset && m_ActiveSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public Renderer renderer { get { return GetComponent<Renderer>(); } }
        public Collider collider { get { return GetComponent<Collider>(); } }
        public Animation animation { get { return GetComponent<Animation>(); } }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        /// <summary>Adds the component and those it requires; on an active object Awake and OnEnable run at once.</summary>
        public Component AddComponent(Type type)
        {
            foreach (RequireComponent require in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (Type required in new[] { require.m_Type0, require.m_Type1, require.m_Type2 })
                    if (required != null && GetComponent(required) == null) AddComponent(required);
            var component = (Component)Activator.CreateInstance(type, true);
            AttachComponent(component);
            if (activeInHierarchy) component.Activate();
            return component;
        }

        internal void AttachComponent(Component component)
        {
            component.m_GameObject = this;
            Components.Add(component);
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
        public Component GetComponent(Type type) { return Components.FirstOrDefault(c => !c.m_Destroyed && type.IsInstanceOfType(c)); }
        public Component GetComponent(string type) { return Components.FirstOrDefault(c => !c.m_Destroyed && c.GetType().Name == type); }
        public T[] GetComponents<T>() { return Components.Where(c => !c.m_Destroyed).OfType<T>().ToArray(); }
        public Component[] GetComponents(Type type) { return Components.Where(c => !c.m_Destroyed && type.IsInstanceOfType(c)).ToArray(); }

        public T GetComponentInChildren<T>(bool includeInactive = false) { return GetComponentsInChildren<T>(includeInactive).FirstOrDefault(); }
        public Component GetComponentInChildren(Type type, bool includeInactive = false) { return GetComponentsInChildren(type, includeInactive).FirstOrDefault(); }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return GetComponentsInChildren(typeof(T), includeInactive).Cast<T>().ToArray(); }

        /// <summary>The object itself first, then its children depth first, as Unity orders them.</summary>
        public Component[] GetComponentsInChildren(Type type, bool includeInactive = false)
        {
            return transform.SelfAndDescendants().Select(t => t.gameObject)
                .Where(g => includeInactive || g.activeInHierarchy)
                .SelectMany(g => g.GetComponents(type)).ToArray();
        }

        public T GetComponentInParent<T>() { return GetComponentsInParent<T>().FirstOrDefault(); }

        public T[] GetComponentsInParent<T>(bool includeInactive = false)
        {
            var found = new List<T>();
            for (Transform t = transform; t != null; t = t.parent)
                if (includeInactive || t.gameObject.activeInHierarchy) found.AddRange(t.gameObject.GetComponents<T>());
            return found.ToArray();
        }

        /// <summary>
        /// Any string is compared as it stands; Unity reports an error when the tag is not defined
        /// in the project.
        /// </summary>
        public bool CompareTag(string tag) { return this.tag == tag; }

        public void SetActive(bool value)
        {
            if (m_ActiveSelf == value) return;
            if (value)
            {
                m_ActiveSelf = true;
                ActivateHierarchy();
            }
            else
            {
                List<Behaviour> leaving = activeInHierarchy ? EnabledBehaviours() : new List<Behaviour>();
                m_ActiveSelf = false;
                foreach (Behaviour b in leaving) b.Deactivate();
            }
        }

        internal void SetActiveSilently(bool value) { m_ActiveSelf = value; }

        internal List<Behaviour> EnabledBehaviours()
        {
            return transform.SelfAndDescendants().Where(t => t.gameObject.activeInHierarchy)
                .SelectMany(t => t.gameObject.Components).OfType<Behaviour>().Where(b => b.enabled && !b.m_Destroyed).ToList();
        }

        /// <summary>Runs Awake (first time) and OnEnable on every component that is now active in the hierarchy.</summary>
        internal void ActivateHierarchy()
        {
            if (!activeInHierarchy) return;
            foreach (Transform t in transform.SelfAndDescendants().ToList())
                if (t.gameObject.activeInHierarchy)
                    foreach (Component c in t.gameObject.Components.ToList())
                        if (!c.m_Destroyed && t.gameObject.activeInHierarchy) c.Activate();
        }

        public static GameObject Find(string name)
        {
            // Only the object's own name is matched, so a path such as "Parent/Child" finds
            // nothing here, whereas Unity's Find walks the hierarchy along the slashes.
            return Host.SceneObjects().FirstOrDefault(g => g.name == name && g.activeInHierarchy);
        }

        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            bool received = false;
            // Behaviours get the message even when the object is inactive, while Unity sends no
            // messages to inactive objects.
            foreach (MonoBehaviour behaviour in GetComponents<MonoBehaviour>())
            {
                MethodInfo method = Host.FindMessage(behaviour.GetType(), methodName, value);
                if (method == null) continue;
                received = true;
                method.Invoke(behaviour, method.GetParameters().Length == 0 ? null : new[] { value });
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        internal override void DestroyNow()
        {
            if (m_Destroyed) return;
            List<Behaviour> leaving = activeInHierarchy ? EnabledBehaviours() : new List<Behaviour>();
            foreach (Behaviour b in leaving) b.Deactivate();
            foreach (Transform t in transform.SelfAndDescendants().Reverse().ToList())
                foreach (Component c in t.gameObject.Components.ToList()) c.DestroyComponent();
            foreach (Transform t in transform.SelfAndDescendants().ToList())
            {
                t.gameObject.m_Destroyed = true;
                Host.Unregister(t.gameObject);
            }
            transform.DetachFromParent();
        }
    }
}
