/*
 * Drives the status line with an LED image and a text. Each UpdateValues call writes an LED image
 * name and text into the shared Config.communicationLed and Config.communicationStatusText. It
 * picks the first case that holds, in this order: firmware update running, non-zero device id, tx
 * counter above 2, port errors above 2, else blank. Offline mode then overrides the choice unless
 * an update is running. blinkCount counts calls and blanks the LED periodically to make it blink.
 * Finally the port name and counters may be appended to the text.
 */
using System.Windows.Controls;

namespace UpsControl
{
    /// <summary>
    /// Interaction logic for WindowCommunicationStatus.xaml
    /// </summary>
    public partial class CommunicationStatus : UserControl
    {
        private int blinkCount;
        /// <summary>
        /// Holds the image name shown last, so the image is reloaded only when the name changes.
        /// </summary>
        private string communicationLed;

        public CommunicationStatus()
        {
            InitializeComponent();
            this.CommunicationInfo.FontFamily = Config.upsFontStandard;
            this.CommunicationInfo.Foreground = Config.upsTextColorStandard;
            this.CommunicationInfo.FontSize = Config.upsFontSmallSize;
            this.Page.Background = Config.upsBackgroundColor;
        }
        public void UpdateValues()
        {
            const int updateTimebase = 1000;
            uint updateTime = 5000 / updateTimebase;

            if (VisuBuffer.fwUpdate_isRunning)
            {
                updateTime = 1000 / updateTimebase;
                // This branch sets no text, so the status text from the previous call stays in
                // place.
                Config.communicationLed = Config.ledYellowImage;
            }
            else if (ReceiveFromDevice.id[0].intVal != 0)
            {
                updateTime = 5000 / updateTimebase;
                Config.communicationLed = Config.ledGreenImage;
                Config.communicationStatusText = "";
            }
            else if (VisuBuffer.tx > 2)
            {
                updateTime = 1000 / updateTimebase;
                Config.communicationLed = Config.ledYellowImage;
                Config.communicationStatusText = "tx:" + VisuBuffer.tx.ToString() + " rx:" + VisuBuffer.rx.ToString();
            }
            else if (VisuBuffer.comPortError > 2)
            {
                updateTime = 5000 / updateTimebase;
                // Resetting here means blinkCount only reaches 1 after the increment below, which
                // never exceeds updateTime, so the red LED stays steady.
                this.blinkCount = 0;
                Config.communicationLed = Config.ledRedImage;
                Config.communicationStatusText = "no USB/FTDI driver found";
            }
            else
            {
                updateTime = 5000 / updateTimebase;
                this.blinkCount = 0;
                Config.communicationLed = "";
                Config.communicationStatusText = "";
            }

            if (VisuBuffer.offlineMode && !VisuBuffer.fwUpdate_isRunning)
            {
                updateTime = 1000 / updateTimebase;
                Config.communicationLed = Config.ledRedImage;
                Config.communicationStatusText = AppData.languageItem[Config.langaugeActive].offlineModeLabel;
            }

            // Example with updateTime 5 (green): calls 1 to 5 show the LED, and on call 6 the
            // count exceeds 5, so the LED is blanked and the count is reset. With updateTime 1
            // (yellow) the LED alternates on and off with each call.
            if (++this.blinkCount > updateTime)
            {
                Config.communicationLed = "";
                this.blinkCount = 0;
            }

            if (this.communicationLed != Config.communicationLed)
            {
                this.CommunicationStatusLed.Source = AppData.LoadImage(Config.communicationLed);
            }

            this.communicationLed = Config.communicationLed;

            this.CommunicationInfo.Text = Config.communicationStatusText;
            // During a firmware update outside develop mode, the text stops at the status message
            // and shows no port name.
            if (!(Config.developMode) && VisuBuffer.fwUpdate_isRunning)
            {
                return;
            }

            // Offline with no known port, only the offline label is shown.
            if(VisuBuffer.offlineMode && (VisuBuffer.comPortName == string.Empty) && !(Config.developMode))
            {
                return;
            }

            this.CommunicationInfo.Text += " " + VisuBuffer.comPortName;

            // The tx/rx counters appear in develop mode or once port errors reach 5; develop mode
            // also adds the DebugerValues counters.
            if ((Config.developMode) || (VisuBuffer.comPortError >= 5))
            {
                this.CommunicationInfo.Text += "  [" + VisuBuffer.tx.ToString() + " / " + VisuBuffer.rx.ToString() + "]";
                if(Config.developMode)
                {
                    this.CommunicationInfo.Text += " count1/2[" + DebugerValues.count1.ToString() + " / " + DebugerValues.count2.ToString() + "]";
                }
            }
        }
    }
}
