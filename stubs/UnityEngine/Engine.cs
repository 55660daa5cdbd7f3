// Stand-in for Unity's player loop (stand-in only, no Unity API): the host and tests step frames, reset the
// engine, unload the scene and send application pause; it keeps the scene's objects and the pending destroys.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Engine
    {
        internal enum ePhase { OUTSIDE, IN_FRAME, END_OF_FRAME }

        private class PendingDestroy
        {
            public Object m_Object;
            public double m_Time;
        }

        internal static ePhase s_Phase = ePhase.OUTSIDE;

        // Every live GameObject (scene objects and registered prefabs) in creation order.
        private static readonly List<GameObject> s_GameObjects = new List<GameObject>();
        private static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
        private static readonly List<PendingDestroy> s_PendingDestroys = new List<PendingDestroy>();

        #region Frame

        // One frame: time, Start, Update, coroutines, animations/audio/triggers, LateUpdate, end of frame,
        // Invoke, destroys.
        public static void Step(float deltaTime)
        {
            Time.Advance(deltaTime);
            Input.BeginFrame();
            s_Phase = ePhase.IN_FRAME;

            foreach (MonoBehaviour behaviour in s_Behaviours.ToArray())
            {
                if (behaviour.m_Started || !behaviour.IsRunning) continue;
                behaviour.m_Started = true;
                Messages.Call(behaviour, "Start");
            }
            // Only Update is sent in this step, and no FixedUpdate is ever called, while Unity
            // calls FixedUpdate on a fixed timestep before Update.
            CallOnStarted("Update");
            Coroutine.ResumeAfterUpdate();

            Animation.TickAll(Time.deltaTime);
            AudioSource.TickAll(Time.deltaTime);
            // Trigger messages are sent here, after Update, while Unity sends them from its
            // physics step, which runs with FixedUpdate before Update.
            Physics2D.StepTriggers();

            CallOnStarted("LateUpdate");

            s_Phase = ePhase.END_OF_FRAME;
            Coroutine.ResumeEndOfFrame();
            s_Phase = ePhase.IN_FRAME;

            MonoBehaviour.RunDueInvokes();
            RunDueDestroys();
            s_Phase = ePhase.OUTSIDE;
        }

        private static void CallOnStarted(string message)
        {
            foreach (MonoBehaviour behaviour in s_Behaviours.ToArray())
            {
                if (behaviour.m_Started && behaviour.IsRunning) Messages.Call(behaviour, message);
            }
        }

        // OnApplicationPause(bool) to every script on an active object.
        public static void SetApplicationPaused(bool paused)
        {
            foreach (MonoBehaviour behaviour in s_Behaviours.ToArray())
            {
                if (!behaviour.m_IsDestroyed && behaviour.gameObject.IsActiveInScene) Messages.Send(behaviour, "OnApplicationPause", paused);
            }
        }

        // What loading another scene does to this one: every scene object (not the assets) is destroyed at once.
        public static void UnloadScene()
        {
            // Every root scene object is destroyed here, while in Unity a single-mode scene load
            // keeps objects marked with DontDestroyOnLoad.
            foreach (GameObject go in SceneObjects())
            {
                if (!go.m_IsDestroyed && ReferenceEquals(go.m_Transform.m_Parent, null)) DestroyNow(go);
            }
        }

        #endregion

        #region Reset

        // Destroys every object at once (with OnDisable/OnDestroy) and clears the engine's static state.
        public static void Reset()
        {
            s_Phase = ePhase.OUTSIDE;
            // Objects made by OnDestroy (a singleton asked for again) go too.
            for (int pass = 0; pass < 10 && s_GameObjects.Count > 0; pass++)
            {
                foreach (GameObject go in s_GameObjects.ToArray())
                {
                    if (!go.m_IsDestroyed && ReferenceEquals(go.m_Transform.m_Parent, null)) DestroyNow(go);
                }
            }
            foreach (GameObject go in s_GameObjects)
            {
                go.m_IsDestroyed = true;
                foreach (Component component in go.m_Components) component.m_IsDestroyed = true;
            }
            s_GameObjects.Clear();
            s_Behaviours.Clear();
            s_PendingDestroys.Clear();
            Coroutine.ResetAll();
            MonoBehaviour.ResetInvokes();
            Time.ResetTime();
            Input.ResetInput();
            Screen.ResetScreen();
            Resources.ResetResources();
            PlayerPrefs.ResetPrefs();
            Application.ResetApplication();
            Random.ResetState();
            Physics2D.ResetAll();
            AudioListener.ResetAll();
        }

        #endregion

        #region Scene lists

        internal static void RegisterGameObject(GameObject go)
        {
            s_GameObjects.Add(go);
        }

        internal static void RegisterBehaviour(MonoBehaviour behaviour)
        {
            s_Behaviours.Add(behaviour);
        }

        // Live scene objects (not prefab assets), in creation order.
        internal static List<GameObject> SceneObjects()
        {
            List<GameObject> result = new List<GameObject>();
            foreach (GameObject go in s_GameObjects)
            {
                if (!go.m_IsDestroyed && !go.IsAsset) result.Add(go);
            }
            return result;
        }

        #endregion

        #region Destroy

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            s_PendingDestroys.Add(new PendingDestroy { m_Object = obj, m_Time = Time.s_Time + delay });
        }

        private static void RunDueDestroys()
        {
            // Destroys asked for by OnDestroy are done in the same pass.
            for (int pass = 0; pass < 100; pass++)
            {
                List<PendingDestroy> due = s_PendingDestroys.FindAll(d => d.m_Time <= Time.s_Time);
                if (due.Count == 0) return;
                foreach (PendingDestroy destroy in due) s_PendingDestroys.Remove(destroy);
                foreach (PendingDestroy destroy in due)
                {
                    if (!destroy.m_Object.m_IsDestroyed) DestroyNow(destroy.m_Object);
                }
            }
        }

        internal static void DestroyNow(Object obj)
        {
            GameObject go = obj as GameObject;
            Component component = obj as Component;
            if (!ReferenceEquals(go, null)) DestroyGameObject(go);
            else if (component is Transform) Debug.LogError("Destroying the transform component is not allowed.");
            else if (!ReferenceEquals(component, null)) DestroyComponent(component);
            else obj.m_IsDestroyed = true;
        }

        private static void DestroyGameObject(GameObject go)
        {
            if (go.m_IsDestroyed) return;
            if (go.IsActiveInScene) go.PropagateActivation(false, true);
            List<GameObject> tree = new List<GameObject>();
            CollectTree(go, tree);
            foreach (GameObject member in tree)
            {
                foreach (Component component in member.m_Components.ToArray())
                {
                    MonoBehaviour behaviour = component as MonoBehaviour;
                    if (!ReferenceEquals(behaviour, null)) SendOnDestroy(behaviour);
                }
            }
            Transform parent = go.m_Transform.m_Parent;
            if (!ReferenceEquals(parent, null)) parent.m_Children.Remove(go.m_Transform);
            go.m_Transform.m_Parent = null;
            foreach (GameObject member in tree)
            {
                foreach (Component component in member.m_Components) MarkDestroyed(component);
                member.m_IsDestroyed = true;
                s_GameObjects.Remove(member);
            }
        }

        private static void CollectTree(GameObject go, List<GameObject> tree)
        {
            tree.Add(go);
            foreach (Transform child in go.m_Transform.m_Children) CollectTree(child.m_GameObject, tree);
        }

        private static void DestroyComponent(Component component)
        {
            if (component.m_IsDestroyed) return;
            MonoBehaviour behaviour = component as MonoBehaviour;
            if (!ReferenceEquals(behaviour, null))
            {
                behaviour.OnDeactivated();
                SendOnDestroy(behaviour);
            }
            component.m_GameObject.DetachComponent(component);
            MarkDestroyed(component);
        }

        // OnDestroy only reaches scripts that had been awake.
        private static void SendOnDestroy(MonoBehaviour behaviour)
        {
            Coroutine.StopAll(behaviour);
            MonoBehaviour.CancelAllInvokes(behaviour);
            if (behaviour.m_Awoken && !behaviour.m_IsDestroyed) Messages.Call(behaviour, "OnDestroy");
        }

        private static void MarkDestroyed(Component component)
        {
            component.m_IsDestroyed = true;
            MonoBehaviour behaviour = component as MonoBehaviour;
            if (!ReferenceEquals(behaviour, null))
            {
                s_Behaviours.Remove(behaviour);
                Coroutine.StopAll(behaviour);
                MonoBehaviour.CancelAllInvokes(behaviour);
            }
        }

        #endregion
    }
}
