/*
 * Shows and edits a UPS device's IPC settings (timing values, IPC mode, relay signal assignment,
 * PC shutdown options) on a WPF page, and runs a local PC shutdown countdown. The constructor
 * styles the labels, loads the symbol images and fills the texts through UpdateNewLanguage. Each
 * call of UpdateValues copies values from ReceiveFromDevice and VisuBuffer into the controls. It
 * also sets visibility from ipcModeCanEnable, ipcMode and the relay count, and starts or stops the
 * shutdown timer. The click and text handlers return early unless the system has started and
 * parameters are not protected; otherwise they write into VisuBuffer or send changes through
 * Communication.TxPrepare.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;

namespace UpsControl
{
    public partial class WindowParameterIpcShutdown : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Countdown for the local PC shutdown. It is created once in the constructor and armed in
        /// UpdateValues with Config.pcShutdownDelay seconds; a DispatcherTimer raises Tick on the
        /// dispatcher thread that created it, so the handler may touch UI and shared state
        /// directly.
        /// </summary>
        private readonly DispatcherTimer pcShudownTimer;
        /// <summary>
        /// Per-page flag recording that the countdown has already been started for the current
        /// shutdown condition. It is separate from Config.pcShutdownActive, which is the trigger
        /// read in UpdateValues.
        /// </summary>
        private bool pcShutdownActive = false;

        public WindowParameterIpcShutdown()
        {
            // Must run before anything below, because the named XAML controls are only created
            // here.
            InitializeComponent();
            pcShudownTimer = new();

            Page.Background = Config.upsBackgroundParameterColor;
            // The single | on bools is a logical OR that evaluates both sides, so the page is
            // editable if either mode is on; UpdateValues later overrides this with per-control
            // gating.
            Page.IsEnabled = Config.specialistMode | Config.developMode;
            IpcDelayLabel.FontFamily = Config.upsFontStandard;
            IpcDelayLabel.Foreground = Config.upsTextColorStandard;
            IpcDelayLabel.FontSize = Config.upsFontStandardSize;
            IpcDelayLabel.FontWeight = Config.parameter_labelFontWeight;
            IpcDelayTextBox.FontFamily = Config.upsFontStandard;
            IpcDelayTextBox.Foreground = Config.upsTextColorStandard;
            IpcDelayTextBox.FontSize = Config.upsFontStandardSize;
            IpcDelayTextBox.FontWeight = Config.parameter_labelFontWeight;
            IpcShutdownLabel.FontFamily = Config.upsFontStandard;
            IpcShutdownLabel.Foreground = Config.upsTextColorStandard;
            IpcShutdownLabel.FontSize = Config.upsFontStandardSize;
            IpcShutdownLabel.FontWeight = Config.parameter_labelFontWeight;
            IpcShutdownTextBox.FontFamily = Config.upsFontStandard;
            IpcShutdownTextBox.Foreground = Config.upsTextColorStandard;
            IpcShutdownTextBox.FontSize = Config.upsFontStandardSize;
            IpcShutdownTextBox.FontWeight = Config.parameter_labelFontWeight;
            IpcIdleLabel.FontFamily = Config.upsFontStandard;
            IpcIdleLabel.Foreground = Config.upsTextColorStandard;
            IpcIdleLabel.FontSize = Config.upsFontStandardSize;
            IpcIdleLabel.FontWeight = Config.parameter_labelFontWeight;
            IpcIdleTextBox.FontFamily = Config.upsFontStandard;
            IpcIdleTextBox.Foreground = Config.upsTextColorStandard;
            IpcIdleTextBox.FontSize = Config.upsFontStandardSize;
            IpcIdleTextBox.FontWeight = Config.parameter_labelFontWeight;
            IpcSignalTitleLabel.FontFamily = Config.upsFontStandard;
            IpcSignalTitleLabel.Foreground = Config.upsTextColorStandard;
            IpcSignalTitleLabel.FontSize = Config.upsFontStandardSize;
            IpcSignalTitleLabel.FontWeight = Config.parameter_labelFontWeight;
            IpcModusLabel.FontFamily = Config.upsFontStandard;
            IpcModusLabel.Foreground = Config.upsTextColorStandard;
            IpcModusLabel.FontSize = Config.upsFontStandardSize;
            IpcModusLabel.FontWeight = Config.parameter_labelFontWeight;

            // Each symbol image is loaded from an "ipc" subfolder under Config.imagesPath; the
            // same local variable is reused for each path.
            string imageFile = System.IO.Path.Combine(Config.imagesPath, "ipc", "UIn.png");
            UinSignalSymbol.Source = AppData.LoadImage(imageFile);
            imageFile = System.IO.Path.Combine(Config.imagesPath, "ipc", "Uout.png");
            UoutSignalSymbol.Source = AppData.LoadImage(imageFile);
            imageFile = System.IO.Path.Combine(Config.imagesPath, "ipc", "signal.png");
            SignalSymbol.Source = AppData.LoadImage(imageFile);

            IpcLabel.FontFamily = Config.upsFontStandard;
            IpcLabel.Foreground = Config.upsTextColorStandard;
            IpcLabel.FontSize = Config.upsFontStandardSize;
            IpcLabel.FontWeight = Config.parameter_labelFontWeight;
            Ipc14Label.FontFamily = Config.upsFontStandard;
            Ipc14Label.Foreground = Config.upsTextColorStandard;
            Ipc14Label.FontSize = Config.upsFontStandardSize;
            Ipc14Label.FontWeight = Config.parameter_labelFontWeight;
            Ipc24Label.FontFamily = Config.upsFontStandard;
            Ipc24Label.Foreground = Config.upsTextColorStandard;
            Ipc24Label.FontSize = Config.upsFontStandardSize;
            Ipc24Label.FontWeight = Config.parameter_labelFontWeight;
            Ipc34Label.FontFamily = Config.upsFontStandard;
            Ipc34Label.Foreground = Config.upsTextColorStandard;
            Ipc34Label.FontSize = Config.upsFontStandardSize;
            Ipc34Label.FontWeight = Config.parameter_labelFontWeight;
            IpcShutdownTitleLabel.FontFamily = Config.upsFontStandard;
            IpcShutdownTitleLabel.Foreground = Config.upsTextColorStandard;
            IpcShutdownTitleLabel.FontSize = Config.upsFontStandardSize;
            IpcShutdownTitleLabel.FontWeight = Config.parameter_labelFontWeight;
            imageFile = System.IO.Path.Combine(Config.imagesPath, "ipc", "IPC.png");
            IpcSymbol.Source = AppData.LoadImage(imageFile);

            PcTitleLabel.FontFamily = Config.upsFontStandard;
            PcTitleLabel.Foreground = Config.upsTextColorStandard;
            PcTitleLabel.FontSize = Config.upsFontStandardSize;
            PcTitleLabel.FontWeight = Config.parameter_labelFontWeight;
            PcShutdownLabel.FontFamily = Config.upsFontStandard;
            PcShutdownLabel.Foreground = Config.upsTextColorStandard;
            PcShutdownLabel.FontSize = Config.upsFontStandardSize;
            PcShutdownLabel.FontWeight = Config.parameter_labelFontWeight;
            PcFastStartLabel.FontFamily = Config.upsFontStandard;
            PcFastStartLabel.Foreground = Config.upsTextColorStandard;
            PcFastStartLabel.FontSize = Config.upsFontStandardSize;
            PcFastStartLabel.FontWeight = Config.parameter_labelFontWeight;
            imageFile = System.IO.Path.Combine(Config.imagesPath, "ipc", "PC.png");
            PcSymbol.Source = AppData.LoadImage(imageFile);

            CreateNewParameterFields();
            // Runs last so the labels receive their texts after styling; calling it again later
            // refreshes every text for the current language.
            UpdateNewLanguage();
        }

        public void CreateNewParameterFields()
        {
        }

        /// <summary>
        /// Looks up the entry for Config.langaugeActive on each line, so a changed language index
        /// takes effect on the next call. IpcDelayLabel is the only control here that also gets a
        /// tooltip.
        /// </summary>
        public void UpdateNewLanguage()
        {
            IpcDelayLabel.Content = AppData.languageItem[Config.langaugeActive].delayTime_Label;
            IpcDelayLabel.ToolTip = AppData.languageItem[Config.langaugeActive].delayTime_ToolTip;
            IpcShutdownLabel.Content = AppData.languageItem[Config.langaugeActive].ipcShutdownTime_Label;
            IpcIdleLabel.Content = AppData.languageItem[Config.langaugeActive].ipcIdleTime_Label;
            IpcSignalTitleLabel.Content = AppData.languageItem[Config.langaugeActive].signalInputVoltageFail_Label;
            IpcModusLabel.Content = AppData.languageItem[Config.langaugeActive].ipcMode;
            IpcLabel.Content = AppData.languageItem[Config.langaugeActive].ipcMode_Label;
            Ipc14Label.Content = AppData.languageItem[Config.langaugeActive].signal14_Name;
            Ipc24Label.Content = AppData.languageItem[Config.langaugeActive].signal24_Name;
            Ipc34Label.Content = AppData.languageItem[Config.langaugeActive].signal34_Name;
            IpcShutdownTitleLabel.Content = AppData.languageItem[Config.langaugeActive].signalIpcShutdown_Label;
            PcTitleLabel.Content = AppData.languageItem[Config.langaugeActive].signalPcShutdown_Label;
            PcShutdownLabel.Content = AppData.languageItem[Config.langaugeActive].pcShutdownFunction;
            PcFastStartLabel.Content = AppData.languageItem[Config.langaugeActive].textFastStartupMessage;
        }

        /// <summary>
        /// This handler marks mouse presses and keys as handled, so a control attached to it looks
        /// enabled but ignores clicks and typing.
        /// </summary>
        private void ClickEvent(object sender, RoutedEventArgs e)
        {
            e.Handled = true;
        }

        public void UpdateValues()
        {
            // Hidden rather than Collapsed, so the page keeps its layout space while there are no
            // signal events.
            Page.Visibility = VisuBuffer.signalEvents.Count > 0 ? Visibility.Visible : Visibility.Hidden;
            // Enables the page itself so that the loop below alone decides, per control, whether
            // input is accepted.
            Page.IsEnabled = true;
            // Any control placed in this array would be treated as active regardless of mode.
            Control[] excludeControl = {};
            // Only direct children of Page that derive from Control are visited; nested controls
            // keep whatever state they have.
            foreach (Control mControl in Page.Children.OfType<Control>())
            {
                // Labels are skipped so their text never gets dimmed.
                if (mControl is Label) { continue; }
                if (excludeControl.Contains(mControl) || (Config.specialistMode | Config.developMode))
                {
                    mControl.IsEnabled = true;
                    mControl.Opacity = 1.0;
                    // Delegates compare equal by target and method, so removing a freshly created
                    // delegate detaches the one added earlier; if none was attached, this does
                    // nothing.
                    mControl.PreviewMouseDown -= new MouseButtonEventHandler(ClickEvent);
                    mControl.PreviewKeyDown -= new KeyEventHandler(ClickEvent);
                }
                else
                {
                    // Outside specialist or develop mode, controls stay enabled but are dimmed to
                    // 0.3 and made click- and key-dead. They are not disabled, which means their tooltips
                    // keep working.
                    mControl.IsEnabled = true;
                    mControl.Opacity = 0.3;
                    // Removing before adding keeps exactly one ClickEvent per event, however often
                    // UpdateValues runs.
                    mControl.PreviewMouseDown -= new MouseButtonEventHandler(ClickEvent);
                    mControl.PreviewKeyDown -= new KeyEventHandler(ClickEvent);
                    mControl.PreviewMouseDown += new MouseButtonEventHandler(ClickEvent);
                    mControl.PreviewKeyDown += new KeyEventHandler(ClickEvent);
                }
            }

            // The device delay time doubles as the countdown length in seconds; for example, 120
            // gives a two-minute wait before shutdown.exe runs.
            Config.pcShutdownDelay = ReceiveFromDevice.ipcDelayTime.intVal;
            IpcDelayTextBox.Text = ReceiveFromDevice.ipcDelayTime.intVal.ToString();
            IpcShutdownTextBox.Text = ReceiveFromDevice.ipcShutdownTime.intVal.ToString();
            IpcIdleTextBox.Text = ReceiveFromDevice.ipcIdleTime.intVal.ToString();

            // The checkbox is usable only when the device allows IPC mode, specialist or develop
            // mode is on, and ipcModeViaButtonClick is set; the opacity on the next line mirrors
            // the same condition.
            IpcModusCheckBox.IsEnabled = (VisuBuffer.ipcModeCanEnable & (Config.specialistMode | Config.developMode)) & VisuBuffer.ipcModeViaButtonClick;
            IpcModusCheckBox.Opacity = (VisuBuffer.ipcModeCanEnable & (Config.specialistMode | Config.developMode)) & VisuBuffer.ipcModeViaButtonClick ? 1.0 : 0.3;
            IpcModusCheckBox.IsChecked = VisuBuffer.ipcMode;
            // When the device cannot enable IPC mode, the whole timing and signal section is
            // hidden, whatever ipcMode says.
            Visibility vVisibility = VisuBuffer.ipcModeCanEnable ? Visibility.Visible : Visibility.Hidden;
            IpcShutdownLabel.Visibility = vVisibility;
            IpcShutdownTextBox.Visibility = vVisibility;
            IpcIdleLabel.Visibility = vVisibility;
            IpcIdleTextBox.Visibility = vVisibility;
            IpcTimingLine.Visibility = vVisibility;
            IpcDelayLabel.Visibility = vVisibility;
            IpcDelayTextBox.Visibility = vVisibility;
            IpcSignalTitleLabel.Visibility = vVisibility;
            IpcSignalTitleLine.Visibility = vVisibility;
            UinSignalSymbol.Visibility = vVisibility;
            UoutSignalSymbol.Visibility = vVisibility;

            IpcLabel.Visibility = vVisibility;
            IpcLine.Visibility = vVisibility;
            // Relay checkbox n is shown only with IPC mode available and on and at least n relays;
            // for example, signalRelaysCount 2 shows 14 and 24 and hides 34.
            Ipc14Label.Visibility = VisuBuffer.ipcModeCanEnable & VisuBuffer.ipcMode & (VisuBuffer.signalRelaysCount > 0) ? Visibility.Visible : Visibility.Hidden;
            Ipc14CheckBox.Visibility = Ipc14Label.Visibility;
            // The checked state is read only for relay indexes below signalRelaysCount; for other
            // relays the checkbox keeps its previous value.
            if (VisuBuffer.signalRelaysCount > 0) { Ipc14CheckBox.IsChecked = VisuBuffer.relaySignal[0][VisuBuffer.relaySignalIpcPos].isChecked; }
            Ipc24Label.Visibility = VisuBuffer.ipcModeCanEnable & VisuBuffer.ipcMode & (VisuBuffer.signalRelaysCount > 1) ? Visibility.Visible : Visibility.Hidden;
            Ipc24CheckBox.Visibility = Ipc24Label.Visibility;
            if (VisuBuffer.signalRelaysCount > 1) { Ipc24CheckBox.IsChecked = VisuBuffer.relaySignal[1][VisuBuffer.relaySignalIpcPos].isChecked; }
            Ipc34Label.Visibility = VisuBuffer.ipcModeCanEnable & VisuBuffer.ipcMode & (VisuBuffer.signalRelaysCount > 2) ? Visibility.Visible : Visibility.Hidden;
            Ipc34CheckBox.Visibility = Ipc34Label.Visibility;
            if (VisuBuffer.signalRelaysCount > 2) { Ipc34CheckBox.IsChecked = VisuBuffer.relaySignal[2][VisuBuffer.relaySignalIpcPos].isChecked; }
            SignalSymbol.Visibility = vVisibility;

            // The IPC shutdown and PC groups share one condition: IPC mode both available and on.
            IpcShutdownTitleLabel.Visibility = VisuBuffer.ipcModeCanEnable & VisuBuffer.ipcMode ? Visibility.Visible : Visibility.Hidden;
            IpcShutdownLine.Visibility = IpcShutdownTitleLabel.Visibility;
            IpcSymbol.Visibility = IpcShutdownTitleLabel.Visibility;
            PcShutdownLabel.Visibility = IpcShutdownTitleLabel.Visibility;
            PcShutdownCheckBox.Visibility = IpcShutdownTitleLabel.Visibility;

            PcTitleLabel.Visibility = VisuBuffer.ipcModeCanEnable & VisuBuffer.ipcMode ? Visibility.Visible : Visibility.Hidden;
            PcTitleLine.Visibility = PcTitleLabel.Visibility;
            PcFastStartLabel.Visibility = PcTitleLabel.Visibility;
            PcFastStartCheckBox.Visibility = PcTitleLabel.Visibility;
            PcSymbol.Visibility = PcTitleLabel.Visibility;
            PcShutdownCheckBox.IsChecked = VisuBuffer.pcShutdown;
            PcFastStartCheckBox.IsChecked = VisuBuffer.pcFastStart;

            // Both the global shutdown trigger and the user's "shut down this PC" option must be
            // set. Either one alone never starts the countdown, and losing either cancels it.
            if ((Config.pcShutdownActive) && VisuBuffer.pcShutdown)
            {
                // pcShutdownActive stays set while the condition holds, so the timer is started
                // only once however often UpdateValues runs; removing before adding keeps one
                // Tick handler.
                if (!pcShutdownActive)
                {
                    // The interval is read only when the countdown starts, so a changed delay
                    // affects the next countdown, not a running one.
                    pcShudownTimer.Interval = TimeSpan.FromSeconds(Config.pcShutdownDelay);
                    pcShudownTimer.Tick -= PcShutdownTimerEvent;
                    pcShudownTimer.Tick += PcShutdownTimerEvent;
                    pcShudownTimer.Start();
                }
                pcShutdownActive = true;
            }
            else
            {
                // Any break in the condition stops the countdown; a later restart re-reads the
                // delay and waits the full interval again.
                pcShudownTimer.Stop();
                pcShutdownActive = false;
            }
        }

        /// <summary>
        /// After the stop below, pcShutdownActive stays true, so UpdateValues does not restart the
        /// timer until the condition has dropped and returned.
        /// </summary>
        private void PcShutdownTimerEvent(object sender, EventArgs e)
        {
            // One shutdown per countdown: the timer would fire again every interval.
            pcShudownTimer.Stop();
            // In develop mode a message box stands in for the real shutdown, so the flow can be
            // exercised without turning the machine off.
            if (!Config.developMode)
            {
                // Standard shutdown.exe switches: /s shuts down and /t 0 means no delay; /hybrid
                // prepares fast startup, while /f forces running applications to close.
                string mShutOff = VisuBuffer.pcFastStart ? "/s /hybrid /t 0" : "/s /f /t 0";
                // Without the shell, the executable is started directly, and no console window
                // appears.
                ProcessStartInfo MyStartInf = new()
                {
                    FileName = "shutdown.exe",
                    Arguments = mShutOff,
                    CreateNoWindow = true,
                    UseShellExecute = false
                };
                Process.Start(MyStartInf);
            }
            else { MessageBox.Show("TEST\n" + AppData.languageItem[Config.langaugeActive].signalPcShutdown_Label); }
        }

        /// <summary>
        /// Shared guards: clicks are ignored before system start and while parameter changes are
        /// protected.
        /// </summary>
        private void IpcModusCheckBox_Click(object sender, RoutedEventArgs e)
        {
            if (!AppData.systemStarted) { return; }
            if (VisuBuffer.protectParameterChanging) { return; }
            // ipcMode follows the checkbox only when ipcModeViaButtonClick is set, but the device
            // control message is sent in either case.
            if (VisuBuffer.ipcModeViaButtonClick) { VisuBuffer.ipcMode = IpcModusCheckBox.IsChecked.Value; }
            Communication.TxPrepare.SetDeviceControlIpc();
            // Turning IPC mode off in specialist or develop mode clears the relay checkboxes and
            // the PC shutdown option. Setting IsChecked in code does not raise Click, so the
            // relaySignal entries are not rewritten here.
            if ((!VisuBuffer.ipcMode) && (Config.specialistMode | Config.developMode))
            {
                Ipc14CheckBox.IsChecked = false; Ipc24CheckBox.IsChecked = false; Ipc34CheckBox.IsChecked = false;
                VisuBuffer.pcShutdown = false;
                // systemStarted is always true at this point because of the guard above, so this
                // requests a save.
                AppData.saveNewParameters = AppData.systemStarted;
            }
        }

        /// <summary>
        /// One handler for all three relay checkboxes; the Tag (0, 1 or 2) picks the relay. Any
        /// other Tag changes nothing and sends nothing.
        /// </summary>
        private void IpcCheckBox_Click(object sender, RoutedEventArgs e)
        {
            if (!AppData.systemStarted) { return; }
            if (VisuBuffer.protectParameterChanging) { return; }
            if (sender is CheckBox mCheckBox)
            {
                // Convert.ToInt32 parses a string Tag from XAML; a null Tag yields 0 and selects
                // the first relay.
                int mIndex = Convert.ToInt32(mCheckBox.Tag);
                if (mIndex == 0) { VisuBuffer.relaySignal[mIndex][VisuBuffer.relaySignalIpcPos].isChecked = Ipc14CheckBox.IsChecked.Value; }
                else if (mIndex == 1) { VisuBuffer.relaySignal[mIndex][VisuBuffer.relaySignalIpcPos].isChecked = Ipc24CheckBox.IsChecked.Value; }
                else if (mIndex == 2) { VisuBuffer.relaySignal[mIndex][VisuBuffer.relaySignalIpcPos].isChecked = Ipc34CheckBox.IsChecked.Value; }
                // After the local flag is stored, the matching relay configuration is sent with
                // the IPC signal position.
                if (mIndex == 0) { Communication.TxPrepare.SetSignalRelayConfig14((uint)VisuBuffer.relaySignalIpcPos); }
                else if (mIndex == 1) { Communication.TxPrepare.SetSignalRelayConfig24((uint)VisuBuffer.relaySignalIpcPos); }
                else if (mIndex == 2) { Communication.TxPrepare.SetSignalRelayConfig34((uint)VisuBuffer.relaySignalIpcPos); }
            }
        }

        /// <summary>
        /// Tag 1 sets the PC shutdown option and Tag 2 sets fast startup. The save request is made
        /// for any Tag, and the next UpdateValues uses pcShutdown to decide on the countdown.
        /// </summary>
        private void PcShutdownCheckBox_Click(object sender, RoutedEventArgs e)
        {
            if (!AppData.systemStarted) { return; }
            if (VisuBuffer.protectParameterChanging) { return; }

            if (sender is CheckBox mCheckBox)
            {
                int mIndex = Convert.ToInt32(mCheckBox.Tag);
                if (mIndex == 1) { VisuBuffer.pcShutdown = PcShutdownCheckBox.IsChecked.Value; }
                else if (mIndex == 2) { VisuBuffer.pcFastStart = PcFastStartCheckBox.IsChecked.Value; }
                AppData.saveNewParameters = AppData.systemStarted;
            }
        }

        /// <summary>
        /// TextChanged fires for typing and also for the Text assignments in UpdateValues, so the
        /// guards decide whether those values are sent back to the device.
        /// </summary>
        private void IpcTiming_ValueChanged(object sender, TextChangedEventArgs e)
        {
            if (!AppData.systemStarted) { return; }
            if (VisuBuffer.protectParameterChanging) { return; }
            // Nothing is sent while no UPS is selected.
            if (VisuBuffer.upsSelectedName == string.Empty) { return; }

            if (sender is TextBox mTextBox)
            {
                int mTag = Convert.ToInt32(mTextBox.Tag);
                if (mTextBox.Text == string.Empty) { return; }
                // Values must fit a ushort (0–65535), so "70000" or text with a sign is ignored;
                // zero is rejected on the next line.
                if (!ushort.TryParse(mTextBox.Text, out ushort mTextValue)) { return; }
                if (mTextValue < 1) { return; }
                // The Tag tells SetIpcTiming which of the three timings the value belongs to.
                Communication.TxPrepare.SetIpcTiming(mTag, mTextValue);
            }
        }
        private void OnlyNumbers_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            // Typed input is swallowed unless AppData.IsTextNumeric accepts it.
            e.Handled = !AppData.IsTextNumeric(e.Text);
        }

        /// <summary>
        /// A paste is cancelled when there is no text on the clipboard data or when that text is
        /// not numeric.
        /// </summary>
        private void OnlyNumbers_Pasting(object sender, DataObjectPastingEventArgs e)
        {
            if (e.DataObject.GetDataPresent(DataFormats.Text))
            {
                if (!AppData.IsTextNumeric((string)e.DataObject.GetData(DataFormats.Text))) { e.CancelCommand(); }
            }
            else { e.CancelCommand(); }
        }
    }
}
