/*
 * Empty abstract base; the device lazily creates one and exposes it as GeocoderManager.
 */
namespace Skeleton.Mobile.Framework.Device.Location
{
    public abstract class AbsGeocoderManager
    {
    }
}
