/*
 * Three modes: none, fading alpha, or scaling down.
 */
namespace Exploder
{
	public enum FadeoutOptions
	{
		None,
		FadeoutAlpha,
		ScaleDown,
	}
}
