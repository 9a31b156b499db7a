/*
 * Defines four target categories, numbered zero to three in declaration order.
 */
namespace Exploder.Demo
{
    public enum TargetType
    {
        DestroyableObject,
        UseObject,
        Default,
        None
    }
}
