/*
 * Drives the footer strip of the UPS screen. It styles its controls from Config, fills the device
 * combobox from Block_UpsDevices, and on each UpdateValues call copies the shared VisuBuffer state
 * into the LED, relay and potentiometer symbols and texts. UpdateValues first syncs the combobox
 * to the detected device, then advances the blink counters, then writes each name text before the
 * symbol visibility that reads it back. Blinking swaps an LED's live image for Config.ledGreyImage
 * at a rate set by Config's tact values. In offline mode the combobox supplies the device name,
 * and every status text is blanked and every symbol hidden.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;

namespace UpsControl
{
    /// <summary>
    /// Interaktionslogik für AreaFooterDeviceStatus.xaml
    /// </summary>
    public partial class DeviceStatusFooter : UserControl
    {
        // timer is 100ms for each status update, 1000/10, so 10 updates per second
        private const uint TIMER_INTERVALL_PER_SEC = 10;
        // to produce blinking, you must determine how long is the period of on or off
        private uint ledGreenImageCount;
        /// <summary>
        /// Each counter counts UpdateValues calls since its LED last toggled. It is reset to 0 on
        /// each toggle and keeps its value while that LED's tact is 0.
        /// </summary>
        private uint ledYellowImageCount;
        private uint ledRedImageCount;

        /// <summary>
        /// Passed to DeviceComboboxEnable at the end of every UpdateValues call; true paints the
        /// combobox template grid gray.
        /// </summary>
        private bool showDeviceCombobox = true;

        /// <summary>
        /// An empty value means the LED shows its live VisuBuffer image; Config.ledGreyImage means
        /// it is in the grey half of a blink.
        /// </summary>
        private string ledGreenImage = string.Empty;
        private string ledYellowImage = string.Empty;
        private string ledRedImage = string.Empty;

        /// <summary>
        /// Constructor
        /// </summary>
        public DeviceStatusFooter()
        {
            // Must run first, because it creates the named elements that the following lines
            // style.
            InitializeComponent();

            // Every footer element takes its colours, fonts and sizes from Config. The LED and
            // relay name texts start empty until UpdateValues fills them.
            Page.Background                          = Config.upsBackgroundColor;
            DeviceStatusFooter_Status_bg.Fill        = Config.upsBackgroundVariableColor;
            DeviceStatusFooter_Devicename.FontFamily = Config.upsFontStandard;
            DeviceStatusFooter_Devicename.Foreground = Config.upsTextColorStandard;
            DeviceStatusFooter_Devicename.FontSize   = Config.upsFontStandardSize;

            DeviceStatusFooter_DeviceStatus1.FontFamily = Config.upsFontStandard;
            DeviceStatusFooter_DeviceStatus1.Foreground = Config.upsTextColorStandard;
            DeviceStatusFooter_DeviceStatus1.FontSize = Config.upsFontSmallSize;

            DeviceStatusFooter_DeviceStatus2.FontFamily = Config.upsFontStandard;
            DeviceStatusFooter_DeviceStatus2.Foreground = Config.upsTextColorStandard;
            DeviceStatusFooter_DeviceStatus2.FontSize = Config.upsFontSmallSize;

            DeviceStatusFooter_Led_bg.Fill     = Config.upsBackgroundVariableColor;
            DeviceStatusFooter_LedName_bg.Fill = Config.upsBackgroundVariableColor;
            DeviceStatusFooter_LedText_bg.Fill = Config.upsBackgroundVariableColor;

            DeviceStatusFooter_RedLedName.Text              = string.Empty;
            DeviceStatusFooter_RedLedName.FontFamily        = Config.upsFontStandard;
            DeviceStatusFooter_RedLedName.Foreground        = Config.upsTextColorStandard;
            DeviceStatusFooter_RedLedName.FontSize          = Config.upsFontSmallSize;

            DeviceStatusFooter_RedLedText.FontFamily = Config.upsFontStandard;
            DeviceStatusFooter_RedLedText.Foreground = Config.upsTextColorStandard;
            DeviceStatusFooter_RedLedText.FontSize   = Config.upsFontSmallSize;

            DeviceStatusFooter_YellowLedName.Text       = string.Empty;
            DeviceStatusFooter_YellowLedName.FontFamily = Config.upsFontStandard;
            DeviceStatusFooter_YellowLedName.Foreground = Config.upsTextColorStandard;
            DeviceStatusFooter_YellowLedName.FontSize   = Config.upsFontSmallSize;

            DeviceStatusFooter_YellowLedText.FontFamily = Config.upsFontStandard;
            DeviceStatusFooter_YellowLedText.Foreground = Config.upsTextColorStandard;
            DeviceStatusFooter_YellowLedText.FontSize   = Config.upsFontSmallSize;

            DeviceStatusFooter_GreenLedName.Text       = string.Empty;
            DeviceStatusFooter_GreenLedName.FontFamily = Config.upsFontStandard;
            DeviceStatusFooter_GreenLedName.Foreground = Config.upsTextColorStandard;
            DeviceStatusFooter_GreenLedName.FontSize   = Config.upsFontSmallSize;

            DeviceStatusFooter_GreenLedText.FontFamily = Config.upsFontStandard;
            DeviceStatusFooter_GreenLedText.Foreground = Config.upsTextColorStandard;
            DeviceStatusFooter_GreenLedText.FontSize   = Config.upsFontSmallSize;

            DeviceStatusFooter_Relay_bg.Fill         = Config.upsBackgroundVariableColor;
            DeviceStatusFooter_RelayName_bg.Fill     = Config.upsBackgroundVariableColor;
            DeviceStatusFooter_RelayText_bg.Fill     = Config.upsBackgroundVariableColor;

            DeviceStatusFooter_Relay14Name.Text       = string.Empty;
            DeviceStatusFooter_Relay14Name.FontFamily = Config.upsFontStandard;
            DeviceStatusFooter_Relay14Name.Foreground = Config.upsTextColorStandard;
            DeviceStatusFooter_Relay14Name.FontSize   = Config.upsFontSmallSize;

            DeviceStatusFooter_Relay14Text.FontFamily = Config.upsFontStandard;
            DeviceStatusFooter_Relay14Text.Foreground = Config.upsTextColorStandard;
            DeviceStatusFooter_Relay14Text.FontSize   = Config.upsFontSmallSize;

            DeviceStatusFooter_Relay24Name.Text       = string.Empty;
            DeviceStatusFooter_Relay24Name.FontFamily = Config.upsFontStandard;
            DeviceStatusFooter_Relay24Name.Foreground = Config.upsTextColorStandard;
            DeviceStatusFooter_Relay24Name.FontSize   = Config.upsFontSmallSize;

            DeviceStatusFooter_Relay24Text.FontFamily = Config.upsFontStandard;
            DeviceStatusFooter_Relay24Text.Foreground = Config.upsTextColorStandard;
            DeviceStatusFooter_Relay24Text.FontSize   = Config.upsFontSmallSize;

            DeviceStatusFooter_Relay34Name.Text       = string.Empty;
            DeviceStatusFooter_Relay34Name.FontFamily = Config.upsFontStandard;
            DeviceStatusFooter_Relay34Name.Foreground = Config.upsTextColorStandard;
            DeviceStatusFooter_Relay34Name.FontSize   = Config.upsFontSmallSize;

            DeviceStatusFooter_Relay34Text.FontFamily = Config.upsFontStandard;
            DeviceStatusFooter_Relay34Text.Foreground = Config.upsTextColorStandard;
            DeviceStatusFooter_Relay34Text.FontSize   = Config.upsFontSmallSize;

            DeviceStatusFooter_PotiSymbol_bg.Fill = Config.upsBackgroundVariableColor;
             
            // set combobox background color, which results from Page background color
            DeviceStatusFooter_Devicename.Background = Page.Background;

            // Runs last, after the combobox is styled. It leaves the first device selected.
            LoadBlockDevices();
        }

        /// <summary>
        /// Advances the blink state of the three LEDs by one tick; it is called once per
        /// UpdateValues. A positive tact toggles the LED's image between empty (live image) and
        /// grey. A tact of 0 forces the live image, so the LED stays steady.
        /// </summary>
        private void BlinkLEDs()
        {
            if (Config.ledGreenImageTact > 0)
            {
                // The threshold uses integer division. With tact 2 it is 10/2 = 5, so the LED
                // shows the live image for 5 calls and grey for 5, making one blink per second at
                // 10 calls per second. Tact 3 gives 3. Any tact above 10 gives 0, which toggles on
                // every call.
                if (++ledGreenImageCount >= (TIMER_INTERVALL_PER_SEC / Config.ledGreenImageTact))
                {
                    ledGreenImageCount = 0;

                    // Flips between the two phases. Any value other than grey, including the
                    // initial empty one, becomes grey.
                    if (ledGreenImage == Config.ledGreyImage)
                    {
                        ledGreenImage = string.Empty;
                    }
                    else
                    {
                        ledGreenImage = Config.ledGreyImage;
                    }
                }
            }
            else
            {
                // Non-blinking LEDs always fall back to their live image, even if the tact was
                // turned off during a grey phase.
                ledGreenImage = string.Empty;
            }

            if (Config.ledYellowImageTact > 0)
            {
                // Same rule as the green LED, driven by Config.ledYellowImageTact.
                if (++ledYellowImageCount >= (TIMER_INTERVALL_PER_SEC / Config.ledYellowImageTact))
                {
                    ledYellowImageCount = 0;

                    if (ledYellowImage == Config.ledGreyImage)
                    {
                        ledYellowImage = string.Empty;
                    }
                    else
                    {
                        ledYellowImage = Config.ledGreyImage;
                    }
                }
            }
            else
            {
                ledYellowImage = string.Empty;
            }

            if (Config.ledRedImageTact > 0)
            {
                // Same rule as the green LED, driven by Config.ledRedImageTact.
                if (++ledRedImageCount >= (TIMER_INTERVALL_PER_SEC / Config.ledRedImageTact))
                {
                    ledRedImageCount = 0;

                    if (ledRedImage == Config.ledGreyImage)
                    {
                        ledRedImage = string.Empty;
                    }
                    else
                    {
                        ledRedImage = Config.ledGreyImage;
                    }
                }
            }
            else
            {
                ledRedImage = string.Empty;
            }
        }

        // fill device listbox with items
        private void LoadBlockDevices()
        {
            // Clears the list first, so reloading does not duplicate entries.
            DeviceStatusFooter_Devicename.Items.Clear();
            var pos = 0;
            // Block_UpsDevices.Liste is a flat list of mixed values. An entry whose runtime type
            // is int marks the start of one device record, so pos tracks the absolute index of the
            // current entry.
            foreach (var item in Block_UpsDevices.Liste)
            {
                if (item.GetType() == typeof(int))
                {
                    // The name is read at a fixed offset, DEVICE_NAME, from the record start.
                    // Combobox index n therefore matches the n-th device record.
                    DeviceStatusFooter_Devicename.Items.Add(new ComboBoxItem { Content = Block_UpsDevices.Liste[pos + Block_UpsDevices.DEVICE_NAME] });
                }
                pos++;
            }
            // Setting SelectedIndex raises SelectionChanged if the selection actually changes.
            DeviceStatusFooter_Devicename.SelectedIndex = 0;
        }

        // return visibility if variable has assigned a value
        private Visibility SeVisibility(string name)
        {
            // Hidden, unlike Collapsed, keeps the element's layout space, so the footer columns do
            // not shift when values disappear.
            if ((name == string.Empty) || VisuBuffer.offlineMode)
            {
                return Visibility.Hidden;
            }
            else
            {
                return Visibility.Visible;
            }
        }

        // return visibility if variable has assigned a value
        private Visibility SeVisibility2(string name1, string name2)
        {
            // The symbol is shown only when both its name and its image are set and the app is
            // online.
            if ((name1 == string.Empty) || (name2 == string.Empty) || VisuBuffer.offlineMode)
            {
                return Visibility.Hidden;
            }
            else
            {
                return Visibility.Visible;
            }
        }

        // return text if variable has assigned a value
        private string SeText(string name)
        {
            // Offline mode blanks every text, whatever VisuBuffer holds.
            if ((name == string.Empty) || VisuBuffer.offlineMode)
            {
                return string.Empty;
            }
            else
            {
                return name;
            }
        }

        // return text if both variables have assigned a value
        private string SeText2(string name1, string name2, string newtext)
        {
            // Returns newtext, not either name. It lets a relay's state text appear only when its
            // name and image are both present.
            if ((name1 == string.Empty) || (name2 == string.Empty) || VisuBuffer.offlineMode)
            {
                return string.Empty;
            }
            else
            {
                return newtext;
            }
        }


        public void UpdateValues()
        {
            // Forces the footer visible on every refresh.
            Page.Visibility = Visibility.Visible;

            // Syncing the device comes first, so that footerDevicename is current before it drives
            // the visibilities below.
            SelectNewDevice();

            // Advances the blink state before the LED images are chosen below, so each call shows
            // the new phase.
            BlinkLEDs();

            // The user can pick a device only in offline mode; online, the detected device drives
            // the selection.
            DeviceStatusFooter_Devicename.IsEnabled = VisuBuffer.offlineMode;
            // Online, the combobox is fully transparent while upsDevicePos is 0, but it still
            // takes layout space.
            DeviceStatusFooter_Devicename.Opacity   = (VisuBuffer.upsDevicePos > 0) || VisuBuffer.offlineMode ? 1 : 0;


            // show arrow only if running offline, then combobox is enabled

            if (DeviceStatusFooter_Devicename.Template.FindName("LeftArrow", DeviceStatusFooter_Devicename) is Path DeviceStatusFooter_Devicename_LeftArrow)
            {
                // The arrow comes from the control template and is found only once that template
                // is applied; until then the pattern match fails and the arrow is left alone.
                DeviceStatusFooter_Devicename_LeftArrow.Visibility = VisuBuffer.offlineMode ? Visibility.Visible : Visibility.Hidden;
            }

            DeviceStatusFooter_DeviceStatus1.Text            = SeText(VisuBuffer.footerStatus1);
            DeviceStatusFooter_DeviceStatus2.Text            = SeText(VisuBuffer.footerStatus2);

            DeviceStatusFooter_RedLedName.Text               = SeText(VisuBuffer.ledAlarmName);
            // Names are hidden while no device name is known, or offline.
            DeviceStatusFooter_RedLedName.Visibility         = SeVisibility(VisuBuffer.footerDevicename);

            DeviceStatusFooter_YellowLedName.Text            = SeText(VisuBuffer.ledChargerName);
            DeviceStatusFooter_YellowLedName.Visibility      = SeVisibility(VisuBuffer.footerDevicename);

            DeviceStatusFooter_GreenLedName.Text             = SeText(VisuBuffer.ledDcOkName);
            DeviceStatusFooter_GreenLedName.Visibility       = SeVisibility(VisuBuffer.footerDevicename);

            DeviceStatusFooter_Relay14Name.Text              = SeText(VisuBuffer.switchName[0]);
            DeviceStatusFooter_Relay14Name.Visibility        = SeVisibility(VisuBuffer.footerDevicename);

            DeviceStatusFooter_Relay24Name.Text              = SeText(VisuBuffer.switchName[1]);
            DeviceStatusFooter_Relay24Name.Visibility        = SeVisibility(VisuBuffer.footerDevicename);

            DeviceStatusFooter_Relay34Name.Text              = SeText(VisuBuffer.switchName[2]);
            DeviceStatusFooter_Relay34Name.Visibility        = SeVisibility(VisuBuffer.footerDevicename);

            // An empty blink state shows the live alarm image; otherwise the grey image is shown
            // for this phase.
            DeviceStatusFooter_RedLedSymbol.Source           = AppData.LoadImage(ledRedImage   == string.Empty ? VisuBuffer.ledAlarmImage : ledRedImage);
            // This reads the name text assigned above, so the name must be written before this
            // line. An empty or offline-blanked name hides the symbol.
            DeviceStatusFooter_RedLedSymbol.Visibility       = SeVisibility2(DeviceStatusFooter_RedLedName.Text, VisuBuffer.ledAlarmImage);
            DeviceStatusFooter_RedLedText.Text               = SeText(VisuBuffer.ledAlarmText);

            DeviceStatusFooter_YellowLedSymbol.Source        = AppData.LoadImage(ledYellowImage == string.Empty ? VisuBuffer.ledChargerImage : ledYellowImage);
            DeviceStatusFooter_YellowLedSymbol.Visibility    = SeVisibility2(DeviceStatusFooter_YellowLedName.Text, VisuBuffer.ledChargerImage);
            DeviceStatusFooter_YellowLedText.Text            = SeText(VisuBuffer.ledChargerText);

            DeviceStatusFooter_GreenLedSymbol.Source         = AppData.LoadImage(ledGreenImage  == string.Empty ? VisuBuffer.ledDcOkImage : ledGreenImage);
            DeviceStatusFooter_GreenLedSymbol.Visibility     = SeVisibility2(DeviceStatusFooter_GreenLedName.Text, VisuBuffer.ledDcOkImage);
            DeviceStatusFooter_GreenLedText.Text             = SeText(VisuBuffer.ledDcOkText);

            DeviceStatusFooter_Relay14Symbol.Source          = AppData.LoadImage(VisuBuffer.switchImage[0]);
            DeviceStatusFooter_Relay14Symbol.Visibility      = SeVisibility2(DeviceStatusFooter_Relay14Name.Text, VisuBuffer.switchImage[0]);
            // The relay state text appears only when the relay's name and image are both set;
            // SeText2 ignores the state text itself when deciding.
            DeviceStatusFooter_Relay14Text.Text              = SeText2(DeviceStatusFooter_Relay14Name.Text, VisuBuffer.switchImage[0], VisuBuffer.switchText[0]);

            DeviceStatusFooter_Relay24Symbol.Source          = AppData.LoadImage(VisuBuffer.switchImage[1]);
            DeviceStatusFooter_Relay24Symbol.Visibility      = SeVisibility2(DeviceStatusFooter_Relay24Name.Text, VisuBuffer.switchImage[1]);
            DeviceStatusFooter_Relay24Text.Text              = SeText2(DeviceStatusFooter_Relay24Name.Text, VisuBuffer.switchImage[1], VisuBuffer.switchText[1]);

            DeviceStatusFooter_Relay34Symbol.Source          = AppData.LoadImage(VisuBuffer.switchImage[2]);
            DeviceStatusFooter_Relay34Symbol.Visibility      = SeVisibility2(DeviceStatusFooter_Relay34Name.Text, VisuBuffer.switchImage[2]);
            DeviceStatusFooter_Relay34Text.Text              = SeText2(DeviceStatusFooter_Relay34Name.Text, VisuBuffer.switchImage[2], VisuBuffer.switchText[2]);

            DeviceStatusFooter_PotiSymbol.Source             = AppData.LoadImage(VisuBuffer.potiImage);
            // The potentiometer has no name text, so only its image decides visibility.
            DeviceStatusFooter_PotiSymbol.Visibility         = SeVisibility(VisuBuffer.potiImage);

            // Repaints the combobox template background on every refresh.
            DeviceComboboxEnable(showDeviceCombobox);
        }

        /// <summary>
        /// Keeps the combobox selection in step with VisuBuffer.deviceDetected. The search runs
        /// only when the name differs from footerDevicename.
        /// </summary>
        void SelectNewDevice()
        {
            int itemPos = 0;

            // simulate device
            if (VisuBuffer.offlineMode)
            {
                // Offline there is no real detection, so the user's chosen name is treated as the
                // detected device.
                VisuBuffer.deviceDetected = VisuBuffer.upsSelectedName;
            }

            if (VisuBuffer.footerDevicename != VisuBuffer.deviceDetected)
            {
                // search new device in combobox
                for (int ii = 0; ii < DeviceStatusFooter_Devicename.Items.Count; ii++)
                {
                    // This is an exact string match on the combobox item text filled by
                    // LoadBlockDevices.
                    if (((ComboBoxItem)DeviceStatusFooter_Devicename.Items[ii]).Content.ToString() == VisuBuffer.deviceDetected)
                    {
                        // When no item matches, itemPos stays 0 and the first device is selected.
                        itemPos = ii;
                        break;
                    }
                }

                if (itemPos >= 0)
                {
                    DeviceStatusFooter_Devicename.SelectedIndex = itemPos;
                }

                // Recording the name means the next call skips the search until the detected
                // device changes again.
                VisuBuffer.footerDevicename = VisuBuffer.deviceDetected;
            }
        }

        /// <summary>
        /// Writes the combobox choice back to VisuBuffer. Offline, SelectNewDevice then copies
        /// upsSelectedName into deviceDetected; because footerDevicename already matches, no search
        /// is triggered.
        /// </summary>
        private void Device_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var pos = 0;

            // If SelectedItem is not a ComboBoxItem, for example when the selection is cleared,
            // pos stays 0 and the first item's name is used.
            if (DeviceStatusFooter_Devicename.SelectedItem is ComboBoxItem)
            {
                pos = DeviceStatusFooter_Devicename.SelectedIndex;
            }

            // write device name that was selected by user
            VisuBuffer.upsDevicePos     = pos;
            // The name comes from the item at pos, not from SelectedItem, so both cases above read
            // the same list.
            VisuBuffer.upsSelectedName  = ((ComboBoxItem)DeviceStatusFooter_Devicename.Items[pos]).Content.ToString();
            // Setting this to the new name keeps SelectNewDevice from searching again on its next
            // call.
            VisuBuffer.footerDevicename = VisuBuffer.upsSelectedName;
        }

        private void DeviceStatusFooterGrid_Loaded(object sender, RoutedEventArgs e)
        {
        }

        // set combobox enable
        private void DeviceComboboxEnable(bool val)
        {
            // FindName looks inside the applied control template and returns null before the
            // template exists; the null check below covers that.
            Grid gridElement = (Grid)DeviceStatusFooter_Devicename.Template.FindName("DeviceComboBoxElement", DeviceStatusFooter_Devicename);

            if (gridElement != null)
            {
                // True gives a gray background; false uses Config's variable colour so the grid
                // blends into the footer.
                if (val)
                {
                    gridElement.Background = Brushes.Gray;
                }
                else
                {
                    gridElement.Background = Config.upsBackgroundVariableColor;
                }
            }
        }


        private void ComboBox_MouseEnter(object sender, MouseEventArgs e)
        {
        }

        private void ComboBox_MouseLeave(object sender, MouseEventArgs e)
        {
        }
    }
}
