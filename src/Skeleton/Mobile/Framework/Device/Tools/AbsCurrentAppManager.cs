/*
 * Base class that keeps the assembly passed in by its subclass; subclasses supply Version and the
 * list returned by GetAllAssemblies.
 */
using System.Collections.Generic;
using System.Reflection;

namespace Skeleton.Mobile.Framework.Device.Tools
{
    public abstract class AbsCurrentAppManager
    {
        protected AbsCurrentAppManager(Assembly assembly)
        {
            this.Assembly = assembly;
        }

        protected Assembly Assembly { get; }

        public abstract string Version { get; }

        protected abstract List<Assembly> GetAllAssemblies();
    }
}
