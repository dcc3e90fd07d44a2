// Stand-in for UnityEngine.AudioSource, AudioClip and AudioListener (the Unity engine is not available here).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    // A clip: a name and a length (a placeholder clip lasts 1 second); there are no samples here.
    public sealed class AudioClip : Object
    {
        private float mLength = 1f;

        public AudioClip()
        {
        }

        public AudioClip(string clipName, float clipLength)
        {
            name = clipName;
            mLength = clipLength;
        }

        public float length
        {
            get { return mLength; }
            internal set { mLength = value; }
        }
    }

    // Nothing is heard: a source only keeps what is set and whether its clip is still running.
    // Each Play/PlayOneShot is logged to standard error as "[audio] play <clip name>", a Stop of a playing clip as "[audio] stop <clip name>".
    public class AudioSource : Behaviour
    {
        private bool mPlaying;
        private bool mPaused;
        private bool mTouched;
        private bool mStarted;
        private float mTime;
        private List<float> mOneShots = new List<float>();

        public AudioClip clip;
        public float volume = 1f;
        public float pitch = 1f;
        public bool loop;
        public bool playOnAwake = true;
        public int priority = 128;

        public bool isPlaying
        {
            get { return (mPlaying && !mPaused) || mOneShots.Count > 0; }
        }

        public float time
        {
            get { return mTime; }
            set { mTime = Math.Max(0f, value); }
        }

        public void Play()
        {
            mTouched = true;
            if (clip == null)
            {
                return;
            }
            if (!mPaused || !mPlaying)
            {
                mTime = 0f;
            }
            mPlaying = true;
            mPaused = false;
            Log(clip);
        }

        public void PlayOneShot(AudioClip oneShot)
        {
            PlayOneShot(oneShot, 1f);
        }

        public void PlayOneShot(AudioClip oneShot, float volumeScale)
        {
            mTouched = true;
            if (oneShot == null)
            {
                return;
            }
            mOneShots.Add(oneShot.length);
            Log(oneShot);
        }

        public void Stop()
        {
            mTouched = true;
            if (isPlaying && clip != null)
            {
                Console.Error.WriteLine("[audio] stop " + clip.name);
            }
            mPlaying = false;
            mPaused = false;
            mTime = 0f;
            mOneShots.Clear();
        }

        public void Pause()
        {
            mTouched = true;
            if (mPlaying)
            {
                mPaused = true;
            }
        }

        private static void Log(AudioClip played)
        {
            Console.Error.WriteLine("[audio] play " + played.name);
        }

        // Sound runs in real time (Time.timeScale does not slow it), at the pitch's rate.
        internal override void EngineUpdate(float dt)
        {
            if (!mStarted)
            {
                mStarted = true;
                if (playOnAwake && !mTouched && clip != null)
                {
                    Play();
                }
            }
            float step = Engine.FrameTime * Math.Abs(pitch);
            for (int i = mOneShots.Count - 1; i >= 0; i--)
            {
                mOneShots[i] -= step;
                if (mOneShots[i] <= 0f)
                {
                    mOneShots.RemoveAt(i);
                }
            }
            if (!mPlaying || mPaused)
            {
                return;
            }
            float len = clip != null ? clip.length : 0f;
            mTime += step;
            if (mTime >= len)
            {
                if (loop && len > 0f)
                {
                    mTime = mTime % len;
                }
                else
                {
                    mPlaying = false;
                    mTime = 0f;
                }
            }
        }
    }

    public class AudioListener : Behaviour
    {
        public static float volume = 1f;
        public static bool pause;
    }
}
