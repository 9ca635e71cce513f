/*
 * Android SQLite manager that holds only the Context given at construction, replaced whenever the
 * device refreshes its context.
 */
using Android.Content;
using Skeleton.Mobile.Framework.Device.Droid.ContextTools;
using Skeleton.Mobile.Framework.Device.Data;

namespace Skeleton.Mobile.Framework.Device.Droid.Data
{
    public class SQLiteManager : AbsSQLiteManager, IContextTool
    {
        private Context context;

        public SQLiteManager(Context context)
        {
            this.context = context;
        }

        public void RefreshContext(Context context)
        {
            this.context = context;
        }
    }
}
