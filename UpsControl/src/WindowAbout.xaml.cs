/*
 * Shows the about page: the constructor styles every text element with the fonts, sizes and
 * colours from Config and fills in the app's title, version, .NET version and contact lines. The
 * icon images come from Config strings through AppData.ConvertStringToImageSource. The service
 * block gets its styling in the constructor but its text only in UpdateValues. UpdateValues fills
 * that text once AppData.ipcShutdownService_version holds a value, so the block stays blank until
 * then.
 */
using System.Windows.Controls;

namespace UpsControl
{
    /// <summary>
    /// Interaction logic for WindowAbout.xaml
    /// </summary>
    public partial class WindowAbout : UserControl
    {
        public WindowAbout()
        {
            InitializeComponent();
            // The page background comes from Config, so it matches the other tabs that use
            // upsBackgroundColor.
            this.Page.Background = Config.upsBackgroundColor;

            // The symbol images are stored in Config as strings and turned into image sources
            // here, once, when the control is built.
            this.UpsControlSymbol.Source = AppData.ConvertStringToImageSource(Config.iconImage);
            this.UpsControlTitle.Text = Config.upsTabAboutTitleApp;
            this.UpsControlTitle.FontFamily = Config.upsFontStandard;
            this.UpsControlTitle.Foreground = Config.upsTextColorStandard;
            this.UpsControlTitle.FontSize = Config.upsFontStandardSize;

            this.UpsControlVersion.Text = Config.upsTabAboutTextApp;
            this.UpsControlVersion.FontFamily = Config.upsFontStandard;
            this.UpsControlVersion.Foreground = Config.upsTextColorStandard;
            this.UpsControlVersion.FontSize = Config.upsFontSmallSize;
            this.UpsDotNetVersion.Text = Config.appDotNetVersion;
            this.UpsDotNetVersion.FontFamily = Config.upsFontStandard;
            // The .NET version line uses the sub-tab colour instead of the standard text colour,
            // which sets it apart from the version line above.
            this.UpsDotNetVersion.Foreground = Config.upsSubTabColorStandard;
            this.UpsDotNetVersion.FontSize = Config.upsFontSmallSize;

            // These three labels only get their font and colour here; their text stays empty until
            // UpdateValues finds a service version.
            this.IpcShutdownServiceTitle.FontFamily = Config.upsFontStandard;
            this.IpcShutdownServiceTitle.Foreground = Config.upsTextColorStandard;
            this.IpcShutdownServiceTitle.FontSize = Config.upsFontSmallSize;
            this.IpcShutdownServiceVersion.FontFamily = Config.upsFontStandard;
            this.IpcShutdownServiceVersion.Foreground = Config.upsTextColorStandard;
            this.IpcShutdownServiceVersion.FontSize = Config.upsFontSmallSize;
            this.IpcShutdownServiceDotNetVersion.FontFamily = Config.upsFontStandard;
            this.IpcShutdownServiceDotNetVersion.Foreground = Config.upsSubTabColorStandard;
            this.IpcShutdownServiceDotNetVersion.FontSize = Config.upsFontSmallSize;

            this.StandortSymbol.Source = AppData.ConvertStringToImageSource(Config.standortSymbolImage);
            this.AddressText.Text = Config.companyAddressText;
            this.AddressText.FontFamily = Config.upsFontStandard;
            this.AddressText.Foreground = Config.upsTextColorStandard;
            this.AddressText.FontSize = Config.upsFontStandardSize;

            this.PhoneSymbol.Source = AppData.ConvertStringToImageSource(Config.phoneSymbolImage);
            this.PhoneText.Text = Config.companyPhoneText;
            this.PhoneText.FontFamily = Config.upsFontStandard;
            this.PhoneText.Foreground = Config.upsTextColorStandard;
            this.PhoneText.FontSize = Config.upsFontStandardSize;

            this.EmailSymbol.Source = AppData.ConvertStringToImageSource(Config.emailSymbolImage);
            this.EmailText.Text = Config.companyEmailText;
            this.EmailText.FontFamily = Config.upsFontStandard;
            this.EmailText.Foreground = Config.upsTextColorStandard;
            this.EmailText.FontSize = Config.upsFontStandardSize;
        }
        /// <summary>
        /// Fills the service block only while the version string is non-empty. If the version later
        /// becomes empty again, the old text is kept rather than cleared, and repeated calls with
        /// the same values change nothing visible.
        /// </summary>
        public void UpdateValues()
        {
            if(AppData.ipcShutdownService_version != string.Empty)
            {
                this.IpcShutdownServiceTitle.Text = Config.ipcShutdownServiceTitle;
                this.IpcShutdownServiceVersion.Text = AppData.ipcShutdownService_version;
                this.IpcShutdownServiceDotNetVersion.Text = AppData.ipcShutdownService_dotNetVersion;
            }
        }
    }
}
