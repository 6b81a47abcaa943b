/*
 * Polls a UPS over a serial BlockLink master on a one-shot timer and turns each answer into values
 * in ReceiveFromDevice. UpsCommunicationInit arms the timer and subscribes UpdateVisu to the
 * master's receive event. Each tick finds and opens a COM port, prepares and sends the next
 * request, then re-arms for 500 ms; a decoded answer re-arms at 1 ms, so the next request follows
 * at once. UpdateVisuValues passes every index/value pair to GetAbsoluteValues, whose switch picks
 * a Response_ handler by index name. The field devicePos is set when a frame is prepared and read
 * when its answer is decoded, and it picks the module slot that per-module values fill. If no port
 * opens, the timer is not re-armed, and UpsCommunicationStatus switches it back on after eleven
 * calls in a row that find it off.
 */
using System;
using System.Linq;
using System.Timers;
using UpsControl.Communication.BlockLink;

namespace UpsControl.Communication
{
    /// <summary>
    /// Raised after each received frame has been stored in ReceiveFromDevice.
    /// </summary>
    public delegate void NewDataEvent(string text);

    public partial class UpsCommunication
    {
        /// <summary>
        /// Owns the serial port, the request slots (indexText, writeValue) that the Prepare_
        /// methods fill, and rxOk, which GetAbsoluteValues sets true after each decoded entry and
        /// SendData reads before preparing a new frame.
        /// </summary>
        private readonly Blocklink_Master blocklinkMaster = new Blocklink_Master();
        /// <summary>
        /// Runs with AutoReset off, so each Elapsed fires once and polling continues only while a
        /// send or an answer restarts it; Enabled doubles as the link-running flag read by
        /// UpsCommunicationStatus and BlockLinkEnabled.
        /// </summary>
        private readonly System.Timers.Timer blockLinkTimeout = new();
        /// <summary>
        /// True until the first frame arrives, and true again after six ticks without one; while
        /// true, every tick closes the port and, if any port is listed, sets up the next one to
        /// try.
        /// </summary>
        private bool checkComport = true;

        /// <summary>
        /// Copy of the master's send counter, taken after each send.
        /// </summary>
        public int tx = 0;
        /// <summary>
        /// Ticks since the last received frame; ReceiveData resets it to 0 and IsComportEnable caps
        /// it at 1001.
        /// </summary>
        public int comPortError = 0;
        /// <summary>
        /// Counts frames whose decoding finished without an exception.
        /// </summary>
        public int rx = 0;
        /// <summary>
        /// Consecutive UpsCommunicationStatus calls that found the timer stopped.
        /// </summary>
        public int communicationError = 0;

        public event NewDataEvent NewDataReceived = null;

        /// <summary>
        /// Position in the current port list being tried; comportNumErr counts attempts on it, and
        /// every third attempt moves on to the next position.
        /// </summary>
        private int comportNum = 0;
        private int comportNumErr = 0;
        /// <summary>
        /// Module slot for per-module values: 0 is the main device, 1 to 3 the sub-modules. Set by
        /// the Prepare_ methods and by a DEVICE_POS answer, read by the Response_ handlers.
        /// </summary>
        private uint devicePos = 0;
        /// <summary>
        /// Sends in a row made while rxOk was false.
        /// </summary>
        private uint rxError = 0;
        /// <summary>
        /// Sub-module asked for in the next slave step; between calls it stays in 1 to 3.
        /// </summary>
        private uint nextSlaveId = 1;

        /// <summary>
        /// Only decodes; polling starts with UpsCommunicationInit, which MainWindow calls once. A
        /// second call would subscribe twice and run every handler twice.
        /// </summary>
        public UpsCommunication()
        {
        }

        /// <summary>
        /// Stops the timer before closing the port; Enabled is then false, which BlockLinkEnabled
        /// reports.
        /// </summary>
        public void UpsCommunicationDeinit()
        {

            blockLinkTimeout.Stop();
            blockLinkTimeout.Enabled = false;
            blocklinkMaster.CloseComport();
        }

        /// <summary>
        /// Watchdog for a stopped timer: each call while it is off adds one, any call while it runs
        /// resets the count to 0, and the eleventh call in a row re-enables the timer with its last
        /// interval, which starts a new tick and a new port attempt.
        /// </summary>
        public void UpsCommunicationStatus()
        {
            // In offline mode and while the firmware is flashed the counter is left as it is and
            // the timer is never restarted.
            if (VisuBuffer.offlineMode || FwUpdateFlashing) return;

            if (blockLinkTimeout.Enabled == false)
                communicationError++;
            else
                communicationError = 0;

            if (communicationError > 10)
                blockLinkTimeout.Enabled = true;
        }

