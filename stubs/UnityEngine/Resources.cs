// Stand-in for Unity's Resources: objects registered under a path (the prefabs a project would hold), text
// assets read from the output's Resources folder, and blank placeholders for art that does not exist here.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public class Resources
    {
        private static readonly Dictionary<string, Object> s_Registered = new Dictionary<string, Object>();
        // Text assets and placeholders already loaded, per path: the same path gives the same object.
        private static readonly Dictionary<string, List<Object>> s_Loaded = new Dictionary<string, List<Object>>();

        // Stand-in: makes an object loadable at a path. A GameObject becomes a prefab asset: out of the
        // scene, its scripts never run (register it before adding scripts, so they don't wake either);
        // callers Instantiate it.
        public static void Register(string path, Object asset)
        {
            s_Registered[path] = asset;
            GameObject go = asset as GameObject;
            if (!ReferenceEquals(asset as Component, null)) go = ((Component)asset).gameObject;
            if (!ReferenceEquals(go, null) && !go.m_IsAssetRoot)
            {
                if (go.transform.parent != null) go.transform.SetParent(null, true);
                bool wasActive = go.IsActiveInScene;
                go.m_IsAssetRoot = true;
                if (wasActive) go.PropagateActivation(false, true);
            }
        }

        public static Object Load(string path)
        {
            return Load(path, typeof(Object));
        }

        public static T Load<T>(string path) where T : Object
        {
            return Load(path, typeof(T)) as T;
        }

        // Registered object, else text file, else a placeholder for art; null for a prefab (GameObject
        // or component) that nothing registered, as Unity gives for a missing asset.
        public static Object Load(string path, Type systemTypeInstance)
        {
            Object registered;
            if (s_Registered.TryGetValue(path, out registered) && registered != null)
            {
                if (systemTypeInstance.IsInstanceOfType(registered)) return registered;
                GameObject go = registered as GameObject;
                if (go != null && typeof(Component).IsAssignableFrom(systemTypeInstance)) return go.GetComponent(systemTypeInstance);
                return null;
            }

            List<Object> loaded;
            if (s_Loaded.TryGetValue(path, out loaded))
            {
                foreach (Object asset in loaded)
                {
                    if (systemTypeInstance.IsInstanceOfType(asset)) return asset;
                }
            }

            Object made = null;
            if (systemTypeInstance.IsAssignableFrom(typeof(TextAsset))) made = LoadText(path);
            if (made == null) made = MakePlaceholder(path, systemTypeInstance);
            if (made == null) return null;
            made.name = Path.GetFileName(path);
            if (!s_Loaded.TryGetValue(path, out loaded))
            {
                loaded = new List<Object>();
                s_Loaded[path] = loaded;
            }
            loaded.Add(made);
            return made;
        }

        // The game's text assets are XML files, at the exact path.
        private static TextAsset LoadText(string path)
        {
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".xml");
            return File.Exists(file) ? new TextAsset(File.ReadAllBytes(file)) : null;
        }

        // Never a GameObject or component. An untyped load (Load(path)) is taken as a texture, or an audio
        // clip under an "Audio" folder, or a missing prefab under a "Prefabs" folder.
        private static Object MakePlaceholder(string path, Type type)
        {
            if (typeof(GameObject).IsAssignableFrom(type) || typeof(Component).IsAssignableFrom(type)) return null;
            if (type == typeof(Object))
            {
                foreach (string folder in path.Split('/'))
                {
                    if (string.Equals(folder, "Prefabs", StringComparison.OrdinalIgnoreCase)) return null;
                    if (string.Equals(folder, "Audio", StringComparison.OrdinalIgnoreCase)) type = typeof(AudioClip);
                }
                if (type == typeof(Object)) type = typeof(Texture2D);
            }
            else if (type.IsAbstract || type == typeof(Texture)) type = type.IsAssignableFrom(typeof(Texture2D)) ? typeof(Texture2D) : type;
            try
            {
                return (Object)Activator.CreateInstance(type, true);
            }
            catch (MissingMethodException)
            {
                Debug.LogError("Resources.Load: no placeholder can be made for " + type.Name + " at " + path);
                return null;
            }
        }

        internal static void ResetResources()
        {
            s_Registered.Clear();
            s_Loaded.Clear();
        }
    }
}
