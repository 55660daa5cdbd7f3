// Stand-in helper (no Unity API): finds the engine components on the scene's active objects, so that
// created, added and cloned components are all seen without registries.
using System.Collections.Generic;

namespace UnityEngine
{
    internal static class SceneComponents
    {
        // Components of type T, not destroyed, on scene objects active in the hierarchy, in creation order.
        internal static List<T> Live<T>() where T : Component
        {
            return Find<T>(false);
        }

        // The same, inactive objects included.
        internal static List<T> All<T>() where T : Component
        {
            return Find<T>(true);
        }

        private static List<T> Find<T>(bool includeInactive) where T : Component
        {
            List<T> result = new List<T>();
            foreach (GameObject go in Engine.SceneObjects())
            {
                if (!includeInactive && !go.activeInHierarchy) continue;
                foreach (Component component in go.m_Components)
                {
                    T found = component as T;
                    if (!ReferenceEquals(found, null) && !found.m_IsDestroyed) result.Add(found);
                }
            }
            return result;
        }
    }
}
