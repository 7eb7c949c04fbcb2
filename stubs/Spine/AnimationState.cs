// Stand-in for the Spine runtime's AnimationState and TrackEntry: tracks of queued animations whose time advances
// with game time, raising Complete (each time an entry's time passes its duration) and End (replaced or cleared).
using System;
using System.Collections.Generic;

namespace Spine
{
    public class TrackEntry
    {
        internal readonly bool Loop;
        internal float TrackTime, delay, trackLast = -1f, trackEnd = float.MaxValue;
        internal TrackEntry next;
        internal TrackEntry(int trackIndex, Animation animation, bool loop) { TrackIndex = trackIndex; Animation = animation; Loop = loop; }

        public int TrackIndex { get; }
        public Animation Animation { get; }
        public float TimeScale { get; set; } = 1f;
        /// True once the track time has reached the animation's duration (for a looping entry: its first loop).
        public bool IsComplete => TrackTime >= Animation.Duration - AnimationState.Epsilon;
        public override string ToString() => Animation.Name;
    }

    public class AnimationState
    {
        public delegate void TrackEntryDelegate(TrackEntry trackEntry);
        public event TrackEntryDelegate End, Complete;

        internal const float Epsilon = 1e-4f; // frame times summed in floats fall just short of a duration
        static readonly Animation Empty = new Animation("<empty>", 0f);
        readonly SkeletonData data;
        readonly List<TrackEntry> tracks = new List<TrackEntry>();
        readonly List<(bool end, TrackEntry entry)> events = new List<(bool, TrackEntry)>();
        bool draining;

        internal AnimationState(SkeletonData data) { this.data = data; }

        public float TimeScale { get; set; } = 1f;

        public TrackEntry GetCurrent(int trackIndex) => trackIndex < tracks.Count ? tracks[trackIndex] : null;

        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop) => SetAnimation(trackIndex, Find(animationName), loop);
        public TrackEntry SetAnimation(int trackIndex, Animation animation, bool loop)
        {
            var entry = new TrackEntry(trackIndex, Resolve(animation), loop);
            var current = GetCurrent(trackIndex);
            if (current != null) current.next = null; // queued entries are dropped
            SetCurrent(trackIndex, entry);
            Drain();
            return entry;
        }

        public TrackEntry AddAnimation(int trackIndex, string animationName, bool loop, float delay) => AddAnimation(trackIndex, Find(animationName), loop, delay);
        /// Queues after the track's last entry. A delay <= 0 counts from the end of the last entry (for a looping
        /// one, from the end of its current loop); a delay > 0 counts from the start of the last entry.
        public TrackEntry AddAnimation(int trackIndex, Animation animation, bool loop, float delay)
        {
            var entry = new TrackEntry(trackIndex, Resolve(animation), loop);
            var last = GetCurrent(trackIndex);
            while (last?.next != null) last = last.next;
            if (last == null) { SetCurrent(trackIndex, entry); Drain(); }
            else
            {
                last.next = entry;
                if (delay <= 0f)
                {
                    float d = last.Animation.Duration;
                    if (d == 0f) delay = last.TrackTime;
                    else delay += last.Loop ? d * (1 + (int)(last.TrackTime / d)) : Math.Max(d, last.TrackTime);
                }
            }
            entry.delay = delay;
            return entry;
        }

        public TrackEntry AddEmptyAnimation(int trackIndex, float mixDuration, float delay)
        {
            if (delay <= 0f) delay -= mixDuration;
            var entry = AddAnimation(trackIndex, Empty, false, delay);
            entry.trackEnd = mixDuration;
            return entry;
        }

        public void ClearTrack(int trackIndex)
        {
            var current = GetCurrent(trackIndex);
            if (current == null) return;
            current.next = null;
            tracks[trackIndex] = null;
            events.Add((true, current));
            Drain();
        }

        /// Poses the skeleton from the current entries: nothing to pose here; true if any track plays.
        public bool Apply(Skeleton skeleton) => tracks.Exists(t => t != null);

        /// Advances every track by `delta` seconds (times TimeScale and each entry's TimeScale).
        internal void Update(float delta)
        {
            delta *= TimeScale;
            for (int i = 0; i < tracks.Count; i++)
            {
                var e = tracks[i];
                if (e == null) continue;
                float d = delta * e.TimeScale;
                if (e.delay > 0f)
                {
                    e.delay -= d;
                    if (e.delay > 0f) continue;
                    d = -e.delay;
                    e.delay = 0f;
                }
                var n = e.next;
                if (n != null && e.trackLast >= n.delay)
                {
                    float over = e.trackLast - n.delay;
                    n.delay = 0f;
                    n.TrackTime += e.TimeScale == 0f ? 0f : (over / e.TimeScale + delta) * n.TimeScale;
                    SetCurrent(i, n);
                    e = n;
                }
                else if (n == null && e.trackLast >= e.trackEnd)
                {
                    tracks[i] = null;
                    events.Add((true, e));
                    continue;
                }
                else e.TrackTime += d;
                CheckComplete(e);
            }
            Drain();
        }

        void CheckComplete(TrackEntry e)
        {
            float d = e.Animation.Duration, t = e.TrackTime + Epsilon, last = e.trackLast + Epsilon;
            bool complete = e.Loop
                ? d == 0f || Math.Floor(t / d) > Math.Floor(Math.Max(last, 0f) / d)
                : t >= d && last < d;
            e.trackLast = e.TrackTime;
            if (complete) events.Add((false, e));
        }

        Animation Find(string name)
        {
            var a = data.FindAnimation(name);
            if (a == null) throw new ArgumentException("Animation not found: " + name, "animationName");
            return a;
        }

        /// An animation named only by a reference asset takes its duration from this skeleton's data if listed there.
        Animation Resolve(Animation animation)
        {
            if (animation == null) throw new ArgumentNullException(nameof(animation));
            if (animation.bound || !data.strictAnimations) return animation;
            return data.animations.Find(a => a.Name == animation.Name) ?? animation;
        }

        void SetCurrent(int index, TrackEntry entry)
        {
            while (tracks.Count <= index) tracks.Add(null);
            var old = tracks[index];
            tracks[index] = entry;
            if (old != null) events.Add((true, old));
        }

        /// Listeners run after the state has changed; a listener that changes the state queues more events.
        void Drain()
        {
            if (draining) return;
            draining = true;
            try
            {
                while (events.Count > 0)
                {
                    var (end, entry) = events[0];
                    events.RemoveAt(0);
                    (end ? End : Complete)?.Invoke(entry);
                }
            }
            finally { draining = false; events.Clear(); }
        }
    }
}
