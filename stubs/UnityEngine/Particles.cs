// Stand-in for UnityEngine.ParticleSystem: plays on game time for main.duration (then its last particles live
// main.startLifetime) unless it loops, stops, and then runs its stop action; emits and draws no particles.
using UnityEngine.StandIn;

namespace UnityEngine
{
    public enum ParticleSystemStopAction { None, Disable, Destroy, Callback }
    public enum ParticleSystemStopBehavior { StopEmittingAndClear, StopEmitting }

    public class ParticleSystem : Component
    {
        // Unity's defaults for a new system: 5 s, looping, particles live 5 s, plays on awake.
        [SerializeField] float m_Duration = 5f;
        [SerializeField] bool m_Looping = true;
        [SerializeField] float m_StartLifetime = 5f;
        [SerializeField] bool m_PlayOnAwake = true;
        [SerializeField] float m_SimulationSpeed = 1f;
        [SerializeField] ParticleSystemStopAction m_StopAction;

        // runtime only
        bool playing, emitting;
        float time, dieAt;   // seconds since Play; when the last particles die once emission has ended

        /// Read and written through a copy, as in Unity: `var main = ps.main; main.loop = false;`.
        public struct MainModule
        {
            readonly ParticleSystem ps;
            internal MainModule(ParticleSystem ps) { this.ps = ps; }
            public float duration { get => ps.m_Duration; set => ps.m_Duration = value; }
            public bool loop { get => ps.m_Looping; set => ps.m_Looping = value; }
            public float startLifetime { get => ps.m_StartLifetime; set => ps.m_StartLifetime = value; }
            public bool playOnAwake { get => ps.m_PlayOnAwake; set => ps.m_PlayOnAwake = value; }
            public float simulationSpeed { get => ps.m_SimulationSpeed; set => ps.m_SimulationSpeed = value; }
            public ParticleSystemStopAction stopAction { get => ps.m_StopAction; set => ps.m_StopAction = value; }
        }

        public MainModule main => new MainModule(this);
        public bool isPlaying => playing;
        public bool isEmitting => emitting;
        public bool isStopped => !playing;

        ParticleSystem[] Systems(bool withChildren) => withChildren ? GetComponentsInChildren<ParticleSystem>() : new[] { this };

        public void Play() => Play(true);
        public void Play(bool withChildren)
        {
            foreach (var ps in Systems(withChildren))
            {
                if (ps.emitting || !ps.gameObject.activeInHierarchy) continue;
                ps.playing = ps.emitting = true;
                ps.time = 0f;
            }
        }

        public void Stop() => Stop(true, ParticleSystemStopBehavior.StopEmitting);
        public void Stop(bool withChildren) => Stop(withChildren, ParticleSystemStopBehavior.StopEmitting);
        public void Stop(bool withChildren, ParticleSystemStopBehavior stopBehavior)
        {
            foreach (var ps in Systems(withChildren))
            {
                if (!ps.playing) continue;
                if (stopBehavior == ParticleSystemStopBehavior.StopEmittingAndClear) { ps.Stopped(); continue; }
                if (ps.emitting) { ps.emitting = false; ps.dieAt = ps.time + ps.m_StartLifetime; }
            }
        }

        /// Removes the live particles: a system that no longer emits has stopped.
        public void Clear() => Clear(true);
        public void Clear(bool withChildren)
        {
            foreach (var ps in Systems(withChildren))
                if (ps.playing && !ps.emitting) ps.Stopped();
        }

        void Update()
        {
            if (!playing) return;
            time += Time.deltaTime * m_SimulationSpeed;
            if (emitting && !m_Looping && time >= m_Duration) { emitting = false; dieAt = m_Duration + m_StartLifetime; }
            if (!emitting && time >= dieAt) Stopped();
        }

        void Stopped()
        {
            playing = emitting = false;
            time = 0f;
            switch (m_StopAction)
            {
                case ParticleSystemStopAction.Callback: Engine.SendMessage(gameObject, "OnParticleSystemStopped", null); break;
                case ParticleSystemStopAction.Destroy: Destroy(gameObject); break;
                case ParticleSystemStopAction.Disable: gameObject.SetActive(false); break;
            }
        }

        void OnEnable() { if (m_PlayOnAwake) Play(false); }
        void OnDisable() { playing = emitting = false; time = 0f; }
    }
}
