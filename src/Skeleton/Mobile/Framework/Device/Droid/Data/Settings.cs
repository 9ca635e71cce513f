/*
 * Stores string values in the app's private SharedPreferences file, named after the package name.
 * The file is reopened through the current context on every call, so a refreshed context takes
 * effect immediately.
 */
using Android.Content;
using Skeleton.Mobile.Framework.Device.Data;
using Skeleton.Mobile.Framework.Device.Droid.ContextTools;

namespace Skeleton.Mobile.Framework.Device.Droid.Data
{
    public class Settings : ISettings, IContextTool
    {
        private Context context;

        public Settings(Context context)
        {
            this.context = context;
        }

        public void RefreshContext(Context context)
        {
            this.context = context;
        }

        public void SetVariable(string value, string key)
        {
            // Apply updates the in-memory preferences at once and writes them to disk in the
            // background.
            this.GetPreferences().Edit().PutString(key, value).Apply();
        }

        public string GetVariable(string key, string defaultValue)
        {
            // Returns defaultValue when the key was never stored.
            return this.GetPreferences().GetString(key, defaultValue);
        }

        private ISharedPreferences GetPreferences()
        {
            return this.context.GetSharedPreferences(this.context.PackageName, FileCreationMode.Private);
        }
    }
}
