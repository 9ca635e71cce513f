#pragma warning disable 1591

namespace Skeleton.Mobile.ValtaRix.Droid
{
	public partial class Resource
	{
		public partial class Id
		{
			// aapt resource value: 0x7f090000
			public const int AppSpinner = 2131296256;
			// aapt resource value: 0x7f090001
			public const int ConfirmButton = 2131296257;
			// aapt resource value: 0x7f090002
			public const int loadingProgressBar = 2131296258;
			// aapt resource value: 0x7f090003
			public const int noConnectionLayout = 2131296259;
			// aapt resource value: 0x7f090004
			public const int textView1 = 2131296260;
			// aapt resource value: 0x7f090005
			public const int webview = 2131296261;
		}

		public partial class Layout
		{
			// aapt resource value: 0x7f0c0000
			public const int App_chooser_layout = 2131492864;
			// aapt resource value: 0x7f0c0001
			public const int activity_main = 2131492865;
		}

		public partial class Mipmap
		{
			// aapt resource value: 0x7f0d0000
			public const int ic_launcher = 2131558400;
			// aapt resource value: 0x7f0d0001
			public const int ic_stat_icon = 2131558401;
		}
	}
}
#pragma warning restore 1591
