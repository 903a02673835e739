// Stand-in for the Unity engine: AnimationCurve, a keyed curve evaluated with Hermite interpolation.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    [Serializable]
    public class AnimationCurve
    {
        readonly List<Keyframe> keyList = new List<Keyframe>();

        public AnimationCurve() { }

        public Keyframe[] keys
        {
            get => keyList.ToArray();
            set
            {
                keyList.Clear();
                if (value != null) keyList.AddRange(value);
                keyList.Sort((a, b) => a.time.CompareTo(b.time));
            }
        }

        public int length => keyList.Count;

        // Like Unity: returns the key index, or -1 if a key already exists at that time; tangents are smoothed.
        public int AddKey(float time, float value)
        {
            int index = 0;
            while (index < keyList.Count && keyList[index].time < time) index++;
            if (index < keyList.Count && keyList[index].time == time) return -1;
            keyList.Insert(index, new Keyframe(time, value));
            for (int i = Math.Max(0, index - 1); i <= Math.Min(keyList.Count - 1, index + 1); i++) SmoothTangent(i);
            return index;
        }

        void SmoothTangent(int i)
        {
            int n = keyList.Count;
            if (n < 2) return;
            Keyframe k = keyList[i];
            float m;
            if (i == 0) m = Slope(keyList[0], keyList[1]);
            else if (i == n - 1) m = Slope(keyList[n - 2], keyList[n - 1]);
            else m = 0.5f * (Slope(keyList[i - 1], k) + Slope(k, keyList[i + 1]));
            k.inTangent = k.outTangent = m;
            keyList[i] = k;
        }

        static float Slope(Keyframe a, Keyframe b)
        {
            float dt = b.time - a.time;
            return Math.Abs(dt) > 1e-6f ? (b.value - a.value) / dt : 0f;
        }

        public float Evaluate(float time)
        {
            int n = keyList.Count;
            if (n == 0) return 0f;
            if (time <= keyList[0].time) return keyList[0].value;
            if (time >= keyList[n - 1].time) return keyList[n - 1].value;
            int i = 1;
            while (keyList[i].time < time) i++;
            Keyframe k0 = keyList[i - 1], k1 = keyList[i];
            float dt = k1.time - k0.time;
            if (float.IsInfinity(k0.outTangent) || float.IsInfinity(k1.inTangent)) return k0.value;
            float t = (time - k0.time) / dt;
            float t2 = t * t, t3 = t2 * t;
            return (2f * t3 - 3f * t2 + 1f) * k0.value + (t3 - 2f * t2 + t) * dt * k0.outTangent
                 + (-2f * t3 + 3f * t2) * k1.value + (t3 - t2) * dt * k1.inTangent;
        }
    }
}
