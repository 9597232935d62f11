// Stand-in for Spine's runtime (Animation, SkeletonData, Skeleton, AnimationState, TrackEntry): no
// skeleton files exist, so a skeleton's data starts empty and an animation name first used is added
// to it with a Duration of 1 s. The state keeps a current entry and a queue a track; Update (called
// by the owning component each frame) advances every current entry's TrackTime; a non-looping entry
// ends at its Duration, then the next queued one starts after its delay (a looping one stays until
// replaced). Start fires whenever an entry becomes current.
using System;
using System.Collections.Generic;

namespace Spine
{
    public class Animation
    {
        public string Name { get; }
        public float Duration { get; }

        internal Animation(string name, float duration)
        {
            Name = name;
            Duration = duration;
        }
    }

    public class ExposedList<T>
    {
        public T[] Items { get; private set; } = new T[0];

        internal void Add(T item)
        {
            T[] items = Items;
            Array.Resize(ref items, items.Length + 1);
            items[items.Length - 1] = item;
            Items = items;
        }
    }

    public class SkeletonData
    {
        /// <summary>Seconds given to an animation the skeleton has not heard of before.</summary>
        internal const float UnknownDuration = 1f;

        public ExposedList<Animation> Animations { get; } = new ExposedList<Animation>();

        /// <summary>The animation of that name, added with a Duration of 1 s if it is new.</summary>
        internal Animation Get(string name)
        {
            foreach (Animation a in Animations.Items)
                if (a.Name == name) return a;
            var added = new Animation(name, UnknownDuration);
            Animations.Add(added);
            return added;
        }
    }

    public class Skeleton
    {
        public readonly SkeletonData data = new SkeletonData();
    }

    public class TrackEntry
    {
        internal double time;

        internal TrackEntry(Animation animation, bool loop, float delay)
        {
            Animation = animation;
            Loop = loop;
            Delay = delay;
        }

        public Animation Animation { get; }
        public bool Loop { get; }
        internal float Delay { get; }

        /// <summary>Seconds since the entry became current; keeps counting through loops and after the end.</summary>
        public float TrackTime => (float)time;

        /// <summary>A non-looping entry that has played its whole Duration.</summary>
        internal bool Ended => !Loop && time >= Animation.Duration;
    }

    public delegate void TrackEntryDelegate(TrackEntry trackEntry);

    public class AnimationState
    {
        sealed class Track
        {
            public TrackEntry current;
            public readonly List<TrackEntry> queue = new List<TrackEntry>();
            /// <summary>How long the head of the queue has waited since the track fell free.</summary>
            public double waited;
        }

        readonly SkeletonData data;
        readonly List<Track> tracks = new List<Track>();

        /// <summary>Raised when an entry becomes the current one of its track.</summary>
        public event TrackEntryDelegate Start;

        internal AnimationState(SkeletonData data) => this.data = data;

        public TrackEntry GetCurrent(int trackIndex) => trackIndex < tracks.Count ? tracks[trackIndex].current : null;

        /// <summary>Drops the track's queue and plays the animation from now.</summary>
        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            Track track = TrackAt(trackIndex);
            var entry = new TrackEntry(data.Get(animationName), loop, 0f);
            track.queue.Clear();
            Begin(track, entry, 0);
            return entry;
        }

        /// <summary>Queues the animation to start delay seconds after the entries before it end (at once on a free track with no delay).</summary>
        public TrackEntry AddAnimation(int trackIndex, string animationName, bool loop, float delay)
        {
            Track track = TrackAt(trackIndex);
            var entry = new TrackEntry(data.Get(animationName), loop, delay);
            if (track.queue.Count == 0) track.waited = 0;
            track.queue.Add(entry);
            StartQueued(track);
            return entry;
        }

        /// <summary>Empties every track: no current entries, nothing queued.</summary>
        public void ClearTracks()
        {
            foreach (Track track in tracks)
            {
                track.current = null;
                track.queue.Clear();
                track.waited = 0;
            }
        }

        /// <summary>Advances every track by delta seconds.</summary>
        internal void Update(float delta)
        {
            for (int i = 0; i < tracks.Count; i++)
            {
                Track track = tracks[i];
                double free = delta;
                TrackEntry current = track.current;
                if (current != null)
                {
                    current.time += delta;
                    free = current.Ended ? Math.Min(delta, current.time - current.Animation.Duration) : 0;
                }
                if (track.queue.Count == 0) continue;
                track.waited += free;
                StartQueued(track);
            }
        }

        Track TrackAt(int index)
        {
            if (index < 0) throw new ArgumentOutOfRangeException(nameof(index));
            while (tracks.Count <= index) tracks.Add(new Track());
            return tracks[index];
        }

        /// <summary>Starts queued entries whose delay has passed since the track fell free, carrying the time over.</summary>
        void StartQueued(Track track)
        {
            while (track.queue.Count > 0 && (track.current == null || track.current.Ended) && track.waited >= track.queue[0].Delay)
            {
                TrackEntry next = track.queue[0];
                track.queue.RemoveAt(0);
                Begin(track, next, track.waited - next.Delay);
            }
        }

        void Begin(Track track, TrackEntry entry, double time)
        {
            track.current = entry;
            entry.time = time;
            track.waited = entry.Ended ? time - entry.Animation.Duration : 0;
            Start?.Invoke(entry);
        }
    }
}
