/*
 * Main window that connects the UPS communication object, the device block and the shutdown
 * service to the WPF tabs. The constructor loads the configuration, builds the controls and starts
 * a 100 ms DispatcherTimer. On each tick the timer advances the communication LED, calls
 * UpdateVisu and polls UpsCommunicationStatus. Handlers for communication and AppData events
 * marshal to the dispatcher before touching controls. UpdateVisu is the central refresh: guarded
 * against re-entry, it pushes VisuBuffer state into the child views, runs the back-to-status-tab
 * logic and marks AppData.systemStarted. The role toggle asks for a password and switches develop
 * or specialist mode.
 */
using System;
using System.IO.Ports;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Threading;
using PasswordWindow;
using UpsControl.Communication;

namespace UpsControl;

public partial class MainWindow
{
    private DispatcherTimer communicationTimer;
    private DispatcherTimer backToStatusPageTimer;
    private readonly UpsCommunication upsCommunication;
    private readonly Block_UpsDevices block_upsDevices;
    private readonly IpcShutdownService.Service service;
    /// <summary>
    /// Set while UpdateVisu runs so that timer ticks and size changes do not start a nested
    /// refresh.
    /// </summary>
    private bool visuUpdate_isRunning = false;
    /// <summary>
    /// The appOpenAsMaximized value seen on the previous refresh. The window state is changed only
    /// when that setting changes.
    /// </summary>
    private bool lastAppOpenAsMaximized = false;
    /// <summary>
    /// When backToStatusPageTimer was last restarted. Used only for the countdown shown in develop
    /// mode.
    /// </summary>
    private DateTime timerStartTime;

    public MainWindow()
    {
        upsCommunication = new UpsCommunication();
        block_upsDevices = new Block_UpsDevices();
        service = new IpcShutdownService.Service();

        timerStartTime = DateTime.Now;

        Parameters.ToBackup.Clear();
        Parameters.FromBackup.Clear();

        // The configuration must be loaded before SetInitValus and the WindowState line below,
        // which read its values.
        Config.LoadVisuParameter();

        service.LoadDllVersion();

        LoadAssemblyInfo();

        // Named controls exist only after this call, so any code touching them must come later.
        InitializeComponent();

        WindowState = Config.appOpenAsMaximized ? WindowState.Maximized : WindowState.Normal;
        DataContext = this;

        communicationTimer = new DispatcherTimer();
        communicationTimer.Interval = TimeSpan.FromMilliseconds(100);
        communicationTimer.Tick += CommunicationTimerEvent;
        // Ticks are queued to this window's dispatcher and run on the UI thread.
        communicationTimer.Start();

        backToStatusPageTimer = new DispatcherTimer();
        backToStatusPageTimer.Interval = TimeSpan.FromSeconds(60);
        // Not started here. SwitchBackToStatusPage starts it when the user moves to another tab.
        backToStatusPageTimer.Tick += SwitchBackToStatusPageEvent;

        SetInitValus();

        upsCommunication.UpsCommunicationInit();
        upsCommunication.NewDataReceived += CummunicationEvent;

        // Each handler ignores the event value and marshals onto the dispatcher itself.
        AppData.SaveNewParametersEvent += (value) => { SaveParameters(); };
        AppData.BlockLinkOffEvent += (value) => { Disable_blockLink(); };
        AppData.ExportAppParametersEvent += (value) => { block_upsDevices.storage.ExportAppParameters(); };
        AppData.ImportAppParametersEvent += (value) => { ImportParameters(); };
        AppData.IpcShutdownService_versionEvent += (value) => { windowAbout.UpdateValues(); };
        AppData.IpcShutdownService_dotNetVersionEvent += (value) => { windowAbout.UpdateValues(); };

        UpdateModeHeader();
    }

    private void LoadAssemblyInfo()
    {
        // Stores the runtime description that the about view reads from Config.
        Config.appDotNetVersion = "Framework-Version: " + System.Runtime.InteropServices.RuntimeInformation.FrameworkDescription;
    }

