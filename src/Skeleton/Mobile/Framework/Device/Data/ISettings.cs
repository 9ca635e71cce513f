/*
 * String key-value storage contract; SetVariable takes the value first and the key second.
 */
namespace Skeleton.Mobile.Framework.Device.Data
{
    public interface ISettings
    {
        void SetVariable(string value, string key);

        string GetVariable(string key, string defaultValue);
    }
}
