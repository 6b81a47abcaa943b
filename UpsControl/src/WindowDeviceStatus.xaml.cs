/*
 * Shows a connected UPS device: a status image with input and output voltage, current and
 * temperature labels, a storage symbol, up to three sub-storage symbols chained to the right with
 * arrows between them, and clickable info panels. UpdateValues is the public entry; it reads
 * shared static state from VisuBuffer and ReceiveFromDevice and either handles firmware-update
 * display or redraws the device. A redraw runs status, storage and slot 1 to 3 updates in that
 * order, because each slot is placed and sized from the one before it. Image paths are cached in
 * string fields so an unchanged path never builds a new image. The update button only sets
 * VisuBuffer flags that other code acts on.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using UpsControl.FwUpdate;
using WpfAnimatedGif;

namespace UpsControl
{
    /// <summary>
    /// Interaction logic for WindowDeviceStatus.xaml
    /// </summary>
    public partial class WindowDeviceStatus : UserControl
    {
        /// <summary>
        /// Last image path applied to each storage, sub-storage or arrow symbol; compared with the
        /// current path so a new BitmapImage is only built when the path changes.
        /// </summary>
        private string storageSymbolTmp = string.Empty;
        private string subStorageSymbol1Tmp = string.Empty;
        private string subStorageSymbol2Tmp = string.Empty;
        private string subStorageSymbol3Tmp = string.Empty;
        private string subStorageArrowSymbol1Tmp = string.Empty;
        private string subStorageArrowSymbol2Tmp = string.Empty;
        /// <summary>
        /// Origin of the status image from the last layout pass; the slot 1 sub-storage symbol uses
        /// its Y to sit below the status image.
        /// </summary>
        private Point positionDeviceStatusSymbol;
        /// <summary>
        /// Status image height from the previous layout pass; a different value triggers
        /// recomputing the input and output label margins.
        /// </summary>
        private double lastDeviceStatusHeight = 0;
        private Stm32Flasher flasher = new();
        /// <summary>
        /// Local copy of VisuBuffer.fwUpdate_isRunning, kept so UpdateValues can tell the first
        /// refresh after an update finished from an ordinary one.
        /// </summary>
        private bool fwUpdate_isRunning = false;

        public WindowDeviceStatus()
        {
            InitializeComponent();
            // Hidden until UpdateValues finds a device symbol image or takes the normal redraw
            // path.
            Page.Visibility = Visibility.Hidden;

            // gui update
            Page.Background = Config.upsBackgroundColor;
            deviceInputLabel.FontFamily = Config.upsFontStandard;
            deviceInputLabel.Foreground = Config.upsTextColorStandard;
            deviceInputLabel.FontSize = Config.upsFontStandardSize;
            deviceOutputLabel.FontFamily = Config.upsFontStandard;
            deviceOutputLabel.Foreground = Config.upsTextColorStandard;
            deviceOutputLabel.FontSize = Config.upsFontStandardSize;
            deviceStorageLabel.FontFamily = Config.upsFontStandard;
            deviceStorageLabel.Foreground = Config.upsTextColorStandard;
            deviceStorageLabel.FontSize = Config.upsFontStandardSize;
            deviceTemperaturLabel.FontFamily = Config.upsFontStandard;
            deviceTemperaturLabel.Foreground = Config.upsTextColorStandard;
            deviceTemperaturLabel.FontSize = Config.upsFontStandardSize;
            DeviceInfoTitel.FontFamily = Config.upsFontStandard;
            DeviceInfoTitel.Foreground = Config.upsTextColorStandard;
            DeviceInfoTitel.FontSize = Config.upsFontStandardSize;
            MasterDeviceDetailsLabel.FontFamily = Config.upsFontStandard;
            MasterDeviceDetailsLabel.Foreground = Config.upsTextColorStandard;
            MasterDeviceDetailsLabel.FontSize = Config.upsFontSmallSize;
            MasterDeviceDetailsValues.FontFamily = Config.upsFontStandard;
            MasterDeviceDetailsValues.Foreground = Config.upsTextColorStandard;
            MasterDeviceDetailsValues.FontSize = Config.upsFontSmallSize;
            UpdateLabel.Foreground = Config.updateLabelTextColor;
            MasterDevInfosPanel.Background = Config.upsDeviceInfoBackgroundColor;
            // The update button and its label only appear in specialist or develop mode;
            // UpdateValues repeats this check on every refresh so a mode change takes effect.
            UpdateButtonBorder.Visibility = Config.specialistMode | Config.developMode ? Visibility.Visible : Visibility.Hidden;
            UpdateLabel.Visibility = Config.specialistMode | Config.developMode ? Visibility.Visible : Visibility.Hidden;
            Slave1DeviceName.FontFamily = Config.upsFontStandard;
            Slave1DeviceName.Foreground = Config.upsTextColorStandard;
            Slave1DeviceName.FontSize = Config.upsFontSmallSize;
            Slave1DeviceDetailsValues.FontFamily = Config.upsFontStandard;
            Slave1DeviceDetailsValues.Foreground = Config.upsTextColorStandard;
            Slave1DeviceDetailsValues.FontSize = Config.upsFontSmallSize;
            Slave1Number.FontFamily = Config.upsFontStandard;
            Slave1Number.Foreground = Config.upsTextColorStandard;
            Slave1Number.FontSize = Config.upsFontSmallSize;
            Slave1InfosPanel.Background = Config.upsDeviceInfoBackgroundColor;
            Slave1DetailsLabel.FontFamily = Config.upsFontStandard;
            Slave1DetailsLabel.Foreground = Config.upsTextColorStandard;
            Slave1DetailsLabel.FontSize = Config.upsFontSmallSize;
            Slave1DetailsValues.FontFamily = Config.upsFontStandard;
            Slave1DetailsValues.Foreground = Config.upsTextColorStandard;
            Slave1DetailsValues.FontSize = Config.upsFontSmallSize;
            Slave2DeviceName.FontFamily = Config.upsFontStandard;
            Slave2DeviceName.Foreground = Config.upsTextColorStandard;
            Slave2DeviceName.FontSize = Config.upsFontSmallSize;
            Slave2DeviceDetailsValues.FontFamily = Config.upsFontStandard;
            Slave2DeviceDetailsValues.Foreground = Config.upsTextColorStandard;
            Slave2DeviceDetailsValues.FontSize = Config.upsFontSmallSize;
            Slave2Number.FontFamily = Config.upsFontStandard;
            Slave2Number.Foreground = Config.upsTextColorStandard;
            Slave2Number.FontSize = Config.upsFontSmallSize;
            Slave2InfosPanel.Background = Config.upsDeviceInfoBackgroundColor;
            Slave2DetailsLabel.FontFamily = Config.upsFontStandard;
            Slave2DetailsLabel.Foreground = Config.upsTextColorStandard;
            Slave2DetailsLabel.FontSize = Config.upsFontSmallSize;
            Slave2DetailsValues.FontFamily = Config.upsFontStandard;
            Slave2DetailsValues.Foreground = Config.upsTextColorStandard;
            Slave2DetailsValues.FontSize = Config.upsFontSmallSize;
            Slave3DeviceName.FontFamily = Config.upsFontStandard;
            Slave3DeviceName.Foreground = Config.upsTextColorStandard;
            Slave3DeviceName.FontSize = Config.upsFontSmallSize;
            Slave3DeviceDetailsValues.FontFamily = Config.upsFontStandard;
            Slave3DeviceDetailsValues.Foreground = Config.upsTextColorStandard;
            Slave3DeviceDetailsValues.FontSize = Config.upsFontSmallSize;
            Slave3Number.FontFamily = Config.upsFontStandard;
            Slave3Number.Foreground = Config.upsTextColorStandard;
            Slave3Number.FontSize = Config.upsFontSmallSize;
            Slave3InfosPanel.Background = Config.upsDeviceInfoBackgroundColor;
            Slave3DetailsLabel.FontFamily = Config.upsFontStandard;
            Slave3DetailsLabel.Foreground = Config.upsTextColorStandard;
            Slave3DetailsLabel.FontSize = Config.upsFontSmallSize;
            Slave3DetailsValues.FontFamily = Config.upsFontStandard;
            Slave3DetailsValues.Foreground = Config.upsTextColorStandard;
            Slave3DetailsValues.FontSize = Config.upsFontSmallSize;

            UpdateProgressBar.Foreground = Config.upsDeviceInfoBackgroundColor;
        }

        /// <summary>
        /// Places the labels, storage symbol, info symbol and master info panel from the status
        /// image's rendered size. It runs on every redraw, on size changes and before the update
        /// button acts. A zero height, as before the first layout or while the image is hidden,
        /// shrinks the storage symbol to nothing instead.
        /// </summary>
        private void UpdateSymbolsPositionRelativeToStatusImage()
        {
            try
            {
                double deviceStatusHeight = guiDeviceStatusSymbol.ActualHeight;

                // Steuere Symbolposition in Abhängigkeit des Labels
                double offsetY;
                double offsetX = 0;
                if (deviceStatusHeight > 0)
                {
                    // Input and output label margins depend only on the image height, so they are
                    // recomputed only when that height differs from the last pass stored in
                    // lastDeviceStatusHeight.
                    if(lastDeviceStatusHeight != deviceStatusHeight)
                    { 
                        double refImageOriginalHeight = 523.25;
                        // The ratio h / 523.25 appears in both numerator and denominator and
                        // cancels, so for any positive height this is h / 4.6; a 460 px image
                        // gives 100, and half the label height is then taken off to center the
                        // label on that line.
                        offsetY = deviceStatusHeight * (deviceStatusHeight / refImageOriginalHeight) / (4.6 * (deviceStatusHeight / refImageOriginalHeight));
                        offsetY -= deviceInputLabel.ActualHeight / 2;
                        offsetX = 5;
                        deviceInputLabel.Margin = new Thickness(0, offsetY, offsetX, 0);
                        // The output label's left margin is the image width plus 5, while the
                        // input label keeps a right margin of 5.
                        offsetX += guiDeviceStatusSymbol.ActualWidth;
                        deviceOutputLabel.Margin = new Thickness(offsetX, offsetY, 0, 0);
                    }

                    positionDeviceStatusSymbol = guiDeviceStatusSymbol.TransformToAncestor(guiDeviceStatusSymbol).Transform(new Point(0, 0));

                    // The storage symbol is 12% of the status image width, with height width /
                    // 1.18; a 500 px wide image gives 60 x about 50.8.
                    guiStorageSymbol.Width = guiDeviceStatusSymbol.ActualWidth * 0.12;
                    guiStorageSymbol.Height = guiStorageSymbol.Width / 1.18;
                    offsetX = 3;
                    // Centered horizontally on the status image plus 3 px, and placed a third of
                    // its own height below the image's vertical center; with a 500 px image at X 0
                    // and a 60 px symbol, X = 3 + 250 - 30 = 223.
                    guiStorageSymbolPos.X = offsetX + (positionDeviceStatusSymbol.X + guiDeviceStatusSymbol.ActualWidth / 2 - guiStorageSymbol.Width / 2);
                    guiStorageSymbolPos.Y = positionDeviceStatusSymbol.Y + guiDeviceStatusSymbol.ActualHeight / 2 + guiStorageSymbol.Height / 3;
                    offsetX = guiStorageSymbolPos.X;
                    // Three label placements: centered gives X + w/2 - label/3; left gives X - w/2
                    // - label/2; otherwise right gives X + 1.5w - label/2. With X 223 and w 60 the
                    // anchors before the label term are 253, 193 and 313.
                    if(VisuBuffer.moveCenter_deviceStorageLabel)
                    {
                        offsetX += guiStorageSymbol.Width / 2;
                        offsetX -= deviceStorageLabel.ActualWidth / 3;
                    }
                    else
                    {
                        if (VisuBuffer.moveLeft_deviceStorageLabel)
                        {
                            offsetX -= guiStorageSymbol.Width / 2;
                        }
                        else
                        {
                            offsetX += guiStorageSymbol.Width + guiStorageSymbol.Width / 2;
                        }
                        offsetX -= deviceStorageLabel.ActualWidth / 2;
                    }
                    // Vertically centers the storage label on the storage symbol's top edge.
                    offsetY = guiStorageSymbolPos.Y - deviceStorageLabel.ActualHeight / 2;
                    deviceStorageLabel.Margin = new Thickness(offsetX, offsetY, 0, 0);

                    // Temperature label sits near the bottom right of the status image, at h -
                    // h/5.5 down and w - w/8 across.
                    offsetY = positionDeviceStatusSymbol.Y + (guiDeviceStatusSymbol.ActualHeight - guiDeviceStatusSymbol.ActualHeight / 5.5);
                    offsetX = positionDeviceStatusSymbol.X + (guiDeviceStatusSymbol.ActualWidth - guiDeviceStatusSymbol.ActualWidth / 8);
                    deviceTemperaturLabel.Margin = new Thickness(offsetX, offsetY, 0, 0);

                    // The info symbol sits three of its own widths in from the status image's
                    // right edge, 15 px from the top.
                    Canvas.SetLeft(guiDeviceInfoSymbol, (guiDeviceStatusSymbol.ActualWidth - guiDeviceInfoSymbol.ActualWidth * 3));
                    Canvas.SetTop(guiDeviceInfoSymbol, 15);

                    Canvas.SetRight(MasterDevInfosPanel, (5));
                    Canvas.SetTop(MasterDevInfosPanel, (5));
                }
                else
                {
                    guiStorageSymbol.Width = 0;
                    guiStorageSymbol.Height = 0;
                }
                 
                // Stored even when zero, so the first later pass with a real height recomputes the
                // input and output margins.
                lastDeviceStatusHeight = deviceStatusHeight;
            }
            catch
            {

            }
        }

        /// <summary>
        /// Fills the master device display from VisuBuffer and ReceiveFromDevice. A device position
        /// of 0 shows the no-device image and clears deviceSymbolImage, which also hides the status
        /// image and info symbol below.
        /// </summary>
        private void UpdateDeviceStatusVisu()
        {
            if (VisuBuffer.upsDevicePos == 0)
            {
                VisuBuffer.deviceSymbolImage = string.Empty;
                NoDeviceShowImage.Visibility = Visibility.Visible;
                NoDeviceShowImage.Source = AppData.LoadImage(Config.noDeviceShow);
            }
            else
            {
                NoDeviceShowImage.Visibility = Visibility.Hidden;
            }
                guiDeviceStatusSymbol.Visibility = VisuBuffer.footerDevicename == string.Empty || VisuBuffer.deviceSymbolImage == string.Empty
                                                ? Visibility.Hidden : Visibility.Visible;

                guiDeviceStatusSymbol.Source = AppData.LoadImage(VisuBuffer.deviceSymbolImage);

                // Each value is shown only when its integer reading is above 50. The output label
                // holds voltage on one line and current on the next; uout 230 with iout 30 gives
                // only "230 V\n".
                deviceInputLabel.Content = ReceiveFromDevice.uin.intVal > 50 ? ReceiveFromDevice.uin.textVal + " V" : "";
                deviceOutputLabel.Content = ReceiveFromDevice.uout.intVal > 50 ? ReceiveFromDevice.uout.textVal + " V\n" : "";
                deviceOutputLabel.Content += ReceiveFromDevice.iout.intVal > 50 ? ReceiveFromDevice.iout.textVal + " A" : "";

                deviceTemperaturLabel.Content = VisuBuffer.deviceTemperaturLabel;
                guiDeviceInfoSymbol.Visibility = VisuBuffer.footerDevicename == string.Empty || VisuBuffer.deviceSymbolImage == string.Empty
                                                ? Visibility.Hidden : Visibility.Visible;
                // Entry 0 of deviceInfoSymbolImage is the info icon for the master; the slot
                // panels reuse the same entry.
                guiDeviceInfoSymbol.Source = AppData.LoadImage(VisuBuffer.deviceInfoSymbolImage[0]);
                DeviceInfoTitel.Content = VisuBuffer.deviceInfoTitel;
                MasterDeviceDetailsLabel.Content = VisuBuffer.masterDeviceDetailsLabel;
                MasterDeviceDetailsValues.Content = VisuBuffer.masterDeviceDetailsValues;

            // Layout is redone on every redraw so positions follow the currently loaded image.
            UpdateSymbolsPositionRelativeToStatusImage();


        }

        /// <summary>
        /// Shows the master storage symbol as an animated image, reloading it only when the path
        /// differs from storageSymbolTmp; an empty path hides it. The cache is updated either way,
        /// and the label text is set on every call.
        /// </summary>
        private void UpdateDeviceStorageVisu()
        {
            if (storageSymbolTmp != VisuBuffer.storageSymbolImage[0])
            {
                if (VisuBuffer.storageSymbolImage[0] == string.Empty)
                {
                    guiStorageSymbol.Visibility = Visibility.Hidden;
                }
                else
                {
                    guiStorageSymbol.Visibility = Visibility.Visible;
                    // The path must be an absolute URI; otherwise the Uri constructor throws and
                    // the caller's catch ends the refresh.
                    var image = new BitmapImage(new Uri(VisuBuffer.storageSymbolImage[0], UriKind.Absolute));
                    ImageBehavior.SetAnimatedSource(guiStorageSymbol, image);
                }
            }
            storageSymbolTmp = VisuBuffer.storageSymbolImage[0];
            deviceStorageText.Text = VisuBuffer.deviceStorageLabel;
        }
        /// <summary>
        /// Sizes and places sub-storage slot slaveNum, draws its symbol and, for slots 2 and 3, the
        /// arrow before it, then fills the slot's info panel. Controls are passed as dynamic, so
        /// member access is bound at run time and a wrong control type fails only when the call
        /// runs. The two ref strings are the caller's path caches and are updated in place.
        /// </summary>
        private void UpdateSlaveVisu(
            int slaveNum,
            dynamic storageSymbol,
            ref string storageSymbolTmp,
            dynamic storageSymbolPos,
            dynamic referenceSymbol,
            dynamic referenceSymbolPos,
            dynamic slaveInfosFrame,
            dynamic slaveInfosFramePos,
            dynamic slaveInfoSymbol,
            dynamic slaveDeviceName,
            dynamic slaveDeviceDetailsValues,
            dynamic slaveDetailsLabel,
            dynamic slaveDetailsValues,
            dynamic slaveInfosPanel,
            dynamic arrowSymbol,
            ref string arrowSymbolTmp,
            string arrowSymbolPath,
            dynamic arrowSymbolPos
        )
        {
            // Callers pass 1 to 3; 0 has no slot and does nothing.
            if (slaveNum == 0)
            {
                return;
            }

            // Copies the reference symbol's set Width and Height, so all slots follow the master
            // storage symbol's size.
            storageSymbol.Width = referenceSymbol.Width;
            storageSymbol.Height = referenceSymbol.Height;

            // Slots 2 and 3 sit to the right of the previous slot with an arrow between; the arrow
            // is half the reference width and is only resized and placed when the slot number is
            // within numberOfSubModules, though its image is still updated.
            if (slaveNum > 1)
            {
                double arrowX = referenceSymbolPos.X + referenceSymbol.Width;
                storageSymbolPos.X = arrowX + arrowSymbol.Width;
                storageSymbolPos.Y = referenceSymbolPos.Y;

                if (slaveNum <= ReceiveFromDevice.numberOfSubModules)
                {
                    arrowSymbol.Width = referenceSymbol.Width / 2;
                    arrowSymbol.Height = referenceSymbol.Height;
                    arrowSymbolPos.X = arrowX;
                    arrowSymbolPos.Y = referenceSymbolPos.Y;
                }

                UpdateSymbol(arrowSymbol, ref arrowSymbolTmp, arrowSymbolPath);
            }
            else
            {
                // Slot 1 sits under the master storage symbol at the status image's bottom edge,
                // raised by 110 minus its height but at most 10 px; a height of 60 gives a gap of
                // 50 and a raise of 10, a height of 105 raises 5.
                storageSymbolPos.X = referenceSymbolPos.X;
                storageSymbolPos.Y = positionDeviceStatusSymbol.Y + guiDeviceStatusSymbol.ActualHeight;
                if (storageSymbol.Height < 110)
                {
                    int heightGap = 110 - (int)storageSymbol.Height;
                    storageSymbolPos.Y -= heightGap < 10 ? heightGap : 10;
                }
            }

            // Index slaveNum in storageSymbolImage is this slot's image; index 0 is the master.
            UpdateSymbol(storageSymbol, ref storageSymbolTmp, VisuBuffer.storageSymbolImage[slaveNum]);
            UpdateSlaveInfo(
                slaveNum,
                storageSymbol,
                storageSymbolPos,
                slaveInfosFrame,
                slaveInfosFramePos,
                slaveInfoSymbol,
                slaveDeviceName,
                slaveDeviceDetailsValues,
                slaveDetailsLabel,
                slaveDetailsValues,
                slaveInfosPanel);
        }

        /// <summary>
        /// Applies a new animated image only when newPath differs from the cached path. Null and
        /// empty both hide the symbol and load nothing. Writing currentPath updates the caller's
        /// cache field through the ref chain.
        /// </summary>
        private void UpdateSymbol(dynamic symbol, ref string currentPath, string newPath)
        {
            if (currentPath == newPath)
                return;
            symbol.Visibility = string.IsNullOrEmpty(newPath) ? Visibility.Hidden : Visibility.Visible;

            if (!string.IsNullOrEmpty(newPath))
            {
                var image = new BitmapImage(new Uri(newPath, UriKind.Absolute));
                ImageBehavior.SetAnimatedSource(symbol, image);
            }

            currentPath = newPath;   
        }

        /// <summary>
        /// Sizes the slot's info frame from its storage symbol, places the info panel, and copies
        /// the slot's name, values and detail texts from the VisuBuffer arrays at index slaveNum.
        /// </summary>
        private void UpdateSlaveInfo(
            int slaveNum,
            dynamic storageSymbol,
            dynamic storageSymbolPos,
            dynamic slaveInfosFrame,
            dynamic slaveInfosFramePos,
            dynamic slaveInfoSymbol,
            dynamic slaveDeviceName,
            dynamic slaveDeviceDetailsValues,
            dynamic slaveDetailsLabel,
            dynamic slaveDetailsValues,
            dynamic slaveInfosPanel)
        {
            slaveInfosFrame.Width = storageSymbol.Width;
            // The frame is 90% of the symbol height but never below 100; a height of 80 gives 72,
            // raised to 100.
            slaveInfosFrame.Height = storageSymbol.Height * 0.9;
            if(slaveInfosFrame.Height < 100)
            {
                slaveInfosFrame.Height = 100;
            }
            slaveInfosFramePos.X = storageSymbolPos.X;
            slaveInfosFramePos.Y = storageSymbolPos.Y + storageSymbol.ActualHeight;

            Canvas.SetLeft(slaveInfosPanel, storageSymbolPos.X);
            // A negative bottom offset equal to symbol plus frame rendered heights.
            Canvas.SetBottom(slaveInfosPanel, -(storageSymbol.ActualHeight + slaveInfosFrame.ActualHeight));

            // Icon-Bild setzen
            slaveInfoSymbol.Source = AppData.LoadImage(VisuBuffer.deviceInfoSymbolImage[0]);
            // Slot info icons follow the master info icon's visibility.
            slaveInfoSymbol.Visibility = guiDeviceInfoSymbol.Visibility;

            // Gerätename-Text setzen
            slaveDeviceName.Content = VisuBuffer.slaveDeviceName[slaveNum];

            // Gerätedetails-Text setzen
            slaveDeviceDetailsValues.Content = VisuBuffer.slaveDeviceValues[slaveNum];

            // Detail-Label setzen
            slaveDetailsLabel.Content = VisuBuffer.slaveDeviceDetailsLabel[slaveNum];

            // Detail-Wert setzen
            slaveDetailsValues.Content = VisuBuffer.slaveDeviceDetailsValues[slaveNum];

            // Slots beyond the reported number of sub-modules have their panel hidden; this method
            // never shows a panel, only SlaveInfoSymbol_Click does.
            if(ReceiveFromDevice.numberOfSubModules < slaveNum)
            {
                slaveInfosPanel.Visibility = Visibility.Hidden;
            }
        }

        /// <summary>
        /// Called to refresh the whole control from the shared buffers. During a firmware update it
        /// shows progress instead of device data; the first call after an update ends only tidies
        /// up and returns; any other call redraws the device.
        /// </summary>
        public void UpdateValues()
        {
            // Only the early returns below keep this visibility; the redraw path later sets the
            // page visible.
            Page.Visibility = VisuBuffer.deviceSymbolImage != string.Empty
                ? Visibility.Visible
                : Visibility.Hidden;
            UpdateButtonBorder.Visibility = Config.specialistMode | Config.developMode ? Visibility.Visible : Visibility.Hidden;
            UpdateLabel.Visibility = Config.specialistMode | Config.developMode ? Visibility.Visible : Visibility.Hidden; 

            // While an update is flagged, the flag is copied locally so its end can be seen on a
            // later call.
            if (VisuBuffer.fwUpdate_isRunning)
            {
                fwUpdate_isRunning = VisuBuffer.fwUpdate_isRunning;
                // In the preparing phase the progress frame stays hidden, the progress text is
                // cleared and nothing is drawn.
                if (VisuBuffer.isPreparingFwUpdate)
                {
                    UpdateProgressBarFrame.Visibility = Visibility.Hidden;
                    VisuBuffer.fwUpdate_Text2 = string.Empty; 
                    return;
                }
                else
                {
                    // During flashing the progress bar shows fwUpdateStatus, and all master
                    // display content and the shared buffers are cleared so no old device data
                    // reappears; the call then continues into the redraw with these cleared
                    // values.
                    UpdateProgressBarFrame.Visibility = Visibility.Visible;
                    UpdateProgressBar.Value = VisuBuffer.fwUpdateStatus;
                    UpdateProgressBarText.Text = VisuBuffer.fwUpdate_Text2;
                    Page.Visibility = Visibility.Hidden;
                    guiDeviceStatusSymbol.Visibility = Visibility.Hidden;
                    guiDeviceStatusSymbol.Source = null;
                    deviceInputLabel.Content = null;
                    deviceOutputLabel.Content = null;
                    deviceTemperaturLabel.Content = null;
                    guiDeviceInfoSymbol.Visibility = Visibility.Hidden;
                    guiDeviceInfoSymbol.Source = null;
                    DeviceInfoTitel.Content = null;
                    MasterDeviceDetailsLabel.Content = null;
                    MasterDeviceDetailsValues.Content = null;
                    deviceStorageText.Text = null;
                    VisuBuffer.deviceSymbolImage = null;
                    // Zero readings keep the voltage and current labels empty through the
                    // greater-than-50 test until new readings arrive.
                    ReceiveFromDevice.uin.intVal = 0;
                    ReceiveFromDevice.uout.intVal = 0;
                    ReceiveFromDevice.iout.intVal = 0;
                VisuBuffer.deviceTemperaturLabel = string.Empty;
                VisuBuffer.deviceInfoTitel = string.Empty;
                VisuBuffer.masterDeviceDetailsLabel = string.Empty;
                VisuBuffer.masterDeviceDetailsValues = string.Empty;
                VisuBuffer.deviceStorageLabel = string.Empty;
                    // Null info symbol entries make the loop further down hide the matching
                    // sub-storage symbols.
                    for(int i = 0; i < VisuBuffer.deviceInfoSymbolImage.Length; i++)
                    {
                        VisuBuffer.deviceInfoSymbolImage[i] = null;
                    }
                    for (int i = 0; i < VisuBuffer.subStorageArrowSymbolImage.Length; i++)
                    {
                        VisuBuffer.subStorageArrowSymbolImage[i] = null;
                    }
                }
            }
            else
            {
                // The first call after the update flag clears hides progress and page once and
                // returns; the next call redraws normally.
                if (fwUpdate_isRunning)
                {
                    fwUpdate_isRunning = false;
                    UpdateProgressBarFrame.Visibility = Visibility.Hidden;
                    Page.Visibility = Visibility.Hidden;
                    VisuBuffer.fwUpdate_Text2 = string.Empty;
                    return;
                }
            }

            Page.Visibility = Visibility.Visible;
            try
            {
                string temp = string.Empty;
                UpdateDeviceStatusVisu();
                UpdateDeviceStorageVisu();
                // Slot 1 has no arrow, so the arrow arguments are filled with a throwaway string;
                // slots 2 and 3 take the previous slot as reference, which is why the calls must
                // run in this order.
                UpdateSlaveVisu(1, guiSubStorageSymbol1, ref subStorageSymbol1Tmp, guiSubStorageSymbol1Pos, guiStorageSymbol, guiStorageSymbolPos, Slave1InfosFrame, Slave1InfosFramePos, Slave1InfoSymbol, Slave1DeviceName, Slave1DeviceDetailsValues, Slave1DetailsLabel, Slave1DetailsValues, Slave1InfosPanel, temp, ref temp, temp, temp);
                UpdateSlaveVisu(2, guiSubStorageSymbol2, ref subStorageSymbol2Tmp, guiSubStorageSymbol2Pos, guiSubStorageSymbol1, guiSubStorageSymbol1Pos, Slave2InfosFrame, Slave2InfosFramePos, Slave2InfoSymbol, Slave2DeviceName, Slave2DeviceDetailsValues, Slave2DetailsLabel, Slave2DetailsValues, Slave2InfosPanel, guiSubStorageArrowSymbol1, ref subStorageArrowSymbol1Tmp, VisuBuffer.subStorageArrowSymbolImage[0], guiSubStorageArrowSymbol1Pos);
                UpdateSlaveVisu(3, guiSubStorageSymbol3, ref subStorageSymbol3Tmp, guiSubStorageSymbol3Pos, guiSubStorageSymbol2, guiSubStorageSymbol2Pos, Slave3InfosFrame, Slave3InfosFramePos, Slave3InfoSymbol, Slave3DeviceName, Slave3DeviceDetailsValues, Slave3DetailsLabel, Slave3DetailsValues, Slave3InfosPanel, guiSubStorageArrowSymbol2, ref subStorageArrowSymbol2Tmp, VisuBuffer.subStorageArrowSymbolImage[1], guiSubStorageArrowSymbol2Pos);

                // Entries 0 to 2 of deviceInfoSymbolImage map to sub-storage symbols 1 to 3; a
                // null entry hides that symbol, and entries past index 2 have no effect.
                for (int i = 0; i < VisuBuffer.deviceInfoSymbolImage.Length; i++)
                {
                    if (VisuBuffer.deviceInfoSymbolImage[i] == null)
                    {
                        if (i == 0)
                        {
                            guiSubStorageSymbol1.Visibility = Visibility.Hidden;
                        }
                        else if (i == 1)
                        {
                            guiSubStorageSymbol2.Visibility = Visibility.Hidden;
                        }
                        else if (i == 2)
                        {
                            guiSubStorageSymbol3.Visibility = Visibility.Hidden;
                        }
                    }
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// Resizing changes the status image's rendered size, so the layout is recomputed.
        /// </summary>
        private void Window_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            UpdateSymbolsPositionRelativeToStatusImage();
        }

        private void guiDeviceInfoSymbol_Click(object sender, MouseButtonEventArgs e)
        {
            // Clicking the master info icon opens its details panel; a background click hides it
            // again.
            MasterDevInfosPanel.Visibility = Visibility.Visible;
        }

        private void WindowDeviceStatusGrid_Click(object sender, MouseButtonEventArgs e)
        {
            // nur bei Klick aus GridHintergrund wird die Meldung ausgeloggt.
            if (!UpdateButtonBorder.IsMouseOver) // Außerhalb des Buttons klicken
            {
                MasterDevInfosPanel.Visibility = Visibility.Hidden;
            }
            // Slot panels are hidden on every background click, including clicks over the update
            // button.
            HideAllSlavePanels(this);

        }

        /// <summary>
        /// Walks the whole visual tree depth first and hides every Border whose name starts with
        /// "Slave" and ends with "InfosPanel", recursing into every child including matched ones.
        /// </summary>
        private void HideAllSlavePanels(DependencyObject parent)
        {
            for(int i = 0; i < VisualTreeHelper.GetChildrenCount(parent); i++)
            {
                var child = VisualTreeHelper.GetChild(parent, i);
                if (child is Border border && border.Name.StartsWith("Slave") && border.Name.EndsWith("InfosPanel"))
                {
                    border.Visibility = Visibility.Hidden;
                }
                HideAllSlavePanels(child);
            }
        }

        /// <summary>
        /// Relayouts, runs the update dialog only in specialist or develop mode, and hides the
        /// master panel whether or not the dialog was confirmed.
        /// </summary>
        private void UpdateButton(object sender, RoutedEventArgs e)
        {
            UpdateSymbolsPositionRelativeToStatusImage();
            if (Config.specialistMode | Config.developMode) FwUpdate();
            MasterDevInfosPanel.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Asks for a firmware file, then for confirmation. On OK it only stores the path and
        /// raises both update flags, which makes the next UpdateValues enter the preparing phase;
        /// cancelling either dialog leaves all state unchanged.
        /// </summary>
        private void FwUpdate()
        {
            var fileDialog = new Microsoft.Win32.OpenFileDialog
            {
                Title = AppData.languageItem[Config.langaugeActive].programstartPath_label,
                Filter = "(*.*)|*.*"
            };
            
            if (fileDialog.ShowDialog() == true)
            {
                if(MessageBox.Show(AppData.languageItem[Config.langaugeActive].fwUpdate_message, AppData.languageItem[Config.langaugeActive].fwUpdate_title, MessageBoxButton.OKCancel, MessageBoxImage.Question) == MessageBoxResult.OK)
                {
                    VisuBuffer.flashFilePath = fileDialog.FileName;
                    VisuBuffer.fwUpdate_isRunning = true;
                    VisuBuffer.isPreparingFwUpdate = true;
                }
            }
        }

        /// <summary>
        /// Each slot info icon carries its slot number in Tag; values other than 1 to 3,
        /// non-numeric tags and senders that are not images are ignored.
        /// </summary>
        private void SlaveInfoSymbol_Click(object sender, MouseButtonEventArgs e)
        {
            if (sender is Image imgSymbol && imgSymbol.Tag != null)
            {
                if (int.TryParse(imgSymbol.Tag.ToString(), out int slaveNum))
                {
                    if (slaveNum == 1)
                    {
                        Slave1InfosPanel.Visibility = Visibility.Visible;
                    }
                    else if (slaveNum == 2)
                    {
                        Slave2InfosPanel.Visibility = Visibility.Visible;
                    }
                    else if (slaveNum == 3)
                    {
                        Slave3InfosPanel.Visibility = Visibility.Visible;
                    }
                }
            }
        }
    }
}
