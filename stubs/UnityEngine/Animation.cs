// Stand-in for UnityEngine.Animation (legacy), its states, clips and events (the Unity engine is not available here).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum WrapMode
    {
        Default = 0,
        Once = 1,
        Clamp = 1,
        Loop = 2,
        PingPong = 4,
        ClampForever = 8
    }

    public enum PlayMode
    {
        StopSameLayer = 0,
        StopAll = 4
    }

    // An event of a clip: sent to the animated GameObject when the state's time crosses it.
    public sealed class AnimationEvent
    {
        private string mString;
        // 0 none, 3 string: the parameter last set is the one sent
        private int mParameterKind;

        public string functionName = "";
        public float time;

        public string stringParameter
        {
            get { return mString; }
            set { mString = value; mParameterKind = 3; }
        }

        internal void Send(GameObject target)
        {
            if (target == null || string.IsNullOrEmpty(functionName))
            {
                return;
            }
            switch (mParameterKind)
            {
                case 3:
                    target.SendMessage(functionName, mString, SendMessageOptions.DontRequireReceiver);
                    break;
                default:
                    target.SendMessage(functionName, SendMessageOptions.DontRequireReceiver);
                    break;
            }
        }
    }

    // A clip: a name, a length and its events (no curves: nothing is drawn here).
    public class AnimationClip : Object
    {
        private float mLength = 1f;
        private List<AnimationEvent> mEvents = new List<AnimationEvent>();

        public WrapMode wrapMode = WrapMode.Default;

        public AnimationClip()
        {
        }

        public AnimationClip(string clipName, float clipLength)
        {
            name = clipName;
            mLength = clipLength;
        }

        public float length
        {
            get { return mLength; }
            set { mLength = value; }
        }

        public AnimationEvent[] events
        {
            get { return mEvents.ToArray(); }
            set { mEvents = new List<AnimationEvent>(value ?? new AnimationEvent[0]); }
        }

        public void AddEvent(AnimationEvent evt)
        {
            if (evt != null)
            {
                mEvents.Add(evt);
            }
        }

        internal List<AnimationEvent> EventList
        {
            get { return mEvents; }
        }
    }

    // Unity's base of AnimationState: true while it exists.
    public class TrackedReference
    {
        public static bool operator ==(TrackedReference x, TrackedReference y)
        {
            return (object)x == (object)y;
        }

        public static bool operator !=(TrackedReference x, TrackedReference y)
        {
            return (object)x != (object)y;
        }

        public override bool Equals(object o)
        {
            return (object)this == o;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public static implicit operator bool(TrackedReference exists)
        {
            return (object)exists != null;
        }
    }

    public sealed class AnimationState : TrackedReference
    {
        private string mName;
        private AnimationClip mClip;
        internal bool mPlaceholder;
        internal bool mFading;
        internal float mFadeTarget;
        internal float mFadeRate;

        public bool enabled;
        public float weight;
        public float speed = 1f;
        public float time;
        public WrapMode wrapMode;
        public int layer;

        internal AnimationState(string stateName, AnimationClip stateClip, bool placeholder)
        {
            mName = stateName;
            mClip = stateClip;
            mPlaceholder = placeholder;
            wrapMode = stateClip.wrapMode;
        }

        public string name
        {
            get { return mName; }
            set { mName = value; }
        }

        public AnimationClip clip
        {
            get { return mClip; }
        }

        internal void SetClip(AnimationClip newClip)
        {
            mClip = newClip;
            mPlaceholder = false;
            wrapMode = newClip.wrapMode;
        }

        public float length
        {
            get { return mClip.length; }
        }

        public float normalizedTime
        {
            get
            {
                float len = length;
                return len > 0f ? time / len : 0f;
            }
            set { time = value * length; }
        }

        internal void Halt()
        {
            enabled = false;
            time = 0f;
            mFading = false;
        }

        internal void FadeTo(float target, float fadeLength)
        {
            if (fadeLength <= 0f)
            {
                weight = target;
                mFading = false;
                return;
            }
            mFadeTarget = target;
            mFadeRate = 1f / fadeLength;
            mFading = true;
        }
    }

    public class Animation : Behaviour, IEnumerable
    {
        // A state name no clip describes gets a placeholder clip of this length (missing art).
        public const float PlaceholderLength = 1f;

        private List<AnimationState> mStates = new List<AnimationState>();
        // The instance id of the Animation that made mStates: a copied component (Instantiate) builds its own.
        private int mStatesOwnerId;
        private string[] mClipNames;
        private float[] mClipLengths;
        private bool mStarted;
        private bool mPlayedOnce;

        public AnimationClip clip;
        public bool playAutomatically = true;
        public WrapMode wrapMode = WrapMode.Default;

        // Filled by the prefab text: Animation(clipNames=["Idle", "Run"], clipLengths=[2, 0.8]).
        // One clip per name (length from clipLengths, else 1 second); the first is the default clip.
        public string[] clipNames
        {
            get { return mClipNames; }
            set
            {
                mClipNames = value;
                if (value == null)
                {
                    return;
                }
                for (int i = 0; i < value.Length; i++)
                {
                    AnimationClip newClip = new AnimationClip(value[i], ClipLengthAt(i));
                    AddClip(newClip, value[i]);
                    if (clip == null)
                    {
                        clip = newClip;
                    }
                }
            }
        }

        public float[] clipLengths
        {
            get { return mClipLengths; }
            set
            {
                mClipLengths = value;
                if (mClipNames == null)
                {
                    return;
                }
                for (int i = 0; i < mClipNames.Length; i++)
                {
                    AnimationClip named = GetClip(mClipNames[i]);
                    if (named != null)
                    {
                        named.length = ClipLengthAt(i);
                    }
                }
            }
        }

        private float ClipLengthAt(int i)
        {
            if (mClipLengths != null && i < mClipLengths.Length)
            {
                return mClipLengths[i];
            }
            return PlaceholderLength;
        }

        private List<AnimationState> States
        {
            get
            {
                if (mStatesOwnerId != GetInstanceID())
                {
                    // New, or a copy of another Animation: fresh states over the same clips.
                    List<AnimationState> copied = new List<AnimationState>();
                    if (mStates != null)
                    {
                        for (int i = 0; i < mStates.Count; i++)
                        {
                            if (!mStates[i].mPlaceholder)
                            {
                                copied.Add(new AnimationState(mStates[i].name, mStates[i].clip, false));
                            }
                        }
                    }
                    mStates = copied;
                    mStatesOwnerId = GetInstanceID();
                    mStarted = false;
                    mPlayedOnce = false;
                }
                return mStates;
            }
        }

        private AnimationState Find(string stateName)
        {
            List<AnimationState> states = States;
            for (int i = 0; i < states.Count; i++)
            {
                if (states[i].name == stateName)
                {
                    return states[i];
                }
            }
            return null;
        }

        public AnimationState this[string name]
        {
            get
            {
                if (name == null)
                {
                    return null;
                }
                AnimationState state = Find(name);
                if (state == null)
                {
                    state = new AnimationState(name, new AnimationClip(name, PlaceholderLength), true);
                    States.Add(state);
                }
                return state;
            }
        }

        public bool isPlaying
        {
            get
            {
                List<AnimationState> states = States;
                for (int i = 0; i < states.Count; i++)
                {
                    if (states[i].enabled)
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        public AnimationClip GetClip(string name)
        {
            AnimationState state = Find(name);
            if (state == null || state.mPlaceholder)
            {
                return null;
            }
            return state.clip;
        }

        public void AddClip(AnimationClip newClip, string newName)
        {
            if (newClip == null || newName == null)
            {
                return;
            }
            AnimationState state = Find(newName);
            if (state != null)
            {
                state.SetClip(newClip);
                return;
            }
            States.Add(new AnimationState(newName, newClip, false));
        }

        public void RemoveClip(string clipName)
        {
            AnimationState state = Find(clipName);
            if (state != null)
            {
                States.Remove(state);
            }
        }

        public void RemoveClip(AnimationClip oldClip)
        {
            List<AnimationState> states = States;
            for (int i = states.Count - 1; i >= 0; i--)
            {
                if ((object)states[i].clip == (object)oldClip)
                {
                    states.RemoveAt(i);
                }
            }
        }

        public bool Play()
        {
            return Play(PlayMode.StopSameLayer);
        }

        public bool Play(PlayMode mode)
        {
            if (clip == null)
            {
                return false;
            }
            if (Find(clip.name) == null)
            {
                AddClip(clip, clip.name);
            }
            return Play(clip.name, mode);
        }

        public bool Play(string animation)
        {
            return Play(animation, PlayMode.StopSameLayer);
        }

        // Plays the state from where it is (a stopped state is at its start); stops the others of its layer (or all).
        public bool Play(string animation, PlayMode mode)
        {
            AnimationState state = this[animation];
            if (state == null)
            {
                return false;
            }
            List<AnimationState> states = States;
            for (int i = 0; i < states.Count; i++)
            {
                AnimationState other = states[i];
                if (other != state && (mode == PlayMode.StopAll || other.layer == state.layer))
                {
                    other.Halt();
                }
            }
            state.enabled = true;
            state.weight = 1f;
            state.mFading = false;
            mPlayedOnce = true;
            return true;
        }

        public void CrossFade(string animation)
        {
            CrossFade(animation, 0.3f, PlayMode.StopSameLayer);
        }

        public void CrossFade(string animation, float fadeLength)
        {
            CrossFade(animation, fadeLength, PlayMode.StopSameLayer);
        }

        // Fades the state in and the others of its layer (or all) out over fadeLength; faded-out states stop.
        public void CrossFade(string animation, float fadeLength, PlayMode mode)
        {
            if (fadeLength <= 0f)
            {
                Play(animation, mode);
                return;
            }
            AnimationState state = this[animation];
            if (state == null)
            {
                return;
            }
            List<AnimationState> states = States;
            for (int i = 0; i < states.Count; i++)
            {
                AnimationState other = states[i];
                if (other != state && other.enabled && (mode == PlayMode.StopAll || other.layer == state.layer))
                {
                    other.FadeTo(0f, fadeLength);
                }
            }
            if (!state.enabled)
            {
                state.enabled = true;
                state.weight = 0f;
            }
            state.FadeTo(1f, fadeLength);
            mPlayedOnce = true;
        }

        public void Stop()
        {
            List<AnimationState> states = States;
            for (int i = 0; i < states.Count; i++)
            {
                states[i].Halt();
            }
            mPlayedOnce = true;
        }

        public void Stop(string name)
        {
            AnimationState state = Find(name);
            if (state != null)
            {
                state.Halt();
            }
        }

        public IEnumerator GetEnumerator()
        {
            return new List<AnimationState>(States).GetEnumerator();
        }

        private WrapMode EffectiveWrapMode(AnimationState state)
        {
            WrapMode mode = state.wrapMode;
            if (mode == WrapMode.Default)
            {
                mode = wrapMode;
            }
            if (mode == WrapMode.Default)
            {
                mode = WrapMode.Once;
            }
            return mode;
        }

        // Advances the enabled states by dt x speed (time is not wrapped, as in Unity: a looping
        // state's normalizedTime goes past 1); Once stops at the end, ClampForever keeps playing.
        internal override void EngineUpdate(float dt)
        {
            List<AnimationState> states = States;
            if (!mStarted)
            {
                mStarted = true;
                if (playAutomatically && !mPlayedOnce && clip != null)
                {
                    Play();
                }
            }
            if (dt <= 0f)
            {
                return;
            }
            List<AnimationEvent> fired = null;
            AnimationState[] snapshot = states.ToArray();
            for (int i = 0; i < snapshot.Length; i++)
            {
                AnimationState state = snapshot[i];
                if (!state.enabled)
                {
                    continue;
                }
                if (state.mFading)
                {
                    float step = state.mFadeRate * dt;
                    if (Math.Abs(state.mFadeTarget - state.weight) <= step)
                    {
                        state.weight = state.mFadeTarget;
                    }
                    else
                    {
                        state.weight += state.mFadeTarget > state.weight ? step : -step;
                    }
                    if (state.weight == state.mFadeTarget)
                    {
                        state.mFading = false;
                        if (state.mFadeTarget <= 0f)
                        {
                            state.Halt();
                            continue;
                        }
                    }
                }
                float len = state.length;
                float delta = dt * state.speed;
                if (float.IsNaN(delta) || float.IsInfinity(delta))
                {
                    delta = state.speed < 0f ? -len : len;
                }
                if (delta == 0f)
                {
                    continue;
                }
                float from = state.time;
                float to = from + delta;
                WrapMode mode = EffectiveWrapMode(state);
                CollectEvents(state, mode, from, to, ref fired);
                if (mode == WrapMode.Once && (to >= len || to <= 0f && delta < 0f))
                {
                    state.Halt();
                }
                else
                {
                    state.time = to;
                }
            }
            if (fired != null)
            {
                for (int i = 0; i < fired.Count; i++)
                {
                    fired[i].Send(gameObject);
                }
            }
        }

        // Whether a step from..to passes time t. An event at the far end of the clip (the end going
        // forward, the start going back) fires as that end is reached, not again as the next cycle begins.
        private static bool Crossed(float t, float from, float to, bool atEnd)
        {
            if (to > from)
            {
                return atEnd ? t > from && t <= to : t >= from && t < to;
            }
            return atEnd ? t < from && t >= to : t <= from && t > to;
        }

        // The events whose time lies between from and to (the unwrapped times of this step).
        private static void CollectEvents(AnimationState state, WrapMode mode, float from, float to, ref List<AnimationEvent> fired)
        {
            List<AnimationEvent> events = state.clip.EventList;
            if (events.Count == 0)
            {
                return;
            }
            float len = state.length;
            bool repeats = (mode == WrapMode.Loop || mode == WrapMode.PingPong) && len > 0f;
            if (repeats)
            {
                // one cycle before: an event at the clip's end lies at the start of the next cycle
                int first = (int)Math.Floor(Math.Min(from, to) / len) - 1;
                int last = (int)Math.Floor(Math.Max(from, to) / len);
                if (last - first > 100)
                {
                    first = last - 100;
                }
                for (int k = first; k <= last; k++)
                {
                    bool reversed = mode == WrapMode.PingPong && (k & 1) != 0;
                    for (int e = 0; e < events.Count; e++)
                    {
                        float local = reversed ? len - events[e].time : events[e].time;
                        bool atEnd = to > from ? local >= len : local <= 0f;
                        if (Crossed(k * len + local, from, to, atEnd))
                        {
                            Add(ref fired, events[e]);
                        }
                    }
                }
                return;
            }
            // Played once: the step stops at the end (or the start, going back), which is included.
            float end = to > from ? len : 0f;
            bool reachesEnd = to > from ? to >= len && from < len : to <= 0f && from > 0f;
            float clampedTo = reachesEnd ? end : to;
            for (int e = 0; e < events.Count; e++)
            {
                float t = events[e].time;
                if (Crossed(t, from, clampedTo, to > from ? t >= len : t <= 0f))
                {
                    Add(ref fired, events[e]);
                }
            }
        }

        private static void Add(ref List<AnimationEvent> fired, AnimationEvent evt)
        {
            if (fired == null)
            {
                fired = new List<AnimationEvent>();
            }
            fired.Add(evt);
        }
    }
}
