// Stand-in for Unity's Animator, AnimationClip and AnimationEvent: an Animator plays one named state at a time on
// game time, moves between states on integer parameters, and a state's clip events call their functions on the
// Animator's object; nothing is animated.
using System;
using System.Collections.Generic;
using UnityEngine.StandIn;

namespace UnityEngine
{
    [Serializable]
    public sealed class AnimationEvent
    {
        public float time;
        public string functionName = "";
        public int intParameter;
        public float floatParameter;
        public string stringParameter = "";
        public Object objectReferenceParameter;
    }

    public sealed class AnimationClip : Object
    {
        [SerializeField] float m_Length = 1f;
        [SerializeField] bool m_IsLooping;
        [SerializeField] List<AnimationEvent> m_Events = new List<AnimationEvent>();

        // Stand-in data a builder sets (Unity derives length and looping from the clip's curves and settings).
        public float length { get => m_Length; set => m_Length = value; }
        public bool isLooping { get => m_IsLooping; set => m_IsLooping = value; }
        public AnimationEvent[] events { get => m_Events.ToArray(); set => m_Events = new List<AnimationEvent>(value ?? new AnimationEvent[0]); }
        public void AddEvent(AnimationEvent evt) => m_Events.Add(evt);
    }

    /// The states are the clips in `states` (stand-in data a builder fills, in place of a controller): Play(name)
    /// plays the clip of that name; a name with no clip plays a 1 s state without events. When the Animator is
    /// enabled it enters its default state, the first of `states`, and disabling it leaves the state, as in Unity.
    /// Each frame it first takes the first of `transitions` that leaves its state with its parameter's value.
    public class Animator : Behaviour
    {
        [SerializeField] List<AnimationClip> m_States = new List<AnimationClip>();
        [SerializeField] List<Transition> m_Transitions = new List<Transition>();
        [SerializeField] float m_Speed = 1f;

        /// The controller's move from one state to another while an integer parameter has a value.
        [Serializable]
        public sealed class Transition { public string from, parameter, to; public int value; }

        // runtime only
        AnimationClip state;
        float stateTime;   // seconds into the state, counting every loop
        bool atStart;      // events at the state's start time have not fired yet
        int plays;
        readonly Dictionary<string, int> integers = new Dictionary<string, int>();

        public List<AnimationClip> states => m_States;
        /// The state playing now, by name (null while disabled).
        public string stateName { get; private set; }
        public List<Transition> transitions => m_Transitions;
        public float speed { get => m_Speed; set => m_Speed = value; }

        float Length => state == null ? 1f : Mathf.Max(0f, state.length);
        bool Looping => state != null && state.isLooping;

        public void Play(string stateName) => Play(stateName, -1, float.NegativeInfinity);
        public void Play(string stateName, int layer) => Play(stateName, layer, float.NegativeInfinity);
        /// Without a normalizedTime, playing the state that is still running goes on with it, as in Unity.
        public void Play(string stateName, int layer, float normalizedTime)
        {
            bool running = this.stateName == stateName && (Looping || stateTime < Length);
            if (float.IsNegativeInfinity(normalizedTime) && running) return;
            this.stateName = stateName;
            state = m_States.Find(s => s != null && s.name == stateName);
            stateTime = float.IsNegativeInfinity(normalizedTime) ? 0f : normalizedTime * Length;
            atStart = true;
            plays++;
        }

        public void SetInteger(string name, int value) => integers[name] = value;

        /// Stops the recorder's playback mode; this stand-in records nothing, so nothing changes.
        public void StopPlayback() { }

        void OnEnable() { if (m_States.Count > 0 && m_States[0] != null) Play(m_States[0].name, 0, 0f); }
        void OnDisable() { stateName = null; state = null; }

        void Update()
        {
            if (stateName == null) return;
            var move = m_Transitions.Find(t => t.from == stateName && integers.TryGetValue(t.parameter, out int v) && v == t.value);
            if (move != null) Play(move.to, 0, 0f);
            float from = stateTime, to = stateTime + Time.deltaTime * m_Speed, len = Length;
            bool first = atStart;
            atStart = false;
            stateTime = to;
            if (state == null || to < from) return;
            var clip = state;
            int play = plays;
            var events = clip.events;
            int lastCycle = Looping && len > 0f ? (int)Math.Floor(to / len) : 0;
            for (int cycle = Looping && len > 0f ? (int)Math.Floor(from / len) : 0; cycle <= lastCycle; cycle++)
                foreach (var e in events)
                {
                    float t = cycle * len + e.time;
                    if ((t > from || (first && t == from)) && t <= to && (Looping || e.time <= len))
                    {
                        Fire(clip, e);
                        if (plays != play || !isActiveAndEnabled) return;
                    }
                }
        }

        void Fire(AnimationClip clip, AnimationEvent e)
        {
            bool received = false;
            foreach (var c in gameObject.GetComponents<Component>())
            {
                var m = c == null ? null : Messages.Find(c.GetType(), e.functionName);
                if (m == null) continue;
                received = true;
                var ps = m.GetParameters();
                var pt = ps.Length == 0 ? null : ps[0].ParameterType;
                object arg = pt == null ? null : pt == typeof(int) ? e.intParameter : pt == typeof(float) ? e.floatParameter
                    : pt == typeof(string) ? e.stringParameter : pt == typeof(AnimationEvent) ? e : (object)e.objectReferenceParameter;
                if (pt == null) Engine.Send(c, e.functionName); else Engine.Send(c, e.functionName, new[] { arg });
            }
            if (!received)
                Engine.Fault("'" + gameObject.name + "' AnimationEvent '" + e.functionName + "' on animation '" + clip.name + "' has no receiver! Are you missing a component?");
        }
    }
}

namespace UnityEngine.Animations
{
    [Flags]
    public enum Axis { None = 0, X = 1, Y = 2, Z = 4 }
}