        /// <summary>
        /// Decodes first and only then marks the link alive, so a frame whose decoding throws does
        /// not count as received. Clearing checkComport keeps the working port, and zeroing
        /// comPortError restarts the six-tick count before a rescan. The length passed is one more
        /// than frameLenght and sizes the rows built by UpdateVisuValues.
        /// </summary>
        private void ReceiveData(Blocklink_Master.DataDecoder dataIN)
        {
            UpdateVisuValues(dataIN.frameLenght + 1, dataIN);
            checkComport = false;
            rx += 1;
            comPortError = 0;
        }


        /// <summary>
        /// Handler for the master's receive event. After the data is stored and NewDataReceived is
        /// raised with an empty text, the timer restarts at 1 ms, so the next request goes out
        /// almost at once instead of waiting out the 500 ms armed by the last send. If anything
        /// throws before the restart, that 500 ms tick stays in force.
        /// </summary>
        private void UpdateVisu(Blocklink_Master.DataDecoder dataIN)
        {
            try
            {
                ReceiveData(dataIN);
                NewDataReceived?.Invoke("");
                blockLinkTimeout.Stop();
                blockLinkTimeout.Interval = 1;
                blockLinkTimeout.Start();
            }

            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Starts polling: resets ReceiveFromDevice and the module position, fills the request
        /// slots with the identity indexes, then arms one 500 ms tick with Elapsed and the receive
        /// handler subscribed.
        /// </summary>
        public void UpsCommunicationInit()
        {
            ReceiveFromDevice.Buffer_Init();
            nextSlaveId = 1;

            devicePos = 0;
            Prepare_getDeviceInformationFrame();

            blockLinkTimeout.Interval = 500;
            blockLinkTimeout.Elapsed += BlockLinkTimeoutEvent;
            blockLinkTimeout.AutoReset = false;
            blockLinkTimeout.Enabled = true;
            blocklinkMaster.NewDataReceivedEvent += UpdateVisu;
        }

        /// <summary>
        /// From the device's go until Run_fwUpdate ends, the native loader holds the COM port.
        /// </summary>
        private static bool FwUpdateFlashing => VisuBuffer.fwUpdate_isRunning && !VisuBuffer.isPreparingFwUpdate;

        public bool BlockLinkEnabled()
        {
            return blockLinkTimeout.Enabled;
        }

        /// <summary>
        /// Runs once per tick with the port open. A new frame is prepared only when rxOk is true;
        /// while it is false the slots stay as they are, so the last request is sent again. The
        /// eighth such miss in a row sets rxOk back to true, so the tick after it prepares a new
        /// frame.
        /// </summary>
        private void SendData()
        {
            VisuBuffer.comPortName = blocklinkMaster.GetComPortName();
            if (!blocklinkMaster.rxOk)
            {
                rxError += 1;
                if (rxError > 7)
                {
                    rxError = 0;
                    blocklinkMaster.rxOk = true;
                }
            }

            else
                PrepareBlocklinkTelegramm();

            // An empty first slot means nothing was prepared, for example a write frame that
            // matched no command, so nothing is sent and tx stays as it was.
            if (blocklinkMaster.indexText[0] == string.Empty) return;

            // Each frame sent here goes to the first slave address; a sub-module is chosen by the
            // DEVICE_POS entry that slave and write frames carry.
            blocklinkMaster.SetDeviceAdr(BlocklinkDefines.BLOCKLINK_FIRST_SLAVE_ADDRESS);
            blocklinkMaster.SendNewData();
            // The master's config bytes are zeroed after every send, so the next frame starts from
            // zero unless something sets them again.
            blocklinkMaster.configByte1 = 0;
            blocklinkMaster.configByte2 = 0;
            tx = blocklinkMaster.tx;
        }

        /// <summary>
        /// Comport nach Empfänger suchen
        /// </summary>
        private bool IsComportEnable()
        {
            // From the sixth tick without a frame on, the port is treated as lost: a rescan is
            // forced and the received data is cleared on every such tick. The cap at 1001 keeps
            // the count from overflowing while no device answers.
            comPortError += 1;
            if (comPortError > 5)
            {
                if (comPortError > 1000)
                    comPortError = 1001;

                checkComport = true;
                ReceiveFromDevice.ClearData();
            }

            blocklinkMaster.ClearSerialErrors();
            // A port set in Config.comPort is used alone, and taken at once when it is changed;
            // an empty setting scans the ports the system reports.
            if (checkComport || ((Config.comPort != string.Empty) && (Config.comPort != blocklinkMaster.GetComPortName())))
            {
                blocklinkMaster.CloseComport();
                string[] com_port_list = (Config.comPort != string.Empty) ? new[] { Config.comPort } : blocklinkMaster.GetComportList();
                if (com_port_list.Count() > 0)
                {
                    try
                    {
                        // Each port gets three ticks before the index moves on, except the first
                        // port on the first pass, which gets two: with ports A, B, C the ticks use
                        // A, A, B, B, B, C, C, C, A and so on. Running past the end wraps to 0.
                        comportNumErr += 1;
                        if (comportNumErr > 2)
                        {
                            comportNumErr = 0;
                            comportNum += 1;
                            if (comportNum >= com_port_list.Count())
                                comportNum = 0;
                        }
                        // If the list has shrunk so that comportNum is past its end, the indexer
                        // throws and the catch restarts at the first entry; the port settings
                        // below are then not applied on this tick.
                        blocklinkMaster.SetComporNum(com_port_list[comportNum]);
                        blocklinkMaster.SetBaudrate(115200);
                        blocklinkMaster.SetDataBits(8);
                        blocklinkMaster.SetStopBits(System.IO.Ports.StopBits.One);
                        blocklinkMaster.SetParity(System.IO.Ports.Parity.None);
                    }
                    catch
                    {
                        comportNum = 0;
                    }
                }
            }
            return blocklinkMaster.OpenComport();
        }

        /// <summary>
        /// Ausgelöste Timer-Interrupt, alle 500ms
        /// </summary>
        private void BlockLinkTimeoutEvent(Object source, ElapsedEventArgs e)
        {
            // A tick re-armed by a send or an answer still under way when service mode or the
            // firmware update closed the link ends it here, so the link stays off meanwhile.
            if (VisuBuffer.offlineMode || FwUpdateFlashing) { UpsCommunicationDeinit(); return; }

            // With the port open, the next frame is sent and one 500 ms tick is armed as the
            // answer timeout, which an answer cuts short by re-arming at 1 ms. When the port
            // cannot be opened nothing is re-armed, so with AutoReset off the timer stays stopped
            // until UpsCommunicationStatus turns it on again.
            if (IsComportEnable())
            {
                SendData();
                blockLinkTimeout.Stop();
                blockLinkTimeout.Interval = 500;
                blockLinkTimeout.Start();
            }
        }

        /// <summary>
        /// Die ID der Module kommt vom Upsslaves. 
        /// </summary>
        private string Response_getDeviceID(uint dataValue)
        {
            // Position 0 names the main device through GetDeviceInfo, any other position a
            // sub-module through GetSubDeviceInfo; the raw value and the name are both kept for
            // that position.
            string text = devicePos == 0 ? Block_UpsDevices.GetDeviceInfo(dataValue, Block_UpsDevices.DEVICE_NAME) :
                                           Block_UpsDevices.GetSubDeviceInfo(dataValue, Block_UpsDevices.DEVICE_NAME);

            ReceiveFromDevice.id[devicePos].intVal = dataValue;
            ReceiveFromDevice.id[devicePos].textVal = text;
            return text;
        }

        private string Response_getDeviceFW(uint dataValue)
        {
            string text = string.Empty;
            // Two implied decimals: 123 becomes 1.23 and the text "1.23", written with the current
            // culture's decimal separator.
            float firmware = dataValue;
            firmware /= 100;
            firmware = (float)Math.Round(firmware, 2);
            text = firmware.ToString("F2");

            ReceiveFromDevice.fw[devicePos].intVal = dataValue;
            ReceiveFromDevice.fw[devicePos].textVal = text;
            return text;
        }

        /// <summary>
        /// Like most handlers below, stores only the raw value, here at the current module
        /// position, and returns an empty text, so GetAbsoluteValues yields nothing to show for it.
        /// </summary>
        private string Response_getDeviceFA(uint dataValue)
        {
            string text = string.Empty;

            ReceiveFromDevice.fa[devicePos].intVal = dataValue;
            return text;
        }

        private string Response_getDeviceSN(uint dataValue)
        {
            string text = string.Empty;

            ReceiveFromDevice.sn[devicePos].intVal = dataValue;
            return text;
        }

        private string Response_getSlaveId(uint dataValue)
        {
            string text = dataValue.ToString();
            // A DEVICE_POS answer moves devicePos to the module it reports, so later values in the
            // same frame are stored for that module; this happens only while devicePos is below 4.
            // The text is the plain number.
            if (devicePos < 4) devicePos = dataValue;
            return text;
        }

        private string Response_getEventMessage(uint dataValue)
        {
            string text = string.Empty;
            ReceiveFromDevice.eventMessage.intVal = dataValue;
            return text;
        }

        private string Response_getStatusMessage(uint dataValue)
        {
            string text = string.Empty;
            ReceiveFromDevice.statusMessage.intVal = dataValue;
            return text;
        }

        private string Response_getNumberOfSubModules(uint dataValue)
        {
            string text = string.Empty;
            ReceiveFromDevice.numberOfSubModules = dataValue;
            return text;
        }

        private string Response_getTemperatur(uint dataValue)
        {
            string text = string.Empty;
            ReceiveFromDevice.temperatur[devicePos].intVal = dataValue;
            return text;
        }

        private string Response_getOperatingHours(uint dataValue)
        {
            string text = string.Empty;
            ReceiveFromDevice.operatingHours[devicePos].intVal = dataValue;
            return text;
        }

        private string Response_getElapsedBufferTime(uint dataValue)
        {
            string text = string.Empty;
            ReceiveFromDevice.elapsedBufferTime.intVal = dataValue;
            return text;
        }

        private string Response_getPotiValue(uint dataValue)
        {
            string text = string.Empty;
            ReceiveFromDevice.poti.intVal = dataValue;
            return text;
        }

        /// <summary>
        /// PORT_14, PORT_24 and PORT_34 fill relayPort[0], [1] and [2] in that order.
        /// </summary>
        private string Response_getPort14(uint dataValue)
        {
            string text = string.Empty;
            ReceiveFromDevice.relayPort[0].intVal = dataValue;
            return text;
        }

        private string Response_getPort24(uint dataValue)
        {
            string text = string.Empty;
            ReceiveFromDevice.relayPort[1].intVal = dataValue;
            return text;
        }

        private string Response_getPort34(uint dataValue)
        {
            string text = string.Empty;
            ReceiveFromDevice.relayPort[2].intVal = dataValue;
            return text;
        }

        private string Response_getControlDeviceFunctions(uint dataValue)
        {
            string text = string.Empty;
            ReceiveFromDevice.controlMessage.intVal = dataValue;
            return text;
        }

        private string Response_getDeviceInputVoltage(uint dataValue)
        {
            string text = string.Empty;
            // Two implied decimals shown with one: 2412 becomes 24.12, rounded to 24.1, text
            // "24.1". The voltage, current and level handlers below use the same scaling.
            float voltage = dataValue;
            voltage /= 100;
            voltage = (float)Math.Round(voltage, 1);
            text = voltage.ToString("F1");

            ReceiveFromDevice.uin.intVal = dataValue;
            ReceiveFromDevice.uin.textVal = text;
            return text;
        }

        private string Response_getDeviceOutputVoltage(uint dataValue)
        {
            string text = string.Empty;
            float voltage = dataValue;
            voltage /= 100;
            voltage = (float)Math.Round(voltage, 1);
            text = voltage.ToString("F1");

            ReceiveFromDevice.uout.intVal = dataValue;
            ReceiveFromDevice.uout.textVal = text;
            return text;
        }

        private string Response_getDeviceStorageVoltage(uint dataValue)
        {
            string text = string.Empty;
            float voltage = dataValue;
            voltage /= 100;
            voltage = (float)Math.Round(voltage, 1);
            text = voltage.ToString("F1");

            // Storage voltage is kept per module position, unlike the input and output voltage.
            ReceiveFromDevice.uStorage[devicePos].intVal = dataValue;
            ReceiveFromDevice.uStorage[devicePos].textVal = text;
            return text;
        }

        private string Response_getDeviceChargerVoltage(uint dataValue)
        {
            string text = string.Empty;
            float voltage = dataValue;
            voltage /= 100;
            voltage = (float)Math.Round(voltage, 1);
            text = voltage.ToString("F1");

            ReceiveFromDevice.uCharger.intVal = dataValue;
            ReceiveFromDevice.uCharger.textVal = text;
            return text;
        }

        private string Response_getDeviceMaxChargerVoltage(uint dataValue)
        {
            string text = string.Empty;
            float voltage = dataValue;
            voltage /= 100;
            voltage = (float)Math.Round(voltage, 1);
            text = voltage.ToString("F1");

            // The configured maximum charge voltage goes to parameter.uCharger, apart from the
            // measured charging voltage in uCharger.
            ReceiveFromDevice.parameter.uCharger.intVal = dataValue;
            ReceiveFromDevice.parameter.uCharger.textVal = text;
            return text;
        }

        private string Response_getDeviceDeepDischargeVoltage(uint dataValue)
        {
            string text = string.Empty;
            float voltage = dataValue;
            voltage /= 100;
            voltage = (float)Math.Round(voltage, 1);
            text = voltage.ToString("F1");

            ReceiveFromDevice.parameter.uDeepDischarge.intVal = dataValue;
            ReceiveFromDevice.parameter.uDeepDischarge.textVal = text;
            return text;
        }

        private string Response_getDeviceOutputCurrent(uint dataValue)
        {
            string text = string.Empty;
            float current = dataValue;
            current /= 100;
            current = (float)Math.Round(current, 1);
            text = current.ToString("F1");

            ReceiveFromDevice.iout.intVal = dataValue;
            ReceiveFromDevice.iout.textVal = text;
            return text;
        }

        private string Response_getDeviceChargerCurrent(uint dataValue)
        {
            string text = string.Empty;
            float current = dataValue;
            current /= 100;
            current = (float)Math.Round(current, 1);
            text = current.ToString("F1");

            ReceiveFromDevice.iCharger.intVal = dataValue;
            ReceiveFromDevice.iCharger.textVal = text;
            return text;
        }

        private string Response_getTurnOnCurrentLimit(uint dataValue)
        {
            string text = string.Empty;
            ReceiveFromDevice.turnOnCurrentLimit.intVal = dataValue;

            // The raw value is stored before the division, and the text drops the remainder: 1550
            // shows as "15".
            dataValue /= 100;
            text = dataValue.ToString();

            ReceiveFromDevice.turnOnCurrentLimit.textVal = text;
            return text;
        }

        private string Response_getBufferModeThresholdVoltage(uint dataValue)
        {
            string text = string.Empty;
            ReceiveFromDevice.bufferModeThresholdVoltage.intVal = dataValue;
            float voltage = dataValue;
            voltage /= 100;
            voltage = (float)Math.Round(voltage, 1);
            text = voltage.ToString("F1");

            ReceiveFromDevice.bufferModeThresholdVoltage.textVal = text;
            return text;
        }

        private string Response_getMaxBufferTime(uint dataValue)
        {
            string text = string.Empty;
            ReceiveFromDevice.maxBufferTime.intVal = dataValue;
            // No scaling: the text is the raw number.
            text = dataValue.ToString();

            ReceiveFromDevice.maxBufferTime.textVal = text;
            return text;
        }

        private string Response_getMinBufferTime(uint dataValue)
        {
            string text = string.Empty;
            ReceiveFromDevice.minBufferTime.intVal = dataValue;
            text = dataValue.ToString();

            ReceiveFromDevice.minBufferTime.textVal = text;
            return text;
        }

        private string Response_getChargeCurrentSettings(uint dataValue)
        {
            string text = string.Empty;
            ReceiveFromDevice.chargeCurrentSettings.intVal = dataValue;
            float level = dataValue;
            level /= 100;
            level = (float)Math.Round(level, 1);
            text = level.ToString("F1");

            ReceiveFromDevice.chargeCurrentSettings.textVal = text;
            return text;
        }

        private string Response_getCellVoltage1(uint dataValue)
        {
            string text = string.Empty;
            ReceiveFromDevice.cellVoltage1.intVal = dataValue;
            float voltage = dataValue;
            voltage /= 100;
            voltage = (float)Math.Round(voltage, 1);
            text = voltage.ToString("F1");

            ReceiveFromDevice.cellVoltage1.textVal = text;
            return text;
        }

        private string Response_getCellVoltage2(uint dataValue)
        {
            string text = string.Empty;
            ReceiveFromDevice.cellVoltage2.intVal = dataValue;
            float voltage = dataValue;
            voltage /= 100;
            voltage = (float)Math.Round(voltage, 1);
            text = voltage.ToString("F1");

            ReceiveFromDevice.cellVoltage2.textVal = text;
            return text;
        }

        private string Response_getBufferOnCurrentLimit(uint dataValue)
        {
            string text = string.Empty;
            // Two 16-bit values in one word: the high half is the maximum limit, the low half the
            // limit, so 0x00C80064 gives 200 and 100.
            ReceiveFromDevice.bufferOnMaxCurrentLimit.intVal = 0xFFFF & (dataValue >> 16);
            ReceiveFromDevice.bufferOnCurrentLimit.intVal = 0xFFFF & dataValue;
            return text;
        }

        private string Response_getStateOfCharge(uint dataValue)
        {
            string text = string.Empty;
            ReceiveFromDevice.stateOfCharge.intVal = dataValue;
            return text;
        }

        private string Response_getConstantCurrentBufferTime(uint dataValue)
        {
            string text = string.Empty;
            ReceiveFromDevice.constantCurrentBufferTime.intVal = dataValue;
            return text;
        }

        private string Response_getRemainingCurrentBufferTime(uint dataValue)
        {
            string text = string.Empty;
            ReceiveFromDevice.remainingCurrentBufferTime.intVal = dataValue;
            return text;
        }

        private string Response_getRemainingCurrentBufferTimeLong(uint dataValue)
        {
            string text = string.Empty;
            ReceiveFromDevice.remainingCurrentBufferTimeLong.intVal = dataValue;
            return text;
        }

        private string Response_getRemainingLifeTime(uint dataValue)
        {
            string text = string.Empty;
            // Lifetime values are kept per module position.
            ReceiveFromDevice.remainingLifeTime[devicePos].intVal = dataValue;
            return text;
        }

        private string Response_getMaxLifeTime(uint dataValue)
        {
            string text = string.Empty;
            ReceiveFromDevice.maxLifeTime[devicePos].intVal = dataValue;
            return text;
        }

        private string Response_getRemainingCoolDownTime(uint dataValue)
        {
            string text = string.Empty;
            ReceiveFromDevice.remainingCoolDownTime.intVal = dataValue;
            return text;
        }

        private string Response_getIpcShutdownTime(uint dataValue)
        {
            string text = string.Empty;
            ReceiveFromDevice.ipcShutdownTime.intVal = dataValue;
            return text;
        }

        private string Response_getIpcDelayTime(uint dataValue)
        {
            string text = string.Empty;
            ReceiveFromDevice.ipcDelayTime.intVal = dataValue;
            return text;
        }

        private string Response_getIpcIdleTime(uint dataValue)
        {
            string text = string.Empty;
            ReceiveFromDevice.ipcIdleTime.intVal = dataValue;
            return text;
        }

        /// <summary>
        /// Maps one index to its handler: a given name is used as it is, and an empty one is looked
        /// up from indexVal through the master. The handler stores the value in ReceiveFromDevice
        /// and returns its display text, which is empty for unknown names and raw-only values.
        /// Every call, unknown names included, sets rxOk, which lets SendData prepare a new frame
        /// on the next tick.
        /// </summary>
        public string GetAbsoluteValues(ushort indexVal, string indexStringVal, uint dataValue)
        {
            string absoluteValue = string.Empty;
            string indexName = indexStringVal;
            if (indexName == string.Empty)
                indexName = blocklinkMaster.GetIndexName(indexVal);

            switch (indexName)
            {
                case "DEVICE_ID":
                    absoluteValue = Response_getDeviceID(dataValue);
                    break;

                case "DEVICE_FW":
                    absoluteValue = Response_getDeviceFW(dataValue);
                    break;

                case "DEVICE_FA":
                    absoluteValue = Response_getDeviceFA(dataValue);
                    break;

                case "DEVICE_SERIAL":
                    absoluteValue = Response_getDeviceSN(dataValue);
                    break;

                case "DEVICE_POS":
                    absoluteValue = Response_getSlaveId(dataValue);
                    break;

                case "EVENT_MESSAGE":
                    absoluteValue = Response_getEventMessage(dataValue);
                    break;

                case "STATUS_MESSAGE":
                    absoluteValue = Response_getStatusMessage(dataValue);
                    break;

                case "NUMBER_OF_SUB_DEVICES":
                    absoluteValue = Response_getNumberOfSubModules(dataValue);
                    break;

                case "TEMPERATURE":
                    absoluteValue = Response_getTemperatur(dataValue);
                    break;

                case "ELAPSED_OPERATING_TIME":
                    absoluteValue = Response_getOperatingHours(dataValue);
                    break;

                case "ELAPSED_BUFFER_TIME":
                    absoluteValue = Response_getElapsedBufferTime(dataValue);
                    break;

                case "POTI_STATUS":
                    absoluteValue = Response_getPotiValue(dataValue);
                    break;

                case "PORT_14_CONFIG":
                    absoluteValue = Response_getPort14(dataValue);
                    break;

                case "PORT_24_CONFIG":
                    absoluteValue = Response_getPort24(dataValue);
                    break;

                case "PORT_34_CONFIG":
                    absoluteValue = Response_getPort34(dataValue);
                    break;

                case "CONTROL_MESSAGE":
                    absoluteValue = Response_getControlDeviceFunctions(dataValue);
                    break;

                case "INPUT_VOLTAGE":
                    absoluteValue = Response_getDeviceInputVoltage(dataValue);
                    break;

                case "OUTPUT_VOLTAGE":
                    absoluteValue = Response_getDeviceOutputVoltage(dataValue);
                    break;

                case "STORAGE_VOLTAGE":
                    absoluteValue = Response_getDeviceStorageVoltage(dataValue);
                    break;

                case "CHARGING_VOLTAGE":
                    absoluteValue = Response_getDeviceChargerVoltage(dataValue);
                    break;

                case "MAX_CHARGE_VOLTAGE":
                    absoluteValue = Response_getDeviceMaxChargerVoltage(dataValue);
                    break;

                case "DEEP_DISCHARGE_PROTECTION":
                    absoluteValue = Response_getDeviceDeepDischargeVoltage(dataValue);
                    break;

                case "OUTPUT_CURRENT":
                    absoluteValue = Response_getDeviceOutputCurrent(dataValue);
                    break;

                case "CHARGE_CURRENT":
                    absoluteValue = Response_getDeviceChargerCurrent(dataValue);
                    break;

                case "CURRENT_LIMIT_STARTUP":
                    absoluteValue = Response_getTurnOnCurrentLimit(dataValue);
                    break;

                case "BUFFER_MODE_THRESHOLD_VOLTAGE":
                    absoluteValue = Response_getBufferModeThresholdVoltage(dataValue);
                    break;

                case "MAX_BUFFER_TIME":
                    absoluteValue = Response_getMaxBufferTime(dataValue);
                    break;

                case "MIN_BUFFER_TIME":
                    absoluteValue = Response_getMinBufferTime(dataValue);
                    break;

                case "CHARGE_CURRENT_SETTING":
                    absoluteValue = Response_getChargeCurrentSettings(dataValue);
                    break;
                case "CELL_VOLTAGE_1":
                    absoluteValue = Response_getCellVoltage1(dataValue);
                    break;
                case "CELL_VOLTAGE_2":
                    absoluteValue = Response_getCellVoltage2(dataValue);
                    break;

                case "CURRENT_LIMIT_BUFFER_MODE":
                    absoluteValue = Response_getBufferOnCurrentLimit(dataValue);
                    break;

                case "STATE_OF_CHARGE":
                    absoluteValue = Response_getStateOfCharge(dataValue);
                    break;

                case "CONSTANT_CURRENT_BUFFER_TIME":
                    absoluteValue = Response_getConstantCurrentBufferTime(dataValue);
                    break;

                case "REMAINING_BUFFER_TIME":
                    absoluteValue = Response_getRemainingCurrentBufferTime(dataValue);
                    break;

                case "REMAINING_BUFFER_TIME_LONG":
                    absoluteValue = Response_getRemainingCurrentBufferTimeLong(dataValue);
                    break;

                case "REMAINING_LIFE_TIME":
                    absoluteValue = Response_getRemainingLifeTime(dataValue);
                    break;

                case "MAX_LIFE_TIME":
                    absoluteValue = Response_getMaxLifeTime(dataValue);
                    break;

                case "REMAINING_COOL_DOWN_TIME":
                    absoluteValue = Response_getRemainingCoolDownTime(dataValue);
                    break;

                case "IPC_SHUT_DOWN_TIME":
                    absoluteValue = Response_getIpcShutdownTime(dataValue);
                    break;

                case "IPC_DELAY_TIME":
                    absoluteValue = Response_getIpcDelayTime(dataValue);
                    break;

                case "IPC_IDLE_TIME":
                    absoluteValue = Response_getIpcIdleTime(dataValue);
                    break;

                default:
                    absoluteValue = string.Empty;
                    break;
            }
            blocklinkMaster.rxOk = true;

            return absoluteValue;
        }


        /// <summary>
        /// Builds five parallel rows for the debug view, one entry per frame field: start, id, two
        /// config bytes, payload count, one per index/value pair, CRC, stop, then a label entry.
        /// Each row needs indexPos + 8 entries; an index past the end throws, values already
        /// decoded stay stored, and the catch in UpdateVisu ends the handling.
        /// </summary>
        private void UpdateVisuValues(int frameLenght, Blocklink_Master.DataDecoder decoderBuffer)
        {
            ushort index = 0;
            string[] ewsIncoming = new string[frameLenght];
            string[] hexIncoming = new string[frameLenght];
            string[] dataValue = new string[frameLenght];
            string[] hexDataValue = new string[frameLenght];
            string[] absoluteDataValue = new string[frameLenght];

            // Header fields take fixed positions 0 to 4, and only the two incoming rows get them;
            // the value rows stay null there.
            hexIncoming[index] = ("0x" + decoderBuffer.startVal.ToString("X4"));
            ewsIncoming[index++] = ("0x" + decoderBuffer.startVal.ToString("X4"));

            hexIncoming[index] = ("0x" + decoderBuffer.idVal.ToString("X2"));
            ewsIncoming[index++] = decoderBuffer.idVal.ToString();

            hexIncoming[index] = ("0x" + decoderBuffer.config1Val.ToString("X2"));
            ewsIncoming[index++] = decoderBuffer.config1Val.ToString();

            hexIncoming[index] = ("0x" + decoderBuffer.config2Val.ToString("X2"));
            ewsIncoming[index++] = decoderBuffer.config2Val.ToString();

            hexIncoming[index] = ("0x" + decoderBuffer.payloadsNumVal.ToString("X2"));
            ewsIncoming[index++] = decoderBuffer.payloadsNumVal.ToString();

            for (ushort p = 0; p < decoderBuffer.indexPos; p++)
            {
                if (decoderBuffer.indexPos >= decoderBuffer.indexVal.Count()) break;
                hexIncoming[index] = ("0x" + decoderBuffer.indexVal[p].ToString("X2"));
                string indexText = blocklinkMaster.GetIndexName(decoderBuffer.indexVal[p]);

                ewsIncoming[index] = decoderBuffer.indexVal[p].ToString();
                ewsIncoming[index] += (" = " + indexText);

                dataValue[index] = decoderBuffer.dataVal[p].ToString();

                hexDataValue[index] = ("0x" + decoderBuffer.dataVal[p].ToString("X4"));

                // Values are decoded into ReceiveFromDevice only when the start value marks a
                // response; other frames are shown but leave the stored values and rxOk untouched.
                if (blocklinkMaster.IsResponceStartCondition(decoderBuffer.startVal))
                    absoluteDataValue[index] = GetAbsoluteValues(decoderBuffer.indexVal[p], string.Empty, decoderBuffer.dataVal[p]);

                else
                    absoluteDataValue[index] = "";

                index += 1;
            }
            hexIncoming[index] = ("0x" + decoderBuffer.crcVal.ToString("X2"));
            ewsIncoming[index++] = ("0x" + decoderBuffer.crcVal.ToString("X2"));

            hexIncoming[index] = ("0x" + decoderBuffer.stopVal.ToString("X4"));
            ewsIncoming[index++] = ("0x" + decoderBuffer.stopVal.ToString("X4"));

            // The last entry of each row holds its label.
            hexIncoming[index] = "hex";
            ewsIncoming[index] = "ews";
            dataValue[index] = "dez";
            hexDataValue[index++] = "hex";

            // Copied only in develop mode, trimmed to the entries actually filled.
            if (Config.developMode)
            {
                Array.Resize(ref DebugerValues.hexDataRxValues, index);
                Array.Copy(hexIncoming, DebugerValues.hexDataRxValues, index);

                Array.Resize(ref DebugerValues.ewsDataRxValues, index);
                Array.Copy(ewsIncoming, DebugerValues.ewsDataRxValues, index);

                Array.Resize(ref DebugerValues.dataValueRxValues, index);
                Array.Copy(dataValue, DebugerValues.dataValueRxValues, index);

                Array.Resize(ref DebugerValues.hexDataValueRxValues, index);
                Array.Copy(hexDataValue, DebugerValues.hexDataValueRxValues, index);

                Array.Resize(ref DebugerValues.absoluteDataValueRxValues, index);
                Array.Copy(absoluteDataValue, DebugerValues.absoluteDataValueRxValues, index);
            }
        }
    }
}
