using UnityEngine;
using System.Reflection;

namespace CurveExtended
{
	/// <summary>
	/// AnimationCurve keyframe utilities. (Some functions are undocumented, undefined behavior or private).
	/// </summary>
	public class KeyframeUtil
	{
		public static Keyframe GetNew(float time, float value, TangentMode leftAndRight)
		{
			return GetNew(time, value, leftAndRight, leftAndRight);
		}
		
		/// <summary>
		/// Returns a new Keyframe with the specifed properties.
		/// </summary>
		/// <param name="time">Time.</param>
		/// <param name="value">Value.</param>
		/// <param name="left">Left.</param>
		/// <param name="right">Right.</param>
		public static Keyframe GetNew(float time, float value, TangentMode left, TangentMode right)
		{
			// Keyframe is a struct. Boxing it lets the reflection setters change this one shared
			// copy. Changing an unboxed value would change only a temporary copy and the edit
			// would be lost.
			object boxedKey = new Keyframe(time, value);
			SetKeyBroken(boxedKey, true);
			SetKeyTangentMode(boxedKey, 0, left);
			SetKeyTangentMode(boxedKey, 1, right);
			Keyframe key = (Keyframe)boxedKey;
			
			// Stepped keys use an infinite tangent, which holds each value until the next key.
			if (left == TangentMode.Stepped)
				key.inTangent = float.PositiveInfinity;
			if (right == TangentMode.Stepped)
				key.outTangent = float.PositiveInfinity;
			
			return key;
		}



        /// <summary>
        /// The mode is stored in a bit field: bit 0 is "broken", bits 1 and 2 are the left mode,
        /// bits 3 and 4 are the right mode. For example, broken with left 1 and right 2 gives 1 +
        /// (1&lt;&lt;1) + (2&lt;&lt;3) = 19.
        /// </summary>
        public static void SetKeyTangentMode(object keyframe, int leftRight, TangentMode mode)
        {
            System.Type type = typeof(Keyframe);
            // If Keyframe has no m_TangentMode field, GetField returns null and the next line
            // throws.
            FieldInfo tangentModeFI = type.GetField("m_TangentMode", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            int tangentMode = (int)tangentModeFI.GetValue(keyframe);

            if (leftRight == 0)
            {
                // The old left bits are cleared before the new mode is OR-ed in. Otherwise the old
                // and new bits would combine.
                tangentMode &= ~0x06;
                tangentMode |= ((int)mode) << 1;
            }
            else
            {
                tangentMode &= ~0x18;
                tangentMode |= ((int)mode) << 3;
            }
            

            tangentModeFI.SetValue(keyframe, tangentMode);

            // A mode value that does not fit in two bits spills into the neighbouring bits, and
            // this read-back then differs from the requested mode.
            if (GetKeyTangentMode(tangentMode, leftRight) != mode)
            {
                Debug.Log("bug");
            }
        }

        /// <summary>
        /// Gets the key tangent mode of the tangent from an int.
        /// </summary>
        /// <returns>The key tangent mode.</returns>
        /// <param name="tangentMode">Tangent mode.</param>
        /// <param name="leftRight">Left right.</param>
        public static TangentMode GetKeyTangentMode(int tangentMode, int leftRight)
        {
            if (leftRight == 0)
                return (TangentMode)((tangentMode & 0x6) >> 1);
            else
                return (TangentMode)((tangentMode & 0x18) >> 3);
        }
		
		/// <summary>
		/// Gets the key tangent mode of the tangent.
		/// </summary>
		/// <returns>The key tangent mode.</returns>
		/// <param name="keyframe">Keyframe.</param>
		/// <param name="leftRight">Left right. (leftRight == 0 ? left : right)</param>
		/// <remarks>The m_TangentMode integer is: KeyBroken (1/0) + (LeftTangentMode << 1) + (RightTangentMode << 3).</remarks>
		public static TangentMode GetKeyTangentMode(Keyframe keyframe, int leftRight)
		{
			System.Type type = typeof(Keyframe);
			FieldInfo tangentModeFI = type.GetField("m_TangentMode", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			int tangentMode = (int)tangentModeFI.GetValue(keyframe);
			
			if (leftRight == 0)
				return (TangentMode)((tangentMode & 0x6) >> 1); //mask and shift
			else
				return (TangentMode)((tangentMode & 0x18) >> 3);
		}
		
		/// <summary>
		/// Sets the key broken of the tangent.
		/// </summary>
		/// <param name="keyframe">Keyframe.</param>
		/// <param name="broken">If set to <c>true</c> broken.</param>
		/// <remarks>Requires reflection because normally if broken is true.</remarks>
		public static void SetKeyBroken(object keyframe, bool broken)
		{
			System.Type type = typeof(Keyframe);
			FieldInfo tangentModeFI = type.GetField("m_TangentMode", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			
			int tangentMode = (int)tangentModeFI.GetValue(keyframe);
			if (broken)
			{
				tangentMode |= 0x01;
			}
			else
			{
				tangentMode &= ~0x01;
			}
			tangentModeFI.SetValue(keyframe, tangentMode);
		}

        public static bool isKeyBroken(object keyframe)
        {
            System.Type type = typeof(Keyframe);
            FieldInfo tangentModeFI = type.GetField("m_TangentMode", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);

            int tangentMode = (int)tangentModeFI.GetValue(keyframe);

            return ((tangentMode & 0x01) != 0);

        }
	}
}
