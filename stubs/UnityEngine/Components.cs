// Stand-in for Unity's animation, audio and rendering components. Nothing is drawn or heard:
// each keeps what the game sets on it, so that the host can read it back.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        Dictionary<string, object> parameters = new Dictionary<string, object>();

        public void SetInteger(string name, int value) { parameters[name] = value; }
        public void SetBool(string name, bool value) { parameters[name] = value; }
        /// <summary>A trigger stays set, as no animation state consumes it here.</summary>
        public void SetTrigger(string name) { parameters[name] = true; }

        public bool GetBool(string name)
        {
            object value;
            return parameters.TryGetValue(name, out value) && (bool)value;
        }

        internal override Component Copy()
        {
            Animator copy = (Animator)base.Copy();
            copy.parameters = new Dictionary<string, object>(parameters);
            return copy;
        }
    }

    public class AudioSource : Behaviour
    {
        /// <summary>How often Play was called.</summary>
        public int timesPlayed;

        /// <summary>
        /// This counts even when the source is disabled, while Unity refuses to play a disabled
        /// source.
        /// </summary>
        public void Play() { timesPlayed++; }
    }

    public static class AudioListener
    {
        public static bool pause;
    }

    public class Material : Object
    {
        public Vector2 mainTextureOffset;

        public Material(string name) { this.name = name; }
    }

    public class MeshRenderer : Component
    {
        public Material material;
    }

    public class SpriteRenderer : Component
    {
    }

    public class LineRenderer : Behaviour
    {
        List<Vector3> points = new List<Vector3>();

        public int positionCount
        {
            get { return points.Count; }
            set
            {
                while (points.Count < value) points.Add(Vector3.zero);
                if (points.Count > value) points.RemoveRange(value, points.Count - value);
            }
        }

        public void SetPosition(int index, Vector3 position) { points[index] = position; }
        public Vector3 GetPosition(int index) { return points[index]; }

        internal override Component Copy()
        {
            LineRenderer copy = (LineRenderer)base.Copy();
            copy.points = new List<Vector3>(points);
            return copy;
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
    }

    public class Toggle : Behaviour
    {
        public bool isOn;
    }
}
