/*
 * Contract for resolving a key from a named resource set inside a given assembly.
 */
using System.Reflection;

namespace Skeleton.Mobile.Framework.Device.Localization
{
    public abstract class AbsLanguageManager
    {
        public abstract string LocaliceResx(string key, Assembly assembly, string resourceName);
    }
}
