#pragma warning disable 1591

namespace Skeleton.Mobile.Framework.Device.Droid {
	
	
	/// <summary>Class containing all IDs found in the app's assets.</summary>
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Android.Build.Tasks", "1.0.0.0")]
	public class Resource {
		
		static Resource() {
			global::Android.Runtime.ResourceIdManager.UpdateIdValues();
		}
		
		public Resource() {
		}
		
		public class Attribute {
			
			static Attribute() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Attribute() {
			}
		}
		
		public class String {
			
			// aapt resource value: 0x7f020001
			public static int ApplicationName = 2130837505;
			
			// aapt resource value: 0x7f020002
			public static int DeviceNotSupportedAction = 2130837506;
			
			// aapt resource value: 0x7f020000
			public static int Hello = 2130837504;
			
			// aapt resource value: 0x7f020006
			public static int SendErrorDialogDontSendButton = 2130837510;
			
			// aapt resource value: 0x7f020004
			public static int SendErrorDialogMessage = 2130837508;
			
			// aapt resource value: 0x7f020005
			public static int SendErrorDialogSendButton = 2130837509;
			
			// aapt resource value: 0x7f020003
			public static int SendErrorDialogTitle = 2130837507;
			
			static String() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private String() {
			}
		}
	}
}
#pragma warning restore 1591
