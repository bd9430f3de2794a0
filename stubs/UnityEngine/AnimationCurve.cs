// Stand-in for Unity's Keyframe and AnimationCurve: the values and tangents that CurveExtended
// reads and writes, with the private tangent-mode field that it reaches by reflection.
namespace UnityEngine
{
    public struct Keyframe
    {
        int m_TangentMode;

        public Keyframe(float time, float value)
        {
            this.time = time;
            this.value = value;
            inTangent = 0;
            outTangent = 0;
            m_TangentMode = 0;
        }

        public float time { get; set; }
        public float value { get; set; }
        public float inTangent { get; set; }
        public float outTangent { get; set; }
    }

    public class AnimationCurve
    {
        Keyframe[] curveKeys;

        public AnimationCurve(params Keyframe[] keys)
        {
            curveKeys = (Keyframe[])keys.Clone();
            System.Array.Sort(curveKeys, (a, b) => a.time.CompareTo(b.time));
        }

        /// <summary>A copy of the keys, as in Unity: edits go back through MoveKey.</summary>
        public Keyframe[] keys { get { return (Keyframe[])curveKeys.Clone(); } }
        public int length { get { return curveKeys.Length; } }
        public Keyframe this[int index] { get { return curveKeys[index]; } }

        /// <summary>Replaces the key at index and returns its index once the keys are in time order.</summary>
        public int MoveKey(int index, Keyframe key)
        {
            curveKeys[index] = key;
            System.Array.Sort(curveKeys, (a, b) => a.time.CompareTo(b.time));
            return System.Array.IndexOf(curveKeys, key);
        }

        /// <summary>Sets the key's in and out tangents to the slope between its neighbours.</summary>
        public void SmoothTangents(int index, float weight)
        {
            Keyframe before = curveKeys[System.Math.Max(index - 1, 0)];
            Keyframe after = curveKeys[System.Math.Min(index + 1, curveKeys.Length - 1)];
            float slope = after.time == before.time ? 0 : (after.value - before.value) / (after.time - before.time);
            curveKeys[index].inTangent = slope;
            curveKeys[index].outTangent = slope;
        }
    }
}
