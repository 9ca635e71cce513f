/*
 * Reports Android-specific details of the running app to the shared AbsCurrentAppManager base. The
 * package manager and package name are taken from a Context at construction and again on each
 * RefreshContext call. Version reads through them every time it is accessed.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Android.Content;
using Android.Content.PM;
using Skeleton.Mobile.Framework.Device.Droid.ContextTools;
using Skeleton.Mobile.Framework.Device.Tools;

namespace Skeleton.Mobile.Framework.Device.Droid.Tools
{
	class CurrentAppManager : AbsCurrentAppManager, IContextTool
    {
        private PackageManager packageManager;

        private string packageName;

        public CurrentAppManager(Assembly assembly, Context context) : base(assembly) { 
		
            this.packageManager = context.PackageManager;
            this.packageName = context.PackageName;
		}

        public void RefreshContext(Context context)
        {
            this.packageManager = context.PackageManager;
            this.packageName = context.PackageName;
        }	
			
		public override string Version {
			get {
                // Flags 0 asks for no extra package data, and only VersionName is read, which is
                // the version label declared in the app's manifest.
                return this.packageManager.GetPackageInfo(this.packageName, 0).VersionName;				
			}
		}

        /// <summary>
        /// Collects the assemblies loaded in the current AppDomain at the moment of the call;
        /// assemblies loaded later are not included.
        /// </summary>
        protected override List<Assembly> GetAllAssemblies()
        {
            var list = new List<Assembly>();
            list.AddRange(AppDomain.CurrentDomain.GetAssemblies());
			return list;
		}
	}
}
