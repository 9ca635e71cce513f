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

		public partial class Styleable
		{
			public static int[] ActionBar, ActionBarLayout, ActionMenuItemView, ActionMenuView, ActionMode, ActivityChooserView, AlertDialog,
				AnimatedStateListDrawableCompat, AnimatedStateListDrawableItem, AnimatedStateListDrawableTransition, AppBarLayout, AppBarLayoutStates,
				AppBarLayout_Layout, AppCompatImageView, AppCompatSeekBar, AppCompatTextHelper, AppCompatTextView, AppCompatTheme, BackgroundStyle,
				BottomAppBar, BottomNavigationView, BottomSheetBehavior_Layout, ButtonBarLayout, Capability, CardView, CheckBoxPreference, Chip, ChipGroup,
				CollapsingToolbarLayout, CollapsingToolbarLayout_Layout, ColorStateListItem, CompoundButton, CoordinatorLayout, CoordinatorLayout_Layout,
				DesignTheme, DialogPreference, DrawerArrowToggle, DrawerLayout, FloatingActionButton, FloatingActionButton_Behavior_Layout, FlowLayout,
				FontFamily, FontFamilyFont, ForegroundLinearLayout, Fragment, FragmentContainerView, GradientColor, GradientColorItem, LinearLayoutCompat,
				LinearLayoutCompat_Layout, ListPopupWindow, ListPreference, LoadingImageView, MaterialButton, MaterialCardView, MaterialComponentsTheme,
				MenuGroup, MenuItem, MenuView, MultiSelectListPreference, NavigationView, PopupWindow, PopupWindowBackgroundState, Preference,
				PreferenceFragment, PreferenceFragmentCompat, PreferenceGroup, PreferenceImageView, PreferenceTheme, RecycleListView, RecyclerView,
				ScrimInsetsFrameLayout, ScrollingViewBehavior_Layout, SearchView, SeekBarPreference, SignInButton, Snackbar, SnackbarLayout, Spinner,
				StateListDrawable, StateListDrawableItem, SwitchCompat, SwitchPreference, SwitchPreferenceCompat, TabItem, TabLayout, TextAppearance,
				TextInputLayout, ThemeEnforcement, Toolbar, View, ViewBackgroundHelper, ViewStubCompat;
		}
	}
}
#pragma warning restore 1591
