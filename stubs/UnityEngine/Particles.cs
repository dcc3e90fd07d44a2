// Stand-in for UnityEngine.ParticleSystem (the Unity engine is not available here): nothing is drawn; it keeps its time and particle count.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    // Emits emissionRate particles a second from startDelay to duration (again and again if loop);
    // each lives startLifetime. It plays until it stops emitting and its last particle is gone.
    public class ParticleSystem : Component
    {
        private const int MaxParticles = 1000;

        private bool mPlaying;
        private bool mPaused;
        private bool mTouched;
        private bool mStarted;
        private float mTime;
        private float mEmitDebt;
        private List<float> mAges = new List<float>();

        public bool playOnAwake = true;
        public bool loop = true;
        public float duration = 5f;
        public float playbackSpeed = 1f;
        public float startDelay;
        public float startLifetime = 5f;
        public bool enableEmission = true;
        public float emissionRate = 10f;

        public bool isPlaying
        {
            get { return mPlaying && !mPaused; }
        }

        public bool isPaused
        {
            get { return mPlaying && mPaused; }
        }

        public float time
        {
            get { return mTime; }
            set { mTime = Math.Max(0f, value); }
        }

        private ParticleSystem[] Family(bool withChildren)
        {
            if (withChildren)
            {
                return GetComponentsInChildren<ParticleSystem>();
            }
            return new ParticleSystem[] { this };
        }

        public void Play()
        {
            Play(true);
        }

        public void Play(bool withChildren)
        {
            ParticleSystem[] family = Family(withChildren);
            for (int i = 0; i < family.Length; i++)
            {
                family[i].PlayOne();
            }
        }

        private void PlayOne()
        {
            mTouched = true;
            if (!mPlaying)
            {
                mTime = 0f;
                mEmitDebt = 0f;
            }
            mPlaying = true;
            mPaused = false;
        }

        public void Stop()
        {
            Stop(true);
        }

        public void Stop(bool withChildren)
        {
            ParticleSystem[] family = Family(withChildren);
            for (int i = 0; i < family.Length; i++)
            {
                family[i].mTouched = true;
                family[i].mPlaying = false;
                family[i].mPaused = false;
                family[i].mTime = 0f;
            }
        }

        public void Pause()
        {
            Pause(true);
        }

        public void Pause(bool withChildren)
        {
            ParticleSystem[] family = Family(withChildren);
            for (int i = 0; i < family.Length; i++)
            {
                family[i].mTouched = true;
                if (family[i].mPlaying)
                {
                    family[i].mPaused = true;
                }
            }
        }

        public void Clear()
        {
            Clear(true);
        }

        public void Clear(bool withChildren)
        {
            ParticleSystem[] family = Family(withChildren);
            for (int i = 0; i < family.Length; i++)
            {
                family[i].mAges.Clear();
            }
        }

        public void Emit(int count)
        {
            for (int i = 0; i < count && mAges.Count < MaxParticles; i++)
            {
                mAges.Add(0f);
            }
        }

        public void Simulate(float t)
        {
            Simulate(t, true, true);
        }

        public void Simulate(float t, bool withChildren)
        {
            Simulate(t, withChildren, true);
        }

        // Runs the system t seconds on and leaves it paused, as Unity does.
        public void Simulate(float t, bool withChildren, bool restart)
        {
            ParticleSystem[] family = Family(withChildren);
            for (int i = 0; i < family.Length; i++)
            {
                ParticleSystem system = family[i];
                system.mTouched = true;
                if (restart)
                {
                    system.mAges.Clear();
                    system.mTime = 0f;
                    system.mEmitDebt = 0f;
                }
                system.mPlaying = true;
                system.mPaused = true;
                system.Advance(t);
            }
        }

        private void Advance(float dt)
        {
            for (int i = mAges.Count - 1; i >= 0; i--)
            {
                mAges[i] += dt;
                if (mAges[i] >= startLifetime)
                {
                    mAges.RemoveAt(i);
                }
            }
            float before = mTime;
            mTime += dt;
            bool emitting = loop || before < startDelay + duration;
            if (enableEmission && emitting && mTime > startDelay)
            {
                float emitTime = mTime - Math.Max(before, startDelay);
                if (!loop)
                {
                    emitTime = Math.Min(mTime, startDelay + duration) - Math.Max(before, startDelay);
                }
                mEmitDebt += Math.Max(0f, emitTime) * emissionRate;
                int count = (int)mEmitDebt;
                mEmitDebt -= count;
                Emit(count);
            }
            if (!loop && mTime >= startDelay + duration && mAges.Count == 0)
            {
                mPlaying = false;
                mPaused = false;
            }
        }

        internal override void EngineUpdate(float dt)
        {
            if (!mStarted)
            {
                mStarted = true;
                if (playOnAwake && !mTouched)
                {
                    PlayOne();
                }
            }
            if (mPlaying && !mPaused && dt > 0f)
            {
                Advance(dt * playbackSpeed);
            }
        }
    }
}
