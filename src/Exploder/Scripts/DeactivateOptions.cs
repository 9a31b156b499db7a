/*
 * Three modes: never, outside camera, or after timeout.
 */
namespace Exploder
{
	public enum DeactivateOptions
	{
		Never,
		OutsideOfCamera,
		Timeout,
	}
}
