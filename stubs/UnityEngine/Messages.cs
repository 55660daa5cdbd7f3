// Stand-in for Unity's script messages: methods found by name through reflection, as Unity does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Messages
    {
        private const BindingFlags DECLARED = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        private static readonly Dictionary<Type, Dictionary<string, MethodInfo[]>> s_Cache = new Dictionary<Type, Dictionary<string, MethodInfo[]>>();

        // The methods with that name declared by the most derived class that has any (any visibility);
        // calling a virtual one reaches the override.
        private static MethodInfo[] FindAll(Type type, string name)
        {
            Dictionary<string, MethodInfo[]> byName;
            if (!s_Cache.TryGetValue(type, out byName))
            {
                byName = new Dictionary<string, MethodInfo[]>();
                s_Cache[type] = byName;
            }
            MethodInfo[] methods;
            if (byName.TryGetValue(name, out methods)) return methods;
            methods = new MethodInfo[0];
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
            {
                List<MethodInfo> found = new List<MethodInfo>();
                foreach (MethodInfo method in t.GetMethods(DECLARED))
                {
                    if (method.Name == name && !method.IsGenericMethodDefinition && method.GetParameters().Length <= 1) found.Add(method);
                }
                if (found.Count > 0)
                {
                    methods = found.ToArray();
                    break;
                }
            }
            byName[name] = methods;
            return methods;
        }

        // The method with that name taking parameterCount parameters (0 or 1), or else the other form.
        internal static MethodInfo Find(Type type, string name, int parameterCount)
        {
            MethodInfo[] methods = FindAll(type, name);
            foreach (MethodInfo method in methods)
            {
                if (method.GetParameters().Length == parameterCount) return method;
            }
            return methods.Length > 0 ? methods[0] : null;
        }

        // A lifecycle message (Awake, Start, Update...): no parameters.
        internal static void Call(MonoBehaviour target, string name)
        {
            MethodInfo[] methods = FindAll(target.GetType(), name);
            foreach (MethodInfo method in methods)
            {
                if (method.GetParameters().Length != 0) continue;
                StartIfCoroutine(target, Invoke(target, method, null));
                return;
            }
        }

        // SendMessage: calls the method with the value when it takes one parameter, or without it.
        // Returns whether the target has such a method.
        internal static bool Send(MonoBehaviour target, string name, object value)
        {
            MethodInfo withValue = null;
            MethodInfo without = null;
            foreach (MethodInfo method in FindAll(target.GetType(), name))
            {
                ParameterInfo[] parameters = method.GetParameters();
                if (parameters.Length == 0 && without == null) without = method;
                else if (parameters.Length == 1 && withValue == null && (value == null || parameters[0].ParameterType.IsInstanceOfType(value))) withValue = method;
            }
            MethodInfo chosen = value != null ? (withValue ?? without) : (without ?? withValue);
            if (chosen == null) return false;
            object[] args = null;
            ParameterInfo[] chosenParameters = chosen.GetParameters();
            if (chosenParameters.Length == 1)
            {
                Type parameterType = chosenParameters[0].ParameterType;
                args = new object[] { value ?? (parameterType.IsValueType ? Activator.CreateInstance(parameterType) : null) };
            }
            StartIfCoroutine(target, Invoke(target, chosen, args));
            return true;
        }

        // An exception in a script is logged and the frame goes on, as in Unity.
        internal static object Invoke(MonoBehaviour target, MethodInfo method, object[] args)
        {
            try
            {
                return method.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
            }
            catch (Exception e)
            {
                Debug.LogException(e, target);
                return null;
            }
        }

        // A message declared as IEnumerator (e.g. IEnumerator Start()) runs as a coroutine.
        private static void StartIfCoroutine(MonoBehaviour target, object result)
        {
            IEnumerator routine = result as IEnumerator;
            if (routine != null && !target.m_IsDestroyed && target.gameObject.IsActiveInScene) Coroutine.Start(target, routine, null);
        }
    }
}
