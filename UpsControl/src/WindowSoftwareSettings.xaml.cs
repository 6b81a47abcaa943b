using System;
using System.IO.Ports;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace UpsControl
{
    /// <summary>
    /// Interaction logic for WindowSoftwareSettings.xaml: the user settings of the program itself.
    /// Each user change writes its Config value and asks MainWindow to save and relabel.
    /// </summary>
    public partial class WindowSoftwareSettings : UserControl
    {
        /// <summary>
        /// Set while UpdateValues/UpdateNewLanguage put values into the controls, so the change
        /// events they raise are not taken for user changes and nothing is saved again.
        /// </summary>
        private bool isUpdating = false;

        public WindowSoftwareSettings()
        {
            InitializeComponent();

            this.Page.Background = Config.upsBackgroundParameterColor;

            foreach (Control control in this.Page.Children.OfType<Control>())
            {
                control.FontFamily = Config.upsFontStandard;
                control.Foreground = Config.upsTextColorStandard;
                control.FontSize = Config.upsFontStandardSize;
                control.FontWeight = Config.parameter_labelFontWeight;
            }
            this.SettingsTitle.FontWeight = Config.parameter_mainLabelFontWeight;

            foreach (var language in AppData.languageItem)
            {
                LanguageComboBox.Items.Add(language.languageText);
            }
            // The form AppData.TemperaturToCelsiusOrFahrenheit expects.
            TemperatureComboBox.Items.Add("°C");
            TemperatureComboBox.Items.Add("°F");

            UpdateNewLanguage();
        }

        public void UpdateNewLanguage()
        {
            var text = AppData.languageItem[Config.langaugeActive];

            SettingsTitle.Content = text.textSettings;
            LanguageLabel.Content = text.textLanguage;
            TemperatureUnitLabel.Content = text.textTemperatureUnit;
            AppOpenAsMaximizedLabel.Content = text.appOpenAsMaximized;
            AppCloseMessageLabel.Content = text.textShowCloseMessage;
            AppCloseMessageLabel.ToolTip = AppCloseMessageCheckBox.ToolTip = text.showCloseMessageTooltips;
            DenyAppClosingLabel.Content = text.textDenyAppClosing;
            DenyAppClosingLabel.ToolTip = DenyAppClosingCheckBox.ToolTip = text.denyAppClosingTooltips;
            SwitchToStatusPageLabel.Content = text.switchToStatusPageLabel;
            SwitchToStatusPageLabel.ToolTip = SwitchToStatusPageCheckBox.ToolTip = text.switchToStatusPageTooltips;
            LoadImportDataByStartLabel.Content = text.loadImportDataByStartLabel;
            LoadImportDataByStartLabel.ToolTip = LoadImportDataByStartCheckBox.ToolTip = text.loadImportDataByStartTooltips;
            OfflineModeLabel.Content = text.offlineModeLabel;
            OfflineModeLabel.ToolTip = OfflineModeCheckBox.ToolTip = text.offlineModeTooltips;
            ComPortLabel.Content = text.textAutomaticDeviceScanning;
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
        /// Runs every 100 ms: shows the current values and dims the rows the role may not change.
        /// Language and temperature unit are open to every role.
        /// </summary>
        public void UpdateValues()
        {
            foreach (Control control in this.Page.Children.OfType<Control>())
            {
                if (control is Label) continue;
                if ((control == this.LanguageComboBox) || (control == this.TemperatureComboBox) || Config.specialistMode || Config.developMode)
                {
                    control.Opacity = 1;
                    control.PreviewMouseDown -= ClickEvent;
                    control.PreviewKeyDown -= ClickEvent;
                }
                else
                {
                    control.Opacity = 0.3; // optisch ausgrauen
                    control.PreviewMouseDown -= ClickEvent;
                    control.PreviewKeyDown -= ClickEvent;
                    control.PreviewMouseDown += ClickEvent;
                    control.PreviewKeyDown += ClickEvent;
                }
            }

            isUpdating = true;
            LanguageComboBox.SelectedIndex = Config.langaugeActive;
            TemperatureComboBox.SelectedItem = Config.temperatureUnitActive;
            AppOpenAsMaximizedCheckBox.IsChecked = Config.appOpenAsMaximized;
            AppCloseMessageCheckBox.IsChecked = Config.appCloseMessage;
            DenyAppClosingCheckBox.IsChecked = Config.denyAppClosing;
            SwitchToStatusPageCheckBox.IsChecked = Config.switchToStatusPage;
            LoadImportDataByStartCheckBox.IsChecked = Config.loadImportDataByStart;
            OfflineModeCheckBox.IsChecked = VisuBuffer.offlineMode;

            // The port text is left alone while the user types in it or has its list open.
            string port = (Config.comPort == string.Empty) ? AppData.languageItem[Config.langaugeActive].textComportLed : Config.comPort;
            if (!ComPortComboBox.IsKeyboardFocusWithin && (ComPortComboBox.Text != port))
            {
                ComPortComboBox.Text = port;
            }
            isUpdating = false;
        }

        private void LanguageComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (isUpdating || (LanguageComboBox.SelectedIndex < 0)) return;
            Config.langaugeActive = LanguageComboBox.SelectedIndex;
            AppData.saveNewParameters = AppData.systemStarted;
        }

        private void TemperatureComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (isUpdating || (TemperatureComboBox.SelectedItem == null)) return;
            Config.temperatureUnitActive = TemperatureComboBox.SelectedItem.ToString();
            AppData.saveNewParameters = AppData.systemStarted;
        }

        private void SettingCheckBox_Changed(object sender, RoutedEventArgs e)
        {
            if (isUpdating) return;
            bool value = (sender as CheckBox).IsChecked == true;

            if (sender == AppOpenAsMaximizedCheckBox) Config.appOpenAsMaximized = value;
            else if (sender == AppCloseMessageCheckBox) Config.appCloseMessage = value;
            else if (sender == DenyAppClosingCheckBox) Config.denyAppClosing = value;
            else if (sender == SwitchToStatusPageCheckBox) Config.switchToStatusPage = value;
            else if (sender == LoadImportDataByStartCheckBox) Config.loadImportDataByStart = value;

            AppData.saveNewParameters = AppData.systemStarted;
        }

        /// <summary>
        /// Service mode is not saved. Switching it on closes the live link (MainWindow deinitialises
        /// it, and the watchdog leaves it off while offlineMode is set); switching it off lets the
        /// watchdog start the link again.
        /// </summary>
        private void OfflineModeCheckBox_Changed(object sender, RoutedEventArgs e)
        {
            if (isUpdating) return;
            VisuBuffer.offlineMode = OfflineModeCheckBox.IsChecked == true;
            if (VisuBuffer.offlineMode)
            {
                AppData.setBlockLinkOff = true;
            }
        }

        /// <summary>
        /// The list is built when it opens: "Automatic" and the ports the system reports. A port
        /// missing there (e.g. a pseudo-terminal) can be typed in.
        /// </summary>
        private void ComPortComboBox_DropDownOpened(object sender, EventArgs e)
        {
            isUpdating = true;
            string text = ComPortComboBox.Text;
            ComPortComboBox.Items.Clear();
            ComPortComboBox.Items.Add(AppData.languageItem[Config.langaugeActive].textComportLed);
            foreach (string name in SerialPort.GetPortNames())
            {
                ComPortComboBox.Items.Add(name);
            }
            ComPortComboBox.Text = text;
            isUpdating = false;
        }

        private void ComPortComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (e.AddedItems.Count > 0) SetComPort(e.AddedItems[0].ToString());
        }

        private void ComPortComboBox_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter) SetComPort(ComPortComboBox.Text);
        }

        /// <summary>
        /// A typed name is taken when the field loses the focus (or on Enter), not per keystroke.
        /// </summary>
        private void ComPortComboBox_FocusChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (!ComPortComboBox.IsKeyboardFocusWithin) SetComPort(ComPortComboBox.Text);
        }

        /// <summary>
        /// "Automatic" (or an empty text) is stored as "", which makes UpsCommunication scan the ports.
        /// </summary>
        private void SetComPort(string port)
        {
            port = port.Trim();
            if (port == AppData.languageItem[Config.langaugeActive].textComportLed) port = string.Empty;
            if (isUpdating || (port == Config.comPort)) return;
            Config.comPort = port;
            AppData.saveNewParameters = AppData.systemStarted;
        }
    }
}
