// Stand-in for Unity's Instantiate internals: clones a GameObject tree (new components, serialized fields
// copied, references into the tree remapped) or an asset.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class Cloner
    {
        private const BindingFlags DECLARED = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        // Unity stops serializing nested classes at some depth; this also stops cycles.
        private const int MAX_DEPTH = 10;

        internal static Object Clone(Object original, bool place, Vector3 position, Quaternion rotation)
        {
            Component component = original as Component;
            GameObject go = !ReferenceEquals(component, null) ? component.m_GameObject : original as GameObject;
            if (ReferenceEquals(go, null)) return CloneAsset(original);

            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject root = CloneTree(go, null, map);
            foreach (KeyValuePair<Object, Object> pair in map)
            {
                if (pair.Key is Component && !(pair.Key is Transform))
                {
                    // Only the clone gets a serialization callback here, whereas Unity also calls
                    // OnBeforeSerialize on the original before copying it.
                    CopySerializedFields(pair.Key, pair.Value, pair.Key.GetType(), map, 0);
                    (pair.Value as ISerializationCallbackReceiver)?.OnAfterDeserialize();
                }
            }

            // The clone has no parent: it takes the original's world position and rotation, or the given ones.
            root.name = go.name + "(Clone)";
            Transform rootTransform = root.m_Transform;
            rootTransform.m_LocalPosition = place ? position : go.m_Transform.position;
            rootTransform.m_LocalRotation = place ? rotation : go.m_Transform.rotation;
            rootTransform.m_LocalScale = go.m_Transform.m_LocalScale;

            if (root.IsActiveInScene) root.PropagateActivation(true, true);
            return !ReferenceEquals(component, null) ? (Object)map[component] : root;
        }

        // New objects and components (constructed, so field initializers run), with no messages yet.
        private static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject clone = new GameObject(source.name);
            clone.tag = source.tag;
            clone.layer = source.layer;
            clone.isStatic = source.isStatic;
            clone.m_ActiveSelf = source.m_ActiveSelf;
            map[source] = clone;

            Transform sourceTransform = source.m_Transform;
            Transform cloneTransform = clone.m_Transform;
            map[sourceTransform] = cloneTransform;
            cloneTransform.m_LocalPosition = sourceTransform.m_LocalPosition;
            cloneTransform.m_LocalRotation = sourceTransform.m_LocalRotation;
            cloneTransform.m_LocalScale = sourceTransform.m_LocalScale;
            if (!ReferenceEquals(parent, null))
            {
                cloneTransform.m_Parent = parent;
                parent.m_Children.Add(cloneTransform);
            }

            foreach (Component component in source.m_Components)
            {
                if (component is Transform || component.m_IsDestroyed) continue;
                Component copy = (Component)Activator.CreateInstance(component.GetType(), true);
                Behaviour behaviour = component as Behaviour;
                if (!ReferenceEquals(behaviour, null)) ((Behaviour)copy).m_Enabled = behaviour.m_Enabled;
                clone.AttachComponent(copy);
                map[component] = copy;
            }

            foreach (Transform child in sourceTransform.m_Children)
            {
                CloneTree(child.m_GameObject, cloneTransform, map);
            }
            return clone;
        }

        #region Serialized fields

        // Copies the fields Unity serializes, from the given class up to the engine's base classes.
        private static void CopySerializedFields(object source, object target, Type type, Dictionary<Object, Object> map, int depth)
        {
            for (Type t = type; t != null && !IsBaseClass(t); t = t.BaseType)
            {
                foreach (FieldInfo field in t.GetFields(DECLARED))
                {
                    if (!IsSerialized(field)) continue;
                    field.SetValue(target, CopyValue(field.GetValue(source), map, depth));
                }
            }
        }

        private static bool IsBaseClass(Type t)
        {
            return t == typeof(object) || t == typeof(ValueType) || t == typeof(Object) || t == typeof(Component)
                || t == typeof(Behaviour) || t == typeof(MonoBehaviour);
        }

        // Public or [SerializeField], not static/readonly/[NonSerialized], of a type Unity serializes.
        private static bool IsSerialized(FieldInfo field)
        {
            if (field.IsInitOnly || field.IsDefined(typeof(NonSerializedAttribute), false) || field.IsLiteral) return false;
            if (!field.IsPublic && !field.IsDefined(typeof(SerializeField), false)) return false;
            return IsSerializableType(field.FieldType, true);
        }

        private static bool IsSerializableType(Type type, bool allowCollection)
        {
            if (type.IsPrimitive || type.IsEnum || type == typeof(string)) return true;
            if (typeof(Object).IsAssignableFrom(type)) return true;
            if (type.IsArray)
            {
                return allowCollection && type.GetArrayRank() == 1 && IsSerializableType(type.GetElementType(), false);
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                return allowCollection && IsSerializableType(type.GetGenericArguments()[0], false);
            }
            if (type.IsValueType)
            {
                return type.Assembly == typeof(Object).Assembly || IsSerializableClassOrStruct(type);
            }
            return IsSerializableClassOrStruct(type) && !type.IsAbstract;
        }

        // [Serializable] types of the game or the engine, not .NET's own (Dictionary...) nor delegates.
        private static bool IsSerializableClassOrStruct(Type type)
        {
            if (!type.IsDefined(typeof(SerializableAttribute), false)) return false;
            if (typeof(Delegate).IsAssignableFrom(type)) return false;
            string ns = type.Namespace ?? "";
            return ns != "System" && !ns.StartsWith("System.");
        }

        private static object CopyValue(object value, Dictionary<Object, Object> map, int depth)
        {
            // A null field stays null in this stub, unlike Unity, which fills a null field of a
            // [Serializable] class type with a new instance.
            if (value == null) return null;
            Object obj = value as Object;
            if (!ReferenceEquals(obj, null))
            {
                Object mapped;
                return map.TryGetValue(obj, out mapped) ? mapped : obj;
            }
            Type type = value.GetType();
            if (type.IsPrimitive || type.IsEnum || value is string) return value;
            if (depth >= MAX_DEPTH) return null;

            Array array = value as Array;
            if (array != null)
            {
                Array copy = Array.CreateInstance(type.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++) copy.SetValue(CopyValue(array.GetValue(i), map, depth + 1), i);
                return copy;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList copy = (IList)Activator.CreateInstance(type);
                foreach (object item in (IList)value) copy.Add(CopyValue(item, map, depth + 1));
                return copy;
            }
            if (type.IsValueType)
            {
                if (type.Assembly == typeof(Object).Assembly) return value;
                object boxed = RuntimeHelpers.GetUninitializedObject(type);
                CopyAllFields(value, boxed, type);
                CopySerializedFields(value, boxed, type, map, depth + 1);
                return boxed;
            }
            // A [Serializable] class: a new instance (its initializers run) with its serialized fields copied.
            object instance = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(type, true)
                : RuntimeHelpers.GetUninitializedObject(type);
            CopySerializedFields(value, instance, type, map, depth + 1);
            (instance as ISerializationCallbackReceiver)?.OnAfterDeserialize();
            return instance;
        }

        // A struct starts as a plain copy; its serialized reference fields are then deep-copied.
        private static void CopyAllFields(object source, object target, Type type)
        {
            foreach (FieldInfo field in type.GetFields(DECLARED)) field.SetValue(target, field.GetValue(source));
        }

        #endregion

        #region Assets

        // An asset (texture, material...): a copy of all its fields, with its own arrays, lists and
        // dictionaries; other references are shared.
        private static Object CloneAsset(Object original)
        {
            Object copy = original.ShallowCopy();
            copy.AssignNewInstanceID();
            copy.m_IsDestroyed = false;
            for (Type t = original.GetType(); t != null && t != typeof(Object); t = t.BaseType)
            {
                foreach (FieldInfo field in t.GetFields(DECLARED))
                {
                    if (field.IsInitOnly) continue;
                    object value = field.GetValue(original);
                    if (value is Array) field.SetValue(copy, ((Array)value).Clone());
                    else if (value != null && value.GetType().IsGenericType && IsCopyableCollection(value.GetType().GetGenericTypeDefinition()))
                    {
                        field.SetValue(copy, Activator.CreateInstance(value.GetType(), value));
                    }
                }
            }
            copy.name = original.name + "(Clone)";
            return copy;
        }

        private static bool IsCopyableCollection(Type genericDefinition)
        {
            return genericDefinition == typeof(List<>) || genericDefinition == typeof(Dictionary<,>) || genericDefinition == typeof(HashSet<>);
        }

        #endregion
    }
}
