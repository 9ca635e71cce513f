/*
 * Empty abstract base; the device lazily creates one and exposes it as PictureManager.
 */
namespace Skeleton.Mobile.Framework.Device.Picture
{
    public abstract class AbsPictureManager
    {
    }
}
