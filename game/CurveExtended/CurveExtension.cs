/*
 * Recomputes AnimationCurve tangents from the tangent mode stored on each side of a key, which it
 * reads through KeyframeUtil. A linear side gets the slope toward the neighbouring key, and a key
 * with a smooth side is passed to Unity's SmoothTangents. UpdateAllLinearTangents walks the key
 * indices in order, and the changes are written back with MoveKey.
 */
using UnityEngine;

namespace CurveExtended
{
	/// <summary>
	/// Extension methods for AnimationCurves.
	/// </summary>
	public static class CurveExtension
	{
		/// <summary>
		/// Updates the specified AnimationCurve lineary interpolated tangents.
		/// </summary>
		/// <param name="curve">Curve.</param>
		/// <remarks>
		/// AnimationCurve is biased or scaled up in Unity 5.
		/// </remarks>
		/// 
		public static void UpdateAllLinearTangents(this AnimationCurve curve)
		{
			for (int i = 0; i < curve.keys.Length; i++)
			{
				UpdateTangentsFromMode(curve, i);
			}
		}
		
		public static void UpdateTangentsFromMode(AnimationCurve curve, int index)
		{
			if (index < 0 || index >= curve.length)
			{
				return;
			}
			
			Keyframe key = curve[index];
			// The index >= 1 and index + 1 < length checks skip the missing neighbour on the first
			// and last key, so that side keeps its tangent.
			if (KeyframeUtil.GetKeyTangentMode(key, 0) == TangentMode.Linear && index >= 1)
			{
				key.inTangent = CalculateLinearTangent(curve, index, index - 1);
				curve.MoveKey(index, key);
			}
			if (KeyframeUtil.GetKeyTangentMode(key, 1) == TangentMode.Linear && index + 1 < curve.length)
			{
				key.outTangent = CalculateLinearTangent(curve, index, index + 1);
				curve.MoveKey(index, key);
			}
			
			if (KeyframeUtil.GetKeyTangentMode(key, 0) == TangentMode.Smooth || KeyframeUtil.GetKeyTangentMode(key, 1) == TangentMode.Smooth)
			{
				curve.SmoothTangents(index, 0f);
			}
		}
		
		public static float CalculateLinearTangent(AnimationCurve curve, int index, int toIndex)
		{
			// This is the slope of the segment between the two keys. For example, keys (1, 2) and
			// (3, 6) give (2 - 6) / (1 - 3) = 2 in either order.
			return (curve[index].value - curve[toIndex].value) / (curve[index].time - curve[toIndex].time);
		}
	}
}
