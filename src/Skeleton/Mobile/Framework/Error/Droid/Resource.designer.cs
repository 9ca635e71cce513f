#pragma warning disable 1591

namespace Skeleton.Mobile.Framework.Error.Droid
{
    public partial class Resource
    {
        public partial class Id
        {
            // aapt resource value: 0x7f090006
            public const int errorReportCancel = 2131296262;

            // aapt resource value: 0x7f090007
            public const int errorReportDescription = 2131296263;

            // aapt resource value: 0x7f090008
            public const int errorReportEmail = 2131296264;

            // aapt resource value: 0x7f090009
            public const int errorReportLog = 2131296265;

            // aapt resource value: 0x7f09000a
            public const int errorReportSend = 2131296266;
        }

        public partial class Layout
        {
            // aapt resource value: 0x7f0c0002
            public const int error_report = 2131492866;
        }
    }
}
#pragma warning restore 1591