    /// <summary>
    /// With denyAppClosing set, the window can never be closed. The serial link is shut down when
    /// the window closes: at once with appCloseMessage off, else after the confirmation's Yes.
    /// </summary>
    private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
    {
        if (Config.denyAppClosing == true)
        {
            e.Cancel = true;
        }
        else
        {
            if (Config.appCloseMessage == true)
            {
                // Fragt den Benutzer, ob das Schließen des Fenster wirklich gewünscht ist
                if (MessageBox.Show(AppData.languageItem[Config.langaugeActive].appCloseMessage, "",
                    MessageBoxButton.YesNo, MessageBoxImage.Warning) == MessageBoxResult.No)
                {
                    // Wenn der Benutzer auf <Nein> klickt, wird die Ereignisbehandlung verlassen
                    // und das Schließen des Fensters abgebrochen
                    e.Cancel = true;
                }
                else
                {
                    upsCommunication.UpsCommunicationDeinit();
                }
            }
            else
            {
                upsCommunication.UpsCommunicationDeinit();
            }
        }
    }

    // Save parameters saved in storage.cs
    private void SaveParameters()
    {
        // Marshalle den Aufruf auf den UI-Thread
        Application.Current.Dispatcher.Invoke(() =>
                    {
                        // Invoke is synchronous, so the thread that raised the save event waits
                        // until saving and the language refresh finish. Exceptions are swallowed.
                        try
                        {
                            block_upsDevices.storage.SaveParameters();

                            UpdateNewLanguage();
                        }
                        catch
                        {
                        }

                    });
    }

    private void ImportParameters()
    {
        // Marshalle den Aufruf auf den UI-Thread
        Application.Current.Dispatcher.Invoke(() =>
        {
            try
            {
                // Loads the parameters and then refreshes the headers and window state, in that
                // order, because both depend on the loaded values.
                block_upsDevices.storage.LoadAndVerifyParameters();

                UpdateNewLanguage();

                // Brings the window state in line with appOpenAsMaximized. A minimized window is
                // left as it is.
                if (WindowState == WindowState.Normal)
                {
                    if (Config.appOpenAsMaximized == true)
                    {
                        WindowState = WindowState.Maximized;
                    }
                }
                else
                {
                    if ((WindowState == WindowState.Maximized) &&
                         (Config.appOpenAsMaximized == false))
                    {
                        WindowState = WindowState.Normal;
                    }
                }

                // Import data
                if (Config.loadImportDataByStart == true)
                {
                    // Builds a new list from each item's Clone instead of pointing FromBackup at
                    // the FromBackupCopy list.
                    Parameters.FromBackup = Parameters.FromBackupCopy.Select(x => x.Clone()).ToList();
                }
            }
            catch
            {
            }

        });
    }

    private void Disable_blockLink()
    {
        // BeginInvoke queues the shutdown and returns at once, unlike the blocking Invoke used for
        // save and import.
        Application.Current.Dispatcher.BeginInvoke(() =>
        {
            try
            {
                upsCommunication.UpsCommunicationDeinit();
            }
            catch
            {
            }

        });
    }

    private void CummunicationEvent(string text)
    {
        // The event text is not used. Values are reread from upsCommunication on the UI thread.
        Application.Current.Dispatcher.BeginInvoke(() =>
        {
            try
            {
                UpdateCommunicationValues();

                // The develop view is refreshed only in develop mode and only while it is visible.
                if ((Config.developMode == true) && (windowDevelop is not null))
                {
                    if (windowDevelop.IsVisible == true)
                    {
                        windowDevelop.UpdateValues();
                    }
                }
            }
            catch
            {
            }

        });
    }

    private void UpdateCommunicationValues()
    {
        // The first id entry's text is shown as the detected device.
        VisuBuffer.deviceDetected = ReceiveFromDevice.id[0].textVal;
        VisuBuffer.tx = upsCommunication.tx;
        VisuBuffer.rx = upsCommunication.rx;
        VisuBuffer.comPortError = upsCommunication.comPortError;
    }

    private void UpdateNewLanguage()
    {
        MainTabStatus.Header = AppData.languageItem[Config.langaugeActive].status_Button;
        MainTabEvent.Header = AppData.languageItem[Config.langaugeActive].event_Button;
        MainTabParameter.Header = AppData.languageItem[Config.langaugeActive].parameter_Button;
        MainTabRunProgram.Header = AppData.languageItem[Config.langaugeActive].runProgram_Button;
        MainTabSystem.Header = AppData.languageItem[Config.langaugeActive].system_Button;
        MainTabAbout.Header = AppData.languageItem[Config.langaugeActive].about_Button;
        TabBackupSettings.Header = AppData.languageItem[Config.langaugeActive].saveSettingsParamter_Button;
        // Outside develop mode the develop tab gets an empty header.
        MainTabDevelop.Header = Config.developMode ? "DEVELOP" : "";
        SpecialistText.Text = AppData.languageItem[Config.langaugeActive].specialistMode;
        ViewerText.Text = AppData.languageItem[Config.langaugeActive].viewerMode;

        // After this window's own headers, each child view relocalizes itself.
        windowSoftwareSettings.UpdateNewLanguage();
        windowParameter.UpdateNewLanguage();
        windowEvents.UpdateNewLanguage();
        windowRunProgram.UpdateNewLanguage();
        windowBackupSettings.UpdateNewLanguage();
    }

