// Stand-in for Unity's legacy Animation: clips play for their length at each state's speed and fire their events (no curves are applied).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Animation : Behaviour, IEnumerable
    {
        [SerializeField] private AnimationClip m_Animation;
        // The clips and their state names.
        [SerializeField] private AnimationClip[] m_Animations = new AnimationClip[0];
        [SerializeField] private string[] m_AnimationNames = new string[0];
        [SerializeField] private WrapMode m_WrapMode = WrapMode.Default;
        [SerializeField] private bool m_PlayAutomatically = true;

        // Runtime playback, built from the clips on first use.
        private List<AnimationState> m_States;
        private Queue<AnimationState> m_Queued;
        private bool m_AutoPlayPending;
        private bool m_PlayCalled;

        // The default clip; the stand-in also adds it as a state, as the editor does.
        public AnimationClip clip
        {
            get { return m_Animation; }
            set
            {
                m_Animation = value;
                if (value != null && this[value.name] == null) AddClip(value, value.name);
            }
        }

        public bool playAutomatically { get { return m_PlayAutomatically; } set { m_PlayAutomatically = value; } }
        public WrapMode wrapMode { get { return m_WrapMode; } set { m_WrapMode = value; } }

        public AnimationState this[string name]
        {
            get
            {
                foreach (AnimationState state in States)
                {
                    if (state.name == name) return state;
                }
                return null;
            }
        }

        public bool isPlaying
        {
            get
            {
                foreach (AnimationState state in States)
                {
                    if (state.enabled) return true;
                }
                return false;
            }
        }

        public bool IsPlaying(string name)
        {
            AnimationState state = this[name];
            return state != null && state.enabled;
        }

        public void AddClip(AnimationClip clip, string newName)
        {
            RemoveClip(newName);
            List<AnimationClip> clips = new List<AnimationClip>(m_Animations);
            List<string> names = new List<string>(m_AnimationNames);
            clips.Add(clip);
            names.Add(newName);
            m_Animations = clips.ToArray();
            m_AnimationNames = names.ToArray();
            // Unity plays only clips marked legacy in this component and logs an error for others.
            // This stub adds a state for any clip, whatever its legacy flag.
            States.Add(new AnimationState(this, clip, newName));
        }

        // A clip added again under a name replaces the one there.
        private void RemoveClip(string clipName)
        {
            int index = System.Array.IndexOf(m_AnimationNames, clipName);
            if (index < 0) return;
            List<AnimationClip> clips = new List<AnimationClip>(m_Animations);
            List<string> names = new List<string>(m_AnimationNames);
            clips.RemoveAt(index);
            names.RemoveAt(index);
            m_Animations = clips.ToArray();
            m_AnimationNames = names.ToArray();
            States.RemoveAll(s => s.name == clipName);
        }

        public AnimationClip GetClip(string name)
        {
            AnimationState state = this[name];
            return state != null ? state.clip : null;
        }

        // Plays the default clip.
        public bool Play()
        {
            NotePlayCall();
            if (m_Animation == null) return false;
            return Play(m_Animation.name);
        }

        // Stops the other states; a state already playing goes on from where it is.
        public bool Play(string animation)
        {
            NotePlayCall();
            AnimationState state = this[animation];
            if (state == null)
            {
                Debug.LogWarning("The AnimationState could not be played because it couldn't be found!\nPlease attach an animation clip with the name '" + animation + "' to this animation.");
                return false;
            }
            // Unity's Play(name) by default stops only the states on the same layer as the named
            // one. This stub stops every other state whatever its layer, and the weight it sets
            // blends nothing.
            Queued.Clear();
            StartState(state);
            return true;
        }

        // Plays the state once everything playing now has stopped (at once when nothing plays).
        public AnimationState PlayQueued(string animation)
        {
            NotePlayCall();
            AnimationState state = this[animation];
            if (state == null) return null;
            // Unity's PlayQueued plays a new copy of the state, so the same clip can be queued
            // several times and the state it returns is that copy. This stub queues and returns
            // the named state itself, so queuing it twice queues one state twice.
            if (!isPlaying) StartState(state);
            else Queued.Enqueue(state);
            return state;
        }

        // Stopping rewinds.
        public void Stop()
        {
            NotePlayCall();
            Queued.Clear();
            foreach (AnimationState state in States) StopState(state);
        }

        public void Stop(string name)
        {
            NotePlayCall();
            AnimationState state = this[name];
            if (state != null) StopState(state);
        }

        // Applies the states at their current time; with no curves there is nothing to apply.
        public void Sample()
        {
        }

        public IEnumerator GetEnumerator()
        {
            return States.ToArray().GetEnumerator();
        }

        private List<AnimationState> States
        {
            get
            {
                EnsurePlayback();
                return m_States;
            }
        }

        private Queue<AnimationState> Queued
        {
            get
            {
                EnsurePlayback();
                return m_Queued;
            }
        }

        // A call on an active object stands instead of playing automatically; calls while inactive don't.
        private void NotePlayCall()
        {
            EnsurePlayback();
            if (gameObject != null && gameObject.activeInHierarchy) m_PlayCalled = true;
        }

        // Stopped states for the clips; the default clip plays automatically at the next tick.
        private void EnsurePlayback()
        {
            if (m_States != null) return;
            m_States = new List<AnimationState>();
            for (int i = 0; i < m_Animations.Length; i++)
            {
                if (m_Animations[i] != null) m_States.Add(new AnimationState(this, m_Animations[i], m_AnimationNames[i]));
            }
            m_Queued = new Queue<AnimationState>();
            m_AutoPlayPending = true;
            m_PlayCalled = false;
        }

        private void StartState(AnimationState state)
        {
            foreach (AnimationState other in States)
            {
                if (other != state) StopState(other);
            }
            if (!state.enabled) state.enabled = true;
            state.weight = 1f;
        }

        private static void StopState(AnimationState state)
        {
            state.enabled = false;
            state.time = 0f;
        }

        // Called once a frame by Engine.Step: every Animation of the scene, active or not.
        internal static void TickAll(float deltaTime)
        {
            foreach (Animation animation in SceneComponents.All<Animation>())
            {
                if (animation != null) animation.Tick(deltaTime);
            }
        }

        private void Tick(float deltaTime)
        {
            EnsurePlayback();
            if (!gameObject.activeInHierarchy)
            {
                // Activating the object again plays the default clip again.
                m_AutoPlayPending = true;
                m_PlayCalled = false;
                return;
            }
            if (!enabled) return;

            if (m_AutoPlayPending)
            {
                m_AutoPlayPending = false;
                if (m_PlayAutomatically && !m_PlayCalled && m_Animation != null) Play();
            }

            // Advance every playing state first, then send the events it passed, then start the queue.
            List<KeyValuePair<float, AnimationEvent>> fired = new List<KeyValuePair<float, AnimationEvent>>();
            List<AnimationState> firedStates = new List<AnimationState>();
            foreach (AnimationState state in States.ToArray())
            {
                if (!state.enabled) continue;
                Advance(state, deltaTime, fired, firedStates);
            }
            for (int i = 0; i < fired.Count; i++)
            {
                if (this == null || !gameObject.activeInHierarchy) break;
                SendEvent(fired[i].Value, firedStates[i]);
            }
            if (this != null && !isPlaying && Queued.Count > 0) StartState(Queued.Dequeue());
        }

        private static void Advance(AnimationState state, float deltaTime, List<KeyValuePair<float, AnimationEvent>> fired, List<AnimationState> firedStates)
        {
            float length = state.length;
            float from = state.time;
            float to = from + deltaTime * state.speed;
            WrapMode mode = state.EffectiveWrapMode;
            bool repeats = mode == WrapMode.Loop || mode == WrapMode.PingPong;

            if (repeats)
            {
                // A looping state's time keeps growing (normalizedTime passes 1); events fire every cycle.
                state.time = to;
                CollectEvents(state, Math.Min(from, to), Math.Max(from, to), false, true, fired, firedStates);
                return;
            }

            bool ended = state.speed >= 0f ? to >= length && deltaTime * state.speed > 0f : to <= 0f && deltaTime * state.speed < 0f;
            if (!ended)
            {
                state.time = to;
                CollectEvents(state, Math.Min(from, to), Math.Max(from, to), false, false, fired, firedStates);
                return;
            }

            float end = state.speed >= 0f ? length : 0f;
            if (from != end) CollectEvents(state, Math.Min(from, end), Math.Max(from, end), true, false, fired, firedStates);
            if (mode == WrapMode.ClampForever)
            {
                state.time = end;
            }
            else
            {
                // Once: stops and rewinds at the end.
                StopState(state);
            }
        }

        private static void CollectEvents(AnimationState state, float from, float to, bool includeEnd, bool repeats, List<KeyValuePair<float, AnimationEvent>> fired, List<AnimationState> firedStates)
        {
            List<AnimationEvent> events = state.clip.EventList;
            if (events.Count == 0) return;
            float length = state.length;
            List<KeyValuePair<float, AnimationEvent>> found = new List<KeyValuePair<float, AnimationEvent>>();
            foreach (AnimationEvent evt in events)
            {
                if (!repeats || length <= 0f)
                {
                    if (evt.time >= from && (evt.time < to || (includeEnd && evt.time <= to))) found.Add(new KeyValuePair<float, AnimationEvent>(evt.time, evt));
                    continue;
                }
                // Occurrences evt.time + k * length inside [from, to); a long step fires each cycle, up to a limit.
                double k = Math.Ceiling((from - evt.time) / length);
                for (int n = 0; n < 1000; n++, k++)
                {
                    float t = (float)(evt.time + k * length);
                    if (t >= to) break;
                    if (t >= from) found.Add(new KeyValuePair<float, AnimationEvent>(t, evt));
                }
            }
            found.Sort((a, b) => a.Key.CompareTo(b.Key));
            foreach (KeyValuePair<float, AnimationEvent> pair in found)
            {
                fired.Add(pair);
                firedStates.Add(state);
            }
        }

        // The receiver takes no parameter or the event's string.
        private void SendEvent(AnimationEvent evt, AnimationState state)
        {
            if (string.IsNullOrEmpty(evt.functionName)) return;
            MethodInfo receiver = FindReceiver(evt.functionName);
            if (receiver == null)
            {
                Debug.LogError("AnimationEvent '" + evt.functionName + "' on animation '" + state.name + "' has no receiver! Are you missing a component?");
                return;
            }
            // In Unity a one-parameter receiver can also take the event's float, int, object
            // reference or the AnimationEvent itself. This stub's events carry only a string, and
            // FindReceiver accepts any one-parameter method, which is still sent that string.
            if (receiver.GetParameters().Length == 0) gameObject.SendMessage(evt.functionName, SendMessageOptions.DontRequireReceiver);
            else gameObject.SendMessage(evt.functionName, evt.stringParameter, SendMessageOptions.DontRequireReceiver);
        }

        private MethodInfo FindReceiver(string functionName)
        {
            foreach (MonoBehaviour behaviour in gameObject.GetComponents<MonoBehaviour>())
            {
                for (Type type = behaviour.GetType(); type != null && type != typeof(MonoBehaviour); type = type.BaseType)
                {
                    foreach (MethodInfo method in type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (method.Name == functionName && method.GetParameters().Length <= 1) return method;
                    }
                }
            }
            return null;
        }
    }
}
