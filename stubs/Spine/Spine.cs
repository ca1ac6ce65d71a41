// Stand-in for the Spine runtime (Spine, Spine.Unity): SkeletonAnimation's state records the animation set on each
// track and, advanced by the player loop, fires Complete when an animation ends (on every loop for a looping one).
// There is no skeleton data here: every animation name is found and lasts one second.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Spine
{
    public class Animation { }

    public class SkeletonData
    {
        public Animation FindAnimation(string animationName) { return new Animation(); }
    }

    public class AnimationStateData
    {
        public readonly SkeletonData SkeletonData = new SkeletonData();
    }

    public class EventData
    {
        public string Name;
    }

    public class Event
    {
        public EventData Data;
    }

    public class TrackEntry
    {
        internal const float Duration = 1f;
        internal readonly bool Loop;
        public float time;

        internal TrackEntry(bool loop) { Loop = loop; }
    }

    public class AnimationState
    {
        public delegate void CompleteDelegate(AnimationState state, int trackIndex, int loopCount);
        public event CompleteDelegate Complete;

        public readonly AnimationStateData Data = new AnimationStateData();
        readonly Dictionary<int, TrackEntry> tracks = new Dictionary<int, TrackEntry>();

        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            var entry = new TrackEntry(loop);
            tracks[trackIndex] = entry;
            return entry;
        }

        public void Update(float delta)
        {
            foreach (var track in new List<KeyValuePair<int, TrackEntry>>(tracks))
            {
                TrackEntry entry = track.Value;
                float last = entry.time;
                entry.time += delta;
                int loopsBefore = (int)(last / TrackEntry.Duration), loopsNow = (int)(entry.time / TrackEntry.Duration);
                bool completed = entry.Loop ? loopsNow > loopsBefore : last < TrackEntry.Duration && entry.time >= TrackEntry.Duration;
                if (completed && Complete != null) Complete(this, track.Key, loopsNow);
            }
        }
    }
}

namespace Spine.Unity
{
    [AttributeUsage(AttributeTargets.Field)]
    public class SpineAnimation : Attribute { }

    public class SkeletonAnimation : MonoBehaviour
    {
        public Spine.AnimationState state = new Spine.AnimationState();

        void Update() { state.Update(Time.deltaTime); }
    }
}
