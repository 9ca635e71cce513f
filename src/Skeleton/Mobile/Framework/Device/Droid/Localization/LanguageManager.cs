/*
 * Resolves resx strings, creating one ResourceManager per resource base name and reusing it for
 * every later lookup with that name.
 */
using System.Collections.Generic;
using System.Reflection;
using System.Resources;
using Skeleton.Mobile.Framework.Device.Localization;

namespace Skeleton.Mobile.Framework.Device.Droid.Localization
{
    public class LanguageManager : AbsLanguageManager
    {
        private readonly Dictionary<string, ResourceManager> resourceManagers = new Dictionary<string, ResourceManager>();

        public override string LocaliceResx(string key, Assembly assembly, string resourceName)
        {
            // The cache is keyed by name only, so the assembly argument matters only on the first
            // lookup for each name.
            if (!this.resourceManagers.TryGetValue(resourceName, out var resourceManager))
            {
                resourceManager = new ResourceManager(resourceName, assembly);
                this.resourceManagers.Add(resourceName, resourceManager);
            }
            // Looks up the key for the current UI culture; a key with no entry is returned
            // unchanged.
            return resourceManager.GetString(key) ?? key;
        }
    }
}
