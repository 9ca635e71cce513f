/*
 * Category tag written first on each ErrorLog line.
 */
namespace Skeleton.Mobile.Framework.Error.Log
{
    public enum ErrorTypes
    {
        Android,
        Debug,
        Info,
        Error
    }
}
