// Stand-in for the Spine runtime's data and animation state (spine-csharp): plain timing of named animations, no bones or meshes.
using System;
using System.Collections.Generic;

namespace Spine
{
    /// <summary>
    /// ExposedList here derives from List&lt;T&gt; and adds nothing, whereas Spine's ExposedList
    /// keeps its own public Items array and Count field and does not derive from List&lt;T&gt;.
    /// </summary>
    public class ExposedList<T> : List<T>
    {
    }

    public class Animation
    {
        internal Animation(string name, float duration)
        {
            Name = name;
            Duration = duration;
        }

        public string Name { get; private set; }
        public float Duration { get; private set; }
    }

    public class SkeletonData
    {
        internal SkeletonData()
        {
        }

        public ExposedList<Animation> Animations { get; } = new ExposedList<Animation>();

        /// <summary>
        /// A null animationName makes this stub search the list and return null, unless an
        /// animation is itself named null; Spine's FindAnimation throws ArgumentNullException for a
        /// null name.
        /// </summary>
        public Animation FindAnimation(string animationName)
        {
            foreach (Animation animation in Animations)
            {
                if (animation.Name == animationName)
                {
                    return animation;
                }
            }
            return null;
        }
    }

    public class AnimationStateData
    {
        internal AnimationStateData(SkeletonData skeletonData)
        {
            SkeletonData = skeletonData;
        }

        public SkeletonData SkeletonData { get; private set; }
    }

    // No slots or attachments exist in the stand-in, so the setup pose is the only pose.
    public class Skeleton
    {
        internal Skeleton(SkeletonData data)
        {
            this.data = data;
        }

        internal readonly SkeletonData data;

        public void SetSlotsToSetupPose()
        {
        }
    }

    public class TrackEntry
    {
        internal TrackEntry next;
        internal float delay;
        internal bool completed;

        public Animation Animation { get; internal set; }
        public bool Loop { get; set; }
        public float TrackTime { get; set; }

        public event AnimationState.TrackEntryDelegate Complete;

        internal void OnComplete()
        {
            Complete?.Invoke(this);
        }

        // Track time at which the entry queued after this one starts: after the play-through in
        // progress (plus a non-positive delay), or a positive delay after this entry started.
        internal float NextStart()
        {
            if (next.delay > 0)
            {
                return next.delay;
            }
            float d = Animation.Duration;
            if (Loop && d > 0)
            {
                return d * ((int)(TrackTime / d) + 1) + next.delay;
            }
            return Math.Max(d + next.delay, 0);
        }
    }

    public class AnimationState
    {
        public delegate void TrackEntryDelegate(TrackEntry trackEntry);

        private readonly List<TrackEntry> m_tracks = new List<TrackEntry>();

        internal AnimationState(AnimationStateData data)
        {
            Data = data;
        }

        public AnimationStateData Data { get; private set; }

        public event TrackEntryDelegate Complete;

        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            return SetAnimation(trackIndex, Find(animationName), loop);
        }

        public TrackEntry SetAnimation(int trackIndex, Animation animation, bool loop)
        {
            if (animation == null)
            {
                throw new ArgumentNullException("animation", "animation cannot be null.");
            }
            var entry = new TrackEntry { Animation = animation, Loop = loop };
            SetTrack(trackIndex, entry);
            return entry;
        }

        public TrackEntry AddAnimation(int trackIndex, string animationName, bool loop, float delay)
        {
            return AddAnimation(trackIndex, Find(animationName), loop, delay);
        }

        // Queues the animation after the last one on the track; on an empty track it starts at
        // once, postponed by a positive delay.
        public TrackEntry AddAnimation(int trackIndex, Animation animation, bool loop, float delay)
        {
            if (animation == null)
            {
                throw new ArgumentNullException("animation", "animation cannot be null.");
            }
            var entry = new TrackEntry { Animation = animation, Loop = loop, delay = delay };
            TrackEntry last = trackIndex < m_tracks.Count ? m_tracks[trackIndex] : null;
            if (last == null)
            {
                entry.delay = Math.Max(delay, 0);
                SetTrack(trackIndex, entry);
                return entry;
            }
            while (last.next != null)
            {
                last = last.next;
            }
            last.next = entry;
            return entry;
        }

        // Advances every track: Complete fires when a play-through ends (each loop for a looping
        // entry, once for the others, which then hold their last pose); then a queued entry starts.
        public void Update(float delta)
        {
            for (int i = 0; i < m_tracks.Count; i++)
            {
                TrackEntry entry = m_tracks[i];
                if (entry == null)
                {
                    continue;
                }
                float step = delta;
                if (entry.delay > 0)
                {
                    entry.delay -= step;
                    if (entry.delay > 0)
                    {
                        continue;
                    }
                    step = -entry.delay;
                    entry.delay = 0;
                }
                float before = entry.TrackTime;
                entry.TrackTime += step;
                if (FireCompletes(entry, before) && m_tracks[i] != entry)
                {
                    continue;
                }
                TrackEntry next = entry.next;
                if (next != null)
                {
                    float start = entry.NextStart();
                    if (entry.TrackTime >= start)
                    {
                        m_tracks[i] = next;
                        next.delay = 0;
                        next.TrackTime = entry.TrackTime - start;
                        FireCompletes(next, 0);
                    }
                }
            }
        }

        private bool FireCompletes(TrackEntry entry, float before)
        {
            float d = entry.Animation.Duration;
            int count;
            if (entry.Loop && d > 0)
            {
                count = (int)(entry.TrackTime / d) - (int)(before / d);
            }
            else
            {
                count = !entry.completed && entry.TrackTime >= d ? 1 : 0;
            }
            for (int n = 0; n < count; n++)
            {
                entry.completed = true;
                entry.OnComplete();
                Complete?.Invoke(entry);
            }
            return count > 0;
        }

        private void SetTrack(int trackIndex, TrackEntry entry)
        {
            while (m_tracks.Count <= trackIndex)
            {
                m_tracks.Add(null);
            }
            m_tracks[trackIndex] = entry;
        }

        private Animation Find(string animationName)
        {
            Animation animation = Data.SkeletonData != null ? Data.SkeletonData.FindAnimation(animationName) : null;
            if (animation == null)
            {
                throw new ArgumentException("Animation not found: " + animationName, "animationName");
            }
            return animation;
        }
    }
}
