/*
 * Abstract base type with no members of its own.
 */
namespace Skeleton.Mobile.Framework.Device.Tools
{
    public abstract class AbsDisplayMeasures
    {
    }
}
