// Stand-in for Unity's Object: names, instance ids, fake null for destroyed objects, Destroy, Instantiate and Find.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        private static int s_NextInstanceID;

        private int m_InstanceID;
        internal string m_Name = "";
        // Set once the object is really destroyed (end of frame after Destroy, or DestroyImmediate).
        internal bool m_IsDestroyed;

        public Object()
        {
            m_InstanceID = ++s_NextInstanceID;
        }

        // A Component's name is its GameObject's name, as in Unity.
        public string name
        {
            get
            {
                Component component = this as Component;
                if (component != null && !ReferenceEquals(component.m_GameObject, null)) return component.m_GameObject.m_Name;
                return m_Name;
            }
            set
            {
                Component component = this as Component;
                if (component != null && !ReferenceEquals(component.m_GameObject, null)) component.m_GameObject.m_Name = value;
                else m_Name = value;
            }
        }

        public int GetInstanceID()
        {
            return m_InstanceID;
        }

        // Gives a clone its own id (clones start as a copy of the original's fields).
        internal void AssignNewInstanceID()
        {
            m_InstanceID = ++s_NextInstanceID;
        }

        // A field-by-field copy, for cloning assets.
        internal Object ShallowCopy()
        {
            return (Object)MemberwiseClone();
        }

        public override int GetHashCode()
        {
            return m_InstanceID;
        }

        public override bool Equals(object other)
        {
            Object otherObject = other as Object;
            if (other != null && otherObject == null) return false;
            return CompareBaseObjects(this, otherObject);
        }

        public override string ToString()
        {
            if (m_IsDestroyed) return "null";
            return name + " (" + GetType().FullName + ")";
        }

        // Unity's fake null: a destroyed object equals null.
        private static bool CompareBaseObjects(Object lhs, Object rhs)
        {
            bool lhsNull = ReferenceEquals(lhs, null) || lhs.m_IsDestroyed;
            bool rhsNull = ReferenceEquals(rhs, null) || rhs.m_IsDestroyed;
            if (lhsNull && rhsNull) return true;
            if (lhsNull || rhsNull) return false;
            return ReferenceEquals(lhs, rhs);
        }

        public static bool operator ==(Object x, Object y) { return CompareBaseObjects(x, y); }
        public static bool operator !=(Object x, Object y) { return !CompareBaseObjects(x, y); }
        public static implicit operator bool(Object exists) { return !CompareBaseObjects(exists, null); }

        #region Destroy

        // Destroys the object at the end of the frame, or t seconds later.
        public static void Destroy(Object obj, float t)
        {
            if (obj == null) return;
            Engine.ScheduleDestroy(obj, t);
        }

        public static void Destroy(Object obj)
        {
            Destroy(obj, 0f);
        }

        public static void DestroyImmediate(Object obj)
        {
            if (obj == null) return;
            Engine.DestroyNow(obj);
        }

        public static void DestroyImmediate(Object obj, bool allowDestroyingAssets)
        {
            // allowDestroyingAssets is ignored in this stub, while Unity's DestroyImmediate
            // refuses to destroy an asset and logs an error unless this flag is true.
            DestroyImmediate(obj);
        }

        #endregion

        #region Instantiate

        public static Object Instantiate(Object original)
        {
            CheckNullArgument(original);
            return Cloner.Clone(original, false, Vector3.zero, Quaternion.identity);
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            CheckNullArgument(original);
            return Cloner.Clone(original, true, position, rotation);
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Instantiate((Object)original);
        }

        private static void CheckNullArgument(Object original)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
        }

        #endregion

        #region Find

        // Components on active GameObjects of the scene (not prefab assets), disabled ones included.
        public static Object[] FindObjectsOfType(Type type)
        {
            List<Object> result = new List<Object>();
            foreach (GameObject go in Engine.SceneObjects())
            {
                if (!go.activeInHierarchy) continue;
                // For type Object, as for GameObject, this stub returns only the GameObjects and
                // none of their components, whereas Unity's FindObjectsOfType(typeof(Object))
                // returns the components as well.
                if (type.IsAssignableFrom(typeof(GameObject)))
                {
                    result.Add(go);
                    continue;
                }
                foreach (Component component in go.m_Components)
                {
                    if (!component.m_IsDestroyed && type.IsInstanceOfType(component)) result.Add(component);
                }
            }
            return result.ToArray();
        }

        public static Object FindObjectOfType(Type type)
        {
            Object[] objects = FindObjectsOfType(type);
            return objects.Length > 0 ? objects[0] : null;
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            Object[] objects = FindObjectsOfType(typeof(T));
            T[] result = new T[objects.Length];
            for (int i = 0; i < objects.Length; i++) result[i] = (T)objects[i];
            return result;
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return (T)FindObjectOfType(typeof(T));
        }

        #endregion
    }
}
