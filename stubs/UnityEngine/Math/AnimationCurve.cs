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

    }
}
