// Kept by hand: Xamarin's resource build can't run here. The ids are those that Debian's aapt
// gives Resources/layout and Resources/values (aapt package -m -J).
namespace IXRITRA.XF.Platform.Android
{
    public partial class Resource
    {
        public partial class Id
        {
            public const int btnCancel = 0x7f040000;
            public const int lblTitle = 0x7f040001;
            public const int lblInhalt = 0x7f040002;
            public const int btnÖffnen = 0x7f040003;
        }

        public partial class Layout
        {
            public const int NotificationLayout = 0x7f020000;
        }

        public partial class Style
        {
            public const int CustomTheme = 0x7f030000;
        }
    }
}
