/*
 * Provides the backup tab with import and export buttons. The constructor styles the title and
 * buttons, enables the page only in specialist or develop mode, and sets captions through
 * UpdateNewLanguage. UpdateValues re-enables the page and decides control by control what stays
 * usable: the export button always stays usable, and every other non-label control only in
 * specialist or develop mode. Locked controls stay enabled but are dimmed and have their input
 * swallowed by ClickEvent. Button clicks go through ButtonSettings by Tag; the dialogs only store
 * the chosen path in AppData fields, and nothing here reads or writes a file.
 */
using Microsoft.Win32;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;

namespace UpsControl
{
    /// <summary>
    /// Interaction logic for WindowBackupSettings.xaml
    /// </summary>
    public partial class WindowBackupSettings : UserControl
    {
        #region dynamic Device Mode ENABLE/DISABLE
        public WindowBackupSettings()
        {
            InitializeComponent();

            this.Page.Background = Config.upsBackgroundParameterColor;

            // In normal mode the whole page starts disabled; that lasts until UpdateValues
            // switches to the per-control locking.
            this.Page.IsEnabled = Config.specialistMode || Config.developMode;

            this.AppDeviceSettingsTitle.FontFamily = Config.upsFontStandard;
            this.AppDeviceSettingsTitle.Foreground = Config.upsTextColorStandard;
            this.AppDeviceSettingsTitle.FontSize = Config.upsFontStandardSize;
            this.AppDeviceSettingsTitle.FontWeight = Config.parameter_mainLabelFontWeight;

            this.ButtonImport.FontFamily = Config.upsFontStandard;
            this.ButtonImport.Foreground = Config.upsTextColorStandard;
            this.ButtonImport.FontSize = Config.upsFontStandardSize;
            this.ButtonImport.FontWeight = Config.parameter_labelFontWeight;

            this.ButtonExport.FontFamily = Config.upsFontStandard;
            this.ButtonExport.Foreground = Config.upsTextColorStandard;
            this.ButtonExport.FontSize = Config.upsFontStandardSize;
            this.ButtonExport.FontWeight = Config.parameter_labelFontWeight;

            CreateNewParameterFields();
            // Captions are set after styling; calling UpdateNewLanguage again re-reads them from
            // AppData.languageItem for the current Config.langaugeActive.
            UpdateNewLanguage();
        }

        public void UpdateNewLanguage()
        {
            AppDeviceSettingsTitle.Content = AppData.languageItem[Config.langaugeActive].setParameterSettings_Label;
            ButtonImport.Content = AppData.languageItem[Config.langaugeActive].restoreCustomSettings_Label;
            // The export button shares its caption text with the title of the export folder
            // dialog.
            ButtonExport.Content = AppData.languageItem[Config.langaugeActive].textBackupFile;
        }

        public void CreateNewParameterFields()
        {

        }

        /// <summary>
        /// Swallows mouse presses and keys before they reach the control, so a control can stay
        /// enabled and readable but not changeable.
        /// </summary>
        private void ClickEvent(object sender, RoutedEventArgs e)
        {
            e.Handled = true;
        }

        /// <summary>
        /// Sets the page enabled on every call and then applies the lock state again for each
        /// control, so a change to specialistMode or developMode takes effect on the next call.
        /// </summary>
        public void UpdateValues()
        {
            this.Page.IsEnabled = true;

            // Liste aller Controls im Panel
            foreach (Control control in this.Page.Children.OfType<Control>())
            {
                if (control is Label) continue; // Labels habe ich ausgenommen
                                                // Liste mit der erlaubte maximale Instanzklasse
                var exceptionControls = new Control[] { this.ButtonExport };
                // exceptionControls...Instanzklasse auf specialistMode= true setzen
                if (exceptionControls.Contains(control) || Config.specialistMode || Config.developMode)
                {
                    // Removing a handler that was never attached does nothing, so this unlocks a
                    // control that an earlier call had greyed out.
                    control.IsEnabled = true;
                    control.Opacity = 1;
                    control.PreviewMouseDown -= ClickEvent;
                    control.PreviewKeyDown -= ClickEvent;
                }
                else
                {
                    control.IsEnabled = true;
                    control.Opacity = 0.3; // optisch ausgrauen
                    // Detaching before attaching keeps exactly one ClickEvent subscription per
                    // event, however often UpdateValues runs; without it each call would stack
                    // another handler.
                    control.PreviewMouseDown -= ClickEvent;
                    control.PreviewKeyDown -= ClickEvent;
                    control.PreviewMouseDown += ClickEvent;
                    control.PreviewKeyDown += ClickEvent;
                }
            }

            // Ausgewähltes Device wird angezeigt!
            this.Page.Visibility = (VisuBuffer.upsDevicePos <= 0) ? Visibility.Hidden : Visibility.Visible;
        }
        #endregion dynamic Device Mode ENABLE/DISABLE

        private void ExportAppSettings()
        {
            // If the dialog is cancelled, AppData.exportAppParameters keeps its previous value.
            var dialog = new OpenFolderDialog();
            dialog.Title = AppData.languageItem[Config.langaugeActive].textBackupFile;

            // ShowDialog returns a nullable bool, so both false and null count as no selection.
            if (dialog.ShowDialog() == true)
            {
                AppData.exportAppParameters = dialog.FolderName;
            }
        }

        private void ImportAppSettings()
        {
            // Two steps must both be confirmed, the file picker and then an OK/Cancel box;
            // cancelling either leaves AppData.importAppParameters unchanged.
            OpenFileDialog fileDialog = new OpenFileDialog();
            // Set the title of the dialog box.
            fileDialog.Title = AppData.languageItem[Config.langaugeActive].restoreCustomSettings_Label;
            // Set filters for the dialog box.
            fileDialog.Filter = "(*.*)|*.*";

            if (fileDialog.ShowDialog() == true)
            {
                // The question box reuses the parameter-settings label as its message and the
                // restore label as its caption.
                MessageBoxResult messageResS = MessageBox.Show(AppData.languageItem[Config.langaugeActive].setParameterSettings_Label, AppData.languageItem[Config.langaugeActive].restoreCustomSettings_Label, MessageBoxButton.OKCancel, MessageBoxImage.Question);
                if (messageResS == MessageBoxResult.OK)
                {
                    AppData.importAppParameters = fileDialog.FileName;
                }
            }
        }

        private void ButtonSettings(object sender, RoutedEventArgs e)
        {
            if (sender is Button myButton)
            {
                // Convert.ToInt32 turns a null Tag into 0, which matches no case; a Tag string
                // that is not a number throws a FormatException.
                int buttonId = Convert.ToInt32(myButton.Tag);
                switch (buttonId)
                {
                    // Tag 1 is accepted but triggers nothing.
                    case 1:
                        break;
                    case 2:
                        ImportAppSettings();
                        break;
                    case 3:
                        ExportAppSettings();
                        break;
                }
            }
        }
    }
}
