namespace CurveExtended
{
	/// <summary>
	/// How a key's tangent is shaped. Each value fits in the two bits that KeyframeUtil packs it
	/// into; Free is a key with no mode set.
	/// </summary>
	public enum TangentMode
	{
		Free = 0,
		Smooth = 1,
		Linear = 2,
		Stepped = 3
	}
}