    private void SetInitValus() // Set Startup structure of this prg
    {
        // The XAML minimum size is copied into Config so other code can read it.
        Config.thisMinWidth = (int)MinWidth;
        Config.thisMinHeight = (int)MinHeight;

        App.Icon = AppData.LoadImage(Config.iconImage);
        App.Background = Config.upsBackgroundColor;
        App.Title = Config.upsTitleApp;
        Page.Background = Config.upsBackgroundColor;

        MainTabs.FontFamily = Config.upsTabFont;
        MainTabs.FontSize = Config.upsTabFontSize;
        MainTabs.Background = Config.upsBackgroundColor;
        MainTabs.BorderBrush = Config.upsBackgroundColor;

        CompanyLogo.Source = AppData.LoadImage(Config.logoImage);

        HaupttrennlinieOben.Stroke = Config.upsTextColorStandard;
        HaupttrennlinieUnten.Stroke = Config.upsTextColorStandard;
        TrennlinieFusszeile.Stroke = Config.upsTextColorStandard;

        UpdateNewLanguage();
    }

    /// <summary>
    /// Static: the device name seen on the last SwitchBackToStatusPage call, used to detect a
    /// change of device.
    /// </summary>
    private static string footerDevicename = string.Empty;

    private void UpdateCommonValues()
    {
        // Controls
        TrennlinieFusszeile.Opacity = VisuBuffer.footerDevicename != string.Empty ? 1 : 0;

        // Acting only on a change of the setting lets the user resize freely. For example, with
        // the setting staying true, a window restored to Normal is not forced back to Maximized.
        if (lastAppOpenAsMaximized != Config.appOpenAsMaximized)
        {
            if (WindowState == WindowState.Normal)
            {
                if (Config.appOpenAsMaximized == true)
                {
                    WindowState = WindowState.Maximized;
                }
            }
            else
            {
                if ((WindowState == WindowState.Maximized) &&
                     (Config.appOpenAsMaximized == false))
                {
                    WindowState = WindowState.Normal;
                }
            }
        }
        lastAppOpenAsMaximized = Config.appOpenAsMaximized;
    }

    private void CommunicationTimerEvent(object sender, EventArgs e)
    {
        // Cycles the LED index through the enum values and wraps back to greyLed after the
        // highest one.
        if ((int)Config.communicationLedNumber < Enum.GetValues(typeof(Config.LEDs)).Length - 1)
        {
            Config.communicationLedNumber++;
        }
        else
        {
            Config.communicationLedNumber = Config.LEDs.greyLed;
        }

        // The refresh and status poll are skipped while UpdateVisu is already running. Swallowed
        // exceptions keep the timer ticking.
        try
        {
            if (visuUpdate_isRunning == false)
            {
                UpdateVisu();
                upsCommunication.UpsCommunicationStatus();
            }
        }
        catch
        {
        }
    }

    private void Window_SizeChanged(object sender, SizeChangedEventArgs e)
    {
        try
        {
            if (visuUpdate_isRunning == true)
            {
                return;
            }

            // A resize triggers an extra refresh, so layout-dependent values update without
            // waiting for the next tick.
            UpdateVisu();
        }
        catch
        {
        }
    }

