/*
 * Four label corner anchors, stored as bytes.
 */
namespace CodeStage.AdvancedFPSCounter.Label
{
	public enum LabelAnchor : byte
	{
		UpperLeft,
		UpperRight,
		LowerLeft,
		LowerRight,
	}
}
