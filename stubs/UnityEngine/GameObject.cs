// Stand-in for Unity's GameObject: components, activation (Awake/OnEnable/OnDisable), tags, layers, Find and SendMessage.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        // The Transform is always the first component.
        internal readonly List<Component> m_Components = new List<Component>();
        internal Transform m_Transform;
        internal bool m_ActiveSelf = true;
        // A registered prefab (Resources.Register): outside the scene, its scripts never run.
        internal bool m_IsAssetRoot;
        private string m_Tag = "Untagged";
        private int m_Layer;
        private bool m_IsStatic;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name)
        {
            this.name = name;
            m_Transform = new Transform();
            AttachComponent(m_Transform);
            Engine.RegisterGameObject(this);
        }

        public GameObject(string name, params Type[] components) : this(name)
        {
            foreach (Type type in components) AddComponent(type);
        }

        public Transform transform { get { return m_Transform; } }
        public GameObject gameObject { get { return this; } }

        /// <summary>
        /// Any string is accepted as a tag in this stub, while Unity throws when the tag is not
        /// defined in the Tag Manager and logs an error from CompareTag for such a tag.
        /// </summary>
        public string tag { get { return m_Tag; } set { m_Tag = value; } }
        public bool CompareTag(string tag) { return m_Tag == tag; }

        public int layer
        {
            get { return m_Layer; }
            set
            {
                if (value < 0 || value > 31)
                {
                    Debug.LogError("A game object can only be in one layer. The layer needs to be in the range [0...31]");
                    return;
                }
                m_Layer = value;
            }
        }

        public bool isStatic { get { return m_IsStatic; } set { m_IsStatic = value; } }

        #region Activation

        public bool activeSelf { get { return m_ActiveSelf; } }

        // This object and its parents are active (prefab assets too, so lookups in them work).
        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = m_Transform; !ReferenceEquals(t, null); t = t.m_Parent)
                {
                    if (t.m_GameObject.m_IsDestroyed || !t.m_GameObject.m_ActiveSelf) return false;
                }
                return true;
            }
        }

        // Active in the scene: not in a prefab asset. Only then do scripts get messages.
        internal bool IsActiveInScene
        {
            get { return activeInHierarchy && !IsAsset; }
        }

        // A prefab asset or anything under one.
        internal bool IsAsset
        {
            get { return m_Transform.root.m_GameObject.m_IsAssetRoot; }
        }

        public void SetActive(bool value)
        {
            if (m_IsDestroyed || m_ActiveSelf == value) return;
            bool wasActive = IsActiveInScene;
            m_ActiveSelf = value;
            bool isActive = IsActiveInScene;
            if (wasActive != isActive) PropagateActivation(isActive, true);
        }

        // Sends Awake/OnEnable (activated) or OnDisable (deactivated) through the part of the tree whose
        // IsActiveInScene changed: children that are inactive themselves are skipped.
        internal void PropagateActivation(bool active, bool isRoot)
        {
            if (!isRoot && !m_ActiveSelf) return;
            foreach (Component component in m_Components.ToArray())
            {
                MonoBehaviour behaviour = component as MonoBehaviour;
                if (ReferenceEquals(behaviour, null) || behaviour.m_IsDestroyed) continue;
                if (active) behaviour.OnActivated();
                else behaviour.OnDeactivated();
            }
            foreach (Transform child in m_Transform.m_Children.ToArray())
            {
                child.m_GameObject.PropagateActivation(active, false);
            }
        }

        #endregion

        #region Components

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type componentType)
        {
            if (componentType == null || !typeof(Component).IsAssignableFrom(componentType))
            {
                Debug.LogError("AddComponent asking for invalid type");
                return null;
            }
            if (componentType == typeof(Transform) || !CanBeAdded(componentType))
            {
                Debug.LogError("Can't add component '" + componentType.Name + "' to " + name + " because such a component can't be created on its own.");
                return null;
            }
            AddRequiredComponents(componentType);
            // No [DisallowMultipleComponent] check is made here, so a second component of such a
            // type is added, while Unity refuses it and logs an error.
            Component component = (Component)Activator.CreateInstance(componentType, true);
            AttachComponent(component);
            MonoBehaviour behaviour = component as MonoBehaviour;
            if (!ReferenceEquals(behaviour, null) && IsActiveInScene) behaviour.OnActivated();
            return component;
        }

        // Base types that Unity can't instantiate on their own.
        private static bool CanBeAdded(Type type)
        {
            return !type.IsAbstract && type != typeof(Component) && type != typeof(Behaviour) && type != typeof(MonoBehaviour)
                && type != typeof(Collider) && type != typeof(Collider2D) && type != typeof(Renderer);
        }

        // [RequireComponent]: required components are added first, when missing and creatable.
        private void AddRequiredComponents(Type componentType)
        {
            foreach (RequireComponent require in componentType.GetCustomAttributes(typeof(RequireComponent), true))
            {
                foreach (Type required in new Type[] { require.m_Type0, require.m_Type1, require.m_Type2 })
                {
                    if (required == null || GetComponent(required) != null || !CanBeAdded(required)) continue;
                    AddComponent(required);
                }
            }
        }

        // Adds a component with no messages (construction and cloning).
        internal void AttachComponent(Component component)
        {
            component.m_GameObject = this;
            m_Components.Add(component);
            MonoBehaviour behaviour = component as MonoBehaviour;
            if (!ReferenceEquals(behaviour, null)) Engine.RegisterBehaviour(behaviour);
        }

        internal void DetachComponent(Component component)
        {
            m_Components.Remove(component);
        }

        public Component GetComponent(Type type)
        {
            foreach (Component component in m_Components)
            {
                if (!component.m_IsDestroyed && type.IsInstanceOfType(component)) return component;
            }
            return null;
        }

        public T GetComponent<T>()
        {
            foreach (Component component in m_Components)
            {
                if (!component.m_IsDestroyed && component is T) return (T)(object)component;
            }
            return default(T);
        }

        // By class name, as Unity's GetComponent(string).
        public Component GetComponent(string type)
        {
            foreach (Component component in m_Components)
            {
                if (!component.m_IsDestroyed && (component.GetType().Name == type || component.GetType().FullName == type)) return component;
            }
            return null;
        }

        public Component[] GetComponents(Type type)
        {
            List<Component> result = new List<Component>();
            foreach (Component component in m_Components)
            {
                if (!component.m_IsDestroyed && type.IsInstanceOfType(component)) result.Add(component);
            }
            return result.ToArray();
        }

        public T[] GetComponents<T>()
        {
            List<T> result = new List<T>();
            CollectComponents(result);
            return result.ToArray();
        }

        private void CollectComponents<T>(List<T> result)
        {
            foreach (Component component in m_Components)
            {
                if (!component.m_IsDestroyed && component is T) result.Add((T)(object)component);
            }
        }

        // Depth first: this object, then its children; inactive objects only when asked.
        private void CollectInChildren<T>(List<T> result, bool includeInactive, bool firstOnly)
        {
            if (!includeInactive && !activeInHierarchy) return;
            CollectComponents(result);
            foreach (Transform child in m_Transform.m_Children)
            {
                if (firstOnly && result.Count > 0) return;
                child.m_GameObject.CollectInChildren(result, includeInactive, firstOnly);
            }
        }

        public T GetComponentInChildren<T>()
        {
            return GetComponentInChildren<T>(false);
        }

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            List<T> result = new List<T>();
            CollectInChildren(result, includeInactive, true);
            return result.Count > 0 ? result[0] : default(T);
        }

        public Component GetComponentInChildren(Type type)
        {
            Component[] found = GetComponentsInChildren(type, false);
            return found.Length > 0 ? found[0] : null;
        }

        public T[] GetComponentsInChildren<T>()
        {
            return GetComponentsInChildren<T>(false);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<T> result = new List<T>();
            CollectInChildren(result, includeInactive, false);
            return result.ToArray();
        }

        public Component[] GetComponentsInChildren(Type type, bool includeInactive)
        {
            List<Component> all = new List<Component>();
            CollectInChildren(all, includeInactive, false);
            return all.FindAll(c => type.IsInstanceOfType(c)).ToArray();
        }

        // This object, then its parents; only active objects.
        public T GetComponentInParent<T>()
        {
            for (Transform t = m_Transform; !ReferenceEquals(t, null); t = t.m_Parent)
            {
                GameObject go = t.m_GameObject;
                if (!go.activeInHierarchy) continue;
                T found = go.GetComponent<T>();
                if (found != null) return found;
            }
            return default(T);
        }

        public Component GetComponentInParent(Type type)
        {
            for (Transform t = m_Transform; !ReferenceEquals(t, null); t = t.m_Parent)
            {
                GameObject go = t.m_GameObject;
                if (!go.activeInHierarchy) continue;
                Component found = go.GetComponent(type);
                if (!ReferenceEquals(found, null)) return found;
            }
            return null;
        }

        #endregion

        #region SendMessage

        public void SendMessage(string methodName)
        {
            SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
        }

        public void SendMessage(string methodName, object value)
        {
            SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
        }

        public void SendMessage(string methodName, SendMessageOptions options)
        {
            SendMessage(methodName, null, options);
        }

        // Calls the method by name on every MonoBehaviour of this object (enabled or not); inactive
        // objects (and prefab assets) get no message.
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            bool received = false;
            if (IsActiveInScene)
            {
                foreach (Component component in m_Components.ToArray())
                {
                    MonoBehaviour behaviour = component as MonoBehaviour;
                    if (ReferenceEquals(behaviour, null) || behaviour.m_IsDestroyed) continue;
                    if (Messages.Send(behaviour, methodName, value)) received = true;
                }
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
            {
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
            }
        }

        #endregion

        #region Find

        // An active object by name; a name with '/' is a path from a parent ("a/b", "/root/b").
        public static GameObject Find(string name)
        {
            bool fromRoot = name.StartsWith("/");
            string[] parts = name.Trim('/').Split('/');
            foreach (GameObject go in Engine.SceneObjects())
            {
                if (!go.activeInHierarchy || go.name != parts[parts.Length - 1]) continue;
                Transform t = go.m_Transform;
                bool match = true;
                for (int i = parts.Length - 2; i >= 0 && match; i--)
                {
                    t = t.m_Parent;
                    match = !ReferenceEquals(t, null) && t.m_GameObject.name == parts[i];
                }
                if (match && fromRoot && !ReferenceEquals(t.m_Parent, null)) match = false;
                if (match) return go;
            }
            return null;
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            // A tag that is not defined gives an empty array in this stub, while Unity throws for
            // it.
            List<GameObject> result = new List<GameObject>();
            foreach (GameObject go in Engine.SceneObjects())
            {
                if (go.activeInHierarchy && go.m_Tag == tag) result.Add(go);
            }
            return result.ToArray();
        }

        #endregion
    }
}
