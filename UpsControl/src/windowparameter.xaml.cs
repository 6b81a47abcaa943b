/*
 * Hosts three parameter sub-pages on tabs and passes styling, language and value refreshes on to
 * them. After initNewDevice is set, UpdateValues rebuilds their fields once, and on every call it
 * refreshes the values of all three.
 */
using System.Windows.Controls;

namespace UpsControl
{
    public partial class WindowParameter : UserControl
    {
        /// <summary>
        /// Set by the caller when a new device is chosen. UpdateValues clears it after rebuilding
        /// the sub-pages' fields.
        /// </summary>
        public bool initNewDevice;   

        public WindowParameter()
        {
            this.InitializeComponent();

            Page.Background = Config.upsBackgroundColor;
            TabGeneral.FontFamily = Config.upsSubTabFont;
            TabGeneral.FontSize = Config.upsFontStandardSize;
            TabIPCshutdown.FontFamily = Config.upsSubTabFont;
            TabIPCshutdown.FontSize = Config.upsFontStandardSize;
            TabOverloadBehavior.FontFamily = Config.upsSubTabFont;
            TabOverloadBehavior.FontSize = Config.upsFontStandardSize;


            UpdateNewLanguage();
        }

        public void UpdateNewLanguage()
        {
            TabGeneral.Header = AppData.languageItem[Config.langaugeActive].generalParamter_Button;
            TabIPCshutdown.Header = AppData.languageItem[Config.langaugeActive].ipcSettungsSystem_Button;
            TabOverloadBehavior.Header = AppData.languageItem[Config.langaugeActive].overloadBehaviorParamter_Button;

            windowParameterGeneral.UpdateNewLanguage();
            windowParameterIpcShutdown.UpdateNewLanguage();
            windowParameterOverloadBehavior.UpdateNewLanguage();

        }

        public void UpdateValues()
        {

            if (initNewDevice)
            {
                // Cleared first so the rebuild happens once per request. Setting
                // refreshText_parameterPage makes the block below re-apply the general page's
                // texts in this same call.
                initNewDevice = false;
                windowParameterGeneral.CreateNewParameterFields();
                VisuBuffer.refreshText_parameterPage = true;
                windowParameterIpcShutdown.CreateNewParameterFields();
                // Texts are applied after the fields are rebuilt, so they reach the new fields.
                windowParameterIpcShutdown.UpdateNewLanguage();
                windowParameterOverloadBehavior.CreateNewParameterFields();
                windowParameterOverloadBehavior.UpdateNewLanguage();
            }

            if (VisuBuffer.refreshText_parameterPage)
            {
                VisuBuffer.refreshText_parameterPage = false;
                windowParameterGeneral.UpdateNewLanguage();
            }

            windowParameterGeneral.UpdateValues();
            windowParameterIpcShutdown.UpdateValues();
            windowParameterOverloadBehavior.UpdateValues();
        }


    }
}
