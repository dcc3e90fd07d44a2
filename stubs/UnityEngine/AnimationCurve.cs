// Stand-in for UnityEngine.AnimationCurve and Keyframe (the Unity engine is not available here).
using System;

namespace UnityEngine
{
	public struct Keyframe
	{
		public float time;
		public float value;
		public float inTangent;
		public float outTangent;

		public Keyframe(float time, float value)
		{
			this.time = time;
			this.value = value;
			this.inTangent = 0f;
			this.outTangent = 0f;
		}

		public Keyframe(float time, float value, float inTangent, float outTangent)
		{
			this.time = time;
			this.value = value;
			this.inTangent = inTangent;
			this.outTangent = outTangent;
		}
	}

	// Hermite between keys (the keys' tangents); held flat before the first key and after the last.
	// With no keys it answers 0, as Unity.
	[Serializable]
	public class AnimationCurve
	{
		Keyframe[] m_Keys;

		public AnimationCurve()
		{
			m_Keys = new Keyframe[0];
		}

		public AnimationCurve(params Keyframe[] keys)
		{
			this.keys = keys;
		}

		public Keyframe[] keys
		{
			get { return (Keyframe[])m_Keys.Clone(); }
			set
			{
				m_Keys = value != null ? (Keyframe[])value.Clone() : new Keyframe[0];
				Array.Sort(m_Keys, delegate(Keyframe a, Keyframe b) { return a.time.CompareTo(b.time); });
			}
		}

		public int length
		{
			get { return m_Keys.Length; }
		}

		public Keyframe this[int index]
		{
			get { return m_Keys[index]; }
		}

		public int AddKey(float time, float value)
		{
			return AddKey(new Keyframe(time, value));
		}

		public int AddKey(Keyframe key)
		{
			for (int i = 0; i < m_Keys.Length; i++)
			{
				if (m_Keys[i].time == key.time)
					return -1;
			}
			Keyframe[] list = new Keyframe[m_Keys.Length + 1];
			Array.Copy(m_Keys, list, m_Keys.Length);
			list[m_Keys.Length] = key;
			keys = list;
			for (int i = 0; i < m_Keys.Length; i++)
			{
				if (m_Keys[i].time == key.time)
					return i;
			}
			return -1;
		}

		public float Evaluate(float time)
		{
			int n = m_Keys.Length;
			if (n == 0)
				return 0f;
			if (n == 1 || time <= m_Keys[0].time)
				return m_Keys[0].value;
			if (time >= m_Keys[n - 1].time)
				return m_Keys[n - 1].value;
			int i = 1;
			while (i < n - 1 && m_Keys[i].time < time)
				i++;
			Keyframe k0 = m_Keys[i - 1];
			Keyframe k1 = m_Keys[i];
			float dt = k1.time - k0.time;
			if (dt <= 0f)
				return k1.value;
			if (float.IsInfinity(k0.outTangent) || float.IsInfinity(k1.inTangent))
				return k0.value;
			float t = (time - k0.time) / dt;
			float t2 = t * t;
			float t3 = t2 * t;
			float h00 = 2f * t3 - 3f * t2 + 1f;
			float h10 = t3 - 2f * t2 + t;
			float h01 = -2f * t3 + 3f * t2;
			float h11 = t3 - t2;
			return h00 * k0.value + h10 * dt * k0.outTangent + h01 * k1.value + h11 * dt * k1.inTangent;
		}

		// A straight line: tangents set to the slope.
		public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd)
		{
			float slope = timeEnd != timeStart ? (valueEnd - valueStart) / (timeEnd - timeStart) : 0f;
			return new AnimationCurve(new Keyframe(timeStart, valueStart, 0f, slope), new Keyframe(timeEnd, valueEnd, slope, 0f));
		}

		public static AnimationCurve EaseInOut(float timeStart, float valueStart, float timeEnd, float valueEnd)
		{
			return new AnimationCurve(new Keyframe(timeStart, valueStart, 0f, 0f), new Keyframe(timeEnd, valueEnd, 0f, 0f));
		}
	}
}
