/*
 * Empty abstract base; the device lazily creates one and exposes it as SQLiteManager.
 */
namespace Skeleton.Mobile.Framework.Device.Data
{
    public abstract class AbsSQLiteManager
    {
    }
}