    private void MainTabs_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
    }

    /// <summary>
    /// Static: the tab index selected on the previous call, used to spot a tab change.
    /// </summary>
    private static int tabNumber = 0;
    private void SwitchBackToStatusPage()
    {
        if (Config.switchToStatusPage == false)
        {
            // With the feature off, any running countdown is stopped and no tab switching happens.
            backToStatusPageTimer.Stop();
            return;
        }

        // Prüfung ob sich der Gerätename geändert hat
        if (footerDevicename != VisuBuffer.footerDevicename)
        {
            // A changed device name jumps to the status tab and halts the countdown.
            MainTabs.SelectedItem = MainTabStatus;

            if (backToStatusPageTimer.IsEnabled is true)
            {
                backToStatusPageTimer.Stop();
            }
        }
        footerDevicename = VisuBuffer.footerDevicename;

        // Prüfung ob sich keine Aktivierung von backToStatusPageTimer vorliegt 
        // oder sich die Auswahl in einen gültigen Reiter geändert hat
        if ((MainTabs.SelectedIndex != tabNumber) && (MainTabs.SelectedItem != MainTabStatus))
        {
            // Stop then Start restarts the full 60 s interval. This happens only when the
            // selection moved to a tab other than status since the last call; for example, going
            // from tab 3 to tab 4 restarts the countdown.
            backToStatusPageTimer.Stop();
            backToStatusPageTimer.Start();

            timerStartTime = DateTime.Now;
        }
        tabNumber = MainTabs.SelectedIndex;

        if (Config.developMode == true)
        {
            // For example, with a 60 s interval and 45.3 s elapsed, 14.7 s remain and the uint
            // cast shows 14. Negative values are clamped to 0 first.
            TimeSpan elapsed = DateTime.Now - timerStartTime;
            TimeSpan remaining = (backToStatusPageTimer.Interval - elapsed);
            if (remaining < TimeSpan.Zero)
                remaining = TimeSpan.Zero;

            VisuBuffer.backToMainPageTimeout_inSec = (uint)(remaining.TotalSeconds);
        }
    }

    private void SwitchBackToStatusPageEvent(object sender, EventArgs e)
    {
        try
        {
            // Clearing the remembered name makes the next comparison differ whenever a device name
            // is shown, so the timeout selects the status tab. If VisuBuffer.footerDevicename is
            // empty, the tab stays as it is.
            footerDevicename = string.Empty;
            SwitchBackToStatusPage();
        }
        catch
        {
        }
    }

    private void UpdateModeHeader()
    {
        if (Config.developMode == true)
        {
            // The casts require these Config brushes to be SolidColorBrush; any other brush type
            // throws here. Develop mode takes precedence over specialist mode.
            ModeGradientTop.Color = ((SolidColorBrush)Config.upsHeadLineDeveloperModeBackgroundColor).Color;
            ModeGradientBottom.Color = ((SolidColorBrush)Config.upsBackgroundColor).Color;
        }
        else if (Config.specialistMode == true)
        {
            ModeGradientTop.Color = ((SolidColorBrush)Config.upsHeadLineSpecialistModeBackgroundColor).Color;
            ModeGradientBottom.Color = ((SolidColorBrush)Config.upsBackgroundColor).Color;
        }
        else
        {
            ModeGradientTop.Color = ((SolidColorBrush)Config.upsHeadLineBackgroundColor).Color;
            ModeGradientBottom.Color = ((SolidColorBrush)Config.upsBackgroundColor).Color;
        }
    }

    /// <summary>
    /// Set around programmatic IsChecked resets so they do not reopen the password dialog.
    /// </summary>
    private bool suppressUserRoleToggleEvent = false;
    /// <summary>
    /// The last accepted toggle state, restored when a password is wrong or the dialog is
    /// cancelled.
    /// </summary>
    bool UserRoleToggle_IsChecked;
    private void UserRoleToggle_Changed(object sender, RoutedEventArgs e)
    {
        if (suppressUserRoleToggleEvent == true)
        {
            return;
        }

        // Every user change of the toggle opens this modal dialog before any mode changes.
        PasswordDialog pwdWindow = new PasswordDialog(this);
        bool? result = pwdWindow.ShowDialog();
        if (result == true)
        {
            // Passwort korrekt – hier gewünschtes Verhalten ausführen
            string enteredPassword = pwdWindow.EnteredPassword;

            // An empty stored specialist password is replaced by the default before comparison.
            if (Config.specialistMode_password == string.Empty)
            {
                Config.specialistMode_password = Config.specialistMode_password_def;
            }
            // The develop password is tested first, so if both passwords are equal, develop mode
            // is switched.
            if (enteredPassword == Config.developMode_password)
            {
                // A null IsChecked counts as false, so the mode is switched off.
                Config.developMode = UserRoleToggle.IsChecked ?? false;
            }
            else if (enteredPassword == Config.specialistMode_password)
            {
                Config.specialistMode = UserRoleToggle.IsChecked ?? false;
            }
            else
            {
                // Other input may be a reset command: three single-space-separated words, where
                // the lower-cased first word equals Config.password_reset and the last two match.
                // For example, "<reset word> abc abc" sets the specialist password to abc. A
                // double space adds an empty word, so the count is no longer 3.
                string[] parts = enteredPassword.Trim().Split(' ');
                bool passwordChanged = false;
                if ((parts.Length == 3) && (parts[0].ToLower() == Config.password_reset))
                {
                    string newPassword = parts[1];
                    string newPassword2 = parts[2];

                    if (newPassword == newPassword2)
                    {
                        Config.specialistMode_password = newPassword;

                        // A save is requested only once the first UpdateVisu pass has set
                        // systemStarted.
                        AppData.saveNewParameters = AppData.systemStarted;

                        passwordChanged = true;
                    }
                }

                // Passwort falsch – Toggle zurücksetzen ohne erneutes Event
                suppressUserRoleToggleEvent = true;
                // The toggle is reverted even after a successful reset. The error box appears only
                // when no password was changed.
                UserRoleToggle.IsChecked = UserRoleToggle_IsChecked;
                suppressUserRoleToggleEvent = false;

                if (passwordChanged == false)
                {
                    MessageBox.Show(
                        AppData.languageItem[Config.langaugeActive].passwordWrongText,
                        AppData.languageItem[Config.langaugeActive].errorText,
                        MessageBoxButton.OK,
                        MessageBoxImage.Error);
                }
            }
        }
        else
        {
            // Abbruch – Toggle zurücksetzen ohne erneutes Event
            suppressUserRoleToggleEvent = true;
            UserRoleToggle.IsChecked = UserRoleToggle_IsChecked;
            suppressUserRoleToggleEvent = false;
        }

        // Aktuelle IsChecked-Werte speichern
        UserRoleToggle_IsChecked = UserRoleToggle.IsChecked ?? false;

        // Check if window develop button is aktive (only in develop mode visible)
        if ((Config.developMode == false) && (MainTabs.SelectedItem == MainTabDevelop))
        {
            // Leaving develop mode while on the develop tab moves the selection to the status tab.
            MainTabs.SelectedItem = MainTabStatus;
        }

        // Headers are refreshed here so the develop tab header appears or disappears with the
        // mode.
        UpdateNewLanguage();
        UpdateModeHeader();
    }

    private void UpdateVisu()
    {
        if (visuUpdate_isRunning == true)
        {
            return;
        }

        visuUpdate_isRunning = true;

        try
        {
            // A newly online device makes the parameter and program views reinitialize. The flag
            // is cleared so this happens once per device.
            if (VisuBuffer.newDeviceOnline == true)
            {
                VisuBuffer.newDeviceOnline = false;
                windowParameter.initNewDevice = true;
                windowRunProgram.initNewDevice = true;
            }

            // The tab timeout logic runs before values are copied, on every refresh.
            SwitchBackToStatusPage();

            UpdateCommunicationValues();

            communicationStatus.UpdateValues();
            block_upsDevices.UpdateValues();
            deviceStatusFooter.UpdateValues();

            UpdateCommonValues();

            windowDeviceStatus.UpdateValues();
            windowRunProgram.UpdateValues();
            windowSoftwareSettings.UpdateValues();
            windowEvents.UpdateValues();
            windowParameter.UpdateValues();
            windowBackupSettings.UpdateValues();

            // The role texts and toggle are visible only on the System tab.
            SpecialistText.Visibility = (MainTabs.SelectedItem == MainTabSystem) ? Visibility.Visible : Visibility.Hidden;
            ViewerText.Visibility = (MainTabs.SelectedItem == MainTabSystem) ? Visibility.Visible : Visibility.Hidden;
            UserRoleToggle.Visibility = (MainTabs.SelectedItem == MainTabSystem) ? Visibility.Visible : Visibility.Hidden;

            // The parameter, program and backup tabs are usable only when upsDevicePos is above 0.
            // Otherwise they are disabled and dimmed to 0.3 opacity.
            MainTabParameter.IsEnabled = VisuBuffer.upsDevicePos > 0;
            MainTabRunProgram.IsEnabled = VisuBuffer.upsDevicePos > 0;
            TabBackupSettings.IsEnabled = VisuBuffer.upsDevicePos > 0;

            MainTabParameter.Opacity = VisuBuffer.upsDevicePos > 0 ? 1.0 : 0.3;
            MainTabRunProgram.Opacity = VisuBuffer.upsDevicePos > 0 ? 1.0 : 0.3;
            TabBackupSettings.Opacity = VisuBuffer.upsDevicePos > 0 ? 1.0 : 0.3;
        }
        catch
        {
        }

        // Reset after the try block, so an exception during refresh does not block later
        // refreshes. systemStarted becomes true even if this pass threw.
        visuUpdate_isRunning = false;
        AppData.systemStarted = true;
    }
}
