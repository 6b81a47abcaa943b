/*
 * Chooses what the next request frame asks for. PrepareBlocklinkTelegramm, called from SendData
 * whenever rxOk allows, steps a static state through identity, current and voltage, messages,
 * master timings, IPC timings, parameters and one step per sub-module, then loops back to current
 * and voltage. A pending write from SendToDevice takes the next turn and is followed by a
 * parameter read. Each Prepare_ method empties the master's indexText, walks the master's index
 * list, copies the names it wants into consecutive slots in list order, and sets devicePos so the
 * answers land in the right module slot.
 */
using System.Timers;
using UpsControl.Communication.BlockLink;

namespace UpsControl.Communication
{
    public partial class UpsCommunication
    {
        /// <summary>
        /// Steps of the request cycle; getSlavesExtraMessages and any other value are handled like
        /// getDeviceInformationFrame.
        /// </summary>
        private enum StatesTelegram
        {
            getDeviceInformationFrame,
            getCurrentAndVoltageFrame,
            getCurrentMessages,
            getMasterTimings,
            getMasterIpcTimings,
            getSlavesCurrentMessages,
            getSlavesExtraMessages,
            getParameterFrame,
            setValueToDevice
        }
        /// <summary>
        /// Static, so one cycle position is shared by every instance of the class.
        /// </summary>
        private static StatesTelegram stateTelegram = StatesTelegram.getCurrentAndVoltageFrame;
        /// <summary>
        /// Set true only when a pass over the sub-modules ends, and cleared whenever the cycle
        /// restarts at identity; while false, pending writes are discarded.
        /// </summary>
        public static bool allow_sendNewParameter = false;

        /// <summary>
        /// Selects ID, firmware, FA and serial of the main device. As in the other Prepare_
        /// methods, the loop advances by GetIndexListCoilsNum() and ends only if that step is
        /// positive, and slots follow the index list's order, not the order of the names tested.
        /// </summary>
        public void Prepare_getDeviceInformationFrame()
        {
            for (int i = 0; i < blocklinkMaster.indexText.Length; i++)
                blocklinkMaster.indexText[i] = string.Empty;

            int count = blocklinkMaster.BlocklinkIndexCount();
            int slot = 0;

            devicePos = 0;
            for (int idx = 0; idx < count;)
            {
                if (blocklinkMaster.GetKennungList(idx) == "DEVICE_ID" || blocklinkMaster.GetKennungList(idx) == "DEVICE_FW"
                  || blocklinkMaster.GetKennungList(idx) == "DEVICE_FA" || blocklinkMaster.GetKennungList(idx) == "DEVICE_SERIAL")
                {
                    blocklinkMaster.indexText[slot] = blocklinkMaster.GetKennungList(idx);
                    slot++;
                }
                idx += (int)blocklinkMaster.GetIndexListCoilsNum();
            }
        }

        /// <summary>
        /// Measured voltages and currents plus the charge and deep-discharge limits, all for the
        /// main device.
        /// </summary>
        public void Prepare_getCurrentAndVoltageFrame()
        {
            for (int i = 0; i < blocklinkMaster.indexText.Length; i++)
                blocklinkMaster.indexText[i] = string.Empty;

            int count = blocklinkMaster.BlocklinkIndexCount();
            int slot = 0;

            devicePos = 0;
            for (int idx = 0; idx < count;)
            {
                if (blocklinkMaster.GetKennungList(idx) == "INPUT_VOLTAGE" || blocklinkMaster.GetKennungList(idx) == "OUTPUT_VOLTAGE"
                 || blocklinkMaster.GetKennungList(idx) == "STORAGE_VOLTAGE" || blocklinkMaster.GetKennungList(idx) == "CHARGING_VOLTAGE"
                 || blocklinkMaster.GetKennungList(idx) == "MAX_CHARGE_VOLTAGE" || blocklinkMaster.GetKennungList(idx) == "DEEP_DISCHARGE_PROTECTION"
                 || blocklinkMaster.GetKennungList(idx) == "OUTPUT_CURRENT" || blocklinkMaster.GetKennungList(idx) == "CHARGE_CURRENT"
                 )
                {
                    blocklinkMaster.indexText[slot] = blocklinkMaster.GetKennungList(idx);
                    slot++;
                }
                idx += (int)blocklinkMaster.GetIndexListCoilsNum();
            }
        }

        /// <summary>
        /// The parameter set, read next after every write. MAX_STORAGE_VOLTAGE and the two
        /// state-of-charge monitor levels fall to the default case of GetAbsoluteValues, so their
        /// answers are not stored.
        /// </summary>
        public void Prepare_getParameterFrame()
        {
            for (int i = 0; i < blocklinkMaster.indexText.Length; i++)
                blocklinkMaster.indexText[i] = string.Empty;

            int count = blocklinkMaster.BlocklinkIndexCount();
            int slot = 0;

            devicePos = 0;
            for (int idx = 0; idx < count;)
            {
                if (blocklinkMaster.GetKennungList(idx) == "CURRENT_LIMIT_STARTUP" || blocklinkMaster.GetKennungList(idx) == "BUFFER_MODE_THRESHOLD_VOLTAGE"
                 || blocklinkMaster.GetKennungList(idx) == "CELL_VOLTAGE_1" || blocklinkMaster.GetKennungList(idx) == "CELL_VOLTAGE_2"
                 || blocklinkMaster.GetKennungList(idx) == "CHARGE_CURRENT_SETTING" || blocklinkMaster.GetKennungList(idx) == "CURRENT_LIMIT_BUFFER_MODE"
                 || blocklinkMaster.GetKennungList(idx) == "STATE_OF_CHARGE"
                 || blocklinkMaster.GetKennungList(idx) == "MAX_STORAGE_VOLTAGE"
                 || blocklinkMaster.GetKennungList(idx) == "STATE_OF_CHARGE_MONITOR_LEVEL_1"
                 || blocklinkMaster.GetKennungList(idx) == "STATE_OF_CHARGE_MONITOR_LEVEL_2"
                   )
                {
                    blocklinkMaster.indexText[slot] = blocklinkMaster.GetKennungList(idx);
                    slot++;
                }
                idx += (int)blocklinkMaster.GetIndexListCoilsNum();
            }
        }

        /// <summary>
        /// Event, status, control and relay port messages, temperature, potentiometer and the
        /// sub-module count; that count sets how many slave steps the cycle makes.
        /// </summary>
        public void Prepare_getActiveMessages()
        {
            for (int i = 0; i < blocklinkMaster.indexText.Length; i++)
                blocklinkMaster.indexText[i] = string.Empty;

            int count = blocklinkMaster.BlocklinkIndexCount();
            int slot = 0;

            devicePos = 0;
            for (int idx = 0; idx < count;)
            {
                if (blocklinkMaster.GetKennungList(idx) == "EVENT_MESSAGE" || blocklinkMaster.GetKennungList(idx) == "STATUS_MESSAGE"
                  || blocklinkMaster.GetKennungList(idx) == "TEMPERATURE" || blocklinkMaster.GetKennungList(idx) == "POTI_STATUS"
                  || blocklinkMaster.GetKennungList(idx) == "PORT_14_CONFIG" || blocklinkMaster.GetKennungList(idx) == "PORT_24_CONFIG"
                  || blocklinkMaster.GetKennungList(idx) == "PORT_34_CONFIG"
                  || blocklinkMaster.GetKennungList(idx) == "CONTROL_MESSAGE"
                  || blocklinkMaster.GetKennungList(idx) == "HARDWARE_ERROR_MESSAGE"
                  || blocklinkMaster.GetKennungList(idx) == "NUMBER_OF_SUB_DEVICES")

                {
                    blocklinkMaster.indexText[slot] = blocklinkMaster.GetKennungList(idx);
                    slot++;
                }
                idx += (int)blocklinkMaster.GetIndexListCoilsNum();
            }
        }

        public void Prepare_getSlavesCurrentMessages(uint slaveId)
        {
            // Only positions 1 to 3 are served; any other id returns before indexText is cleared,
            // so the previous request stays in the slots and is sent again.
            if (slaveId < 1 || slaveId >= 4) return;

            for (int i = 0; i < blocklinkMaster.indexText.Length; i++)
                blocklinkMaster.indexText[i] = string.Empty;

            int count = blocklinkMaster.BlocklinkIndexCount();
            int slot = 0;

            // Set before sending, so answers without a DEVICE_POS entry still land in this
            // module's slot.
            devicePos = slaveId;
            //Slave positionieren
            for (int idx = 0; idx < count;)
            {
                // DEVICE_POS goes in slot 0 with the module number as its write value, ahead of
                // the module's own indexes; the break keeps it to one entry.
                if (blocklinkMaster.GetKennungList(idx) == "DEVICE_POS")
                {
                    blocklinkMaster.indexText[slot] = blocklinkMaster.GetKennungList(idx);
                    blocklinkMaster.writeValue[slot] = slaveId;
                    slot++;
                    break;
                }
                idx += (int)blocklinkMaster.GetIndexListCoilsNum();
            }

            // Then the module's identity, storage voltage, temperature and operating time, which
            // the Response_ handlers store per position.
            for (int idx = 0; idx < count;)
            {
                if (blocklinkMaster.GetKennungList(idx) == "DEVICE_ID" || blocklinkMaster.GetKennungList(idx) == "DEVICE_FW"
                  || blocklinkMaster.GetKennungList(idx) == "DEVICE_FA" || blocklinkMaster.GetKennungList(idx) == "DEVICE_SERIAL"
                  || blocklinkMaster.GetKennungList(idx) == "STORAGE_VOLTAGE"
                  || blocklinkMaster.GetKennungList(idx) == "TEMPERATURE" || blocklinkMaster.GetKennungList(idx) == "ELAPSED_OPERATING_TIME")
                {
                    blocklinkMaster.indexText[slot] = blocklinkMaster.GetKennungList(idx);
                    slot++;
                }
                idx += (int)blocklinkMaster.GetIndexListCoilsNum();
            }
        }

        /// <summary>
        /// IPC shutdown, delay and idle times of the main device.
        /// </summary>
        public void Prepare_getMasterIpcTimings()
        {
            for (int i = 0; i < blocklinkMaster.indexText.Length; i++)
                blocklinkMaster.indexText[i] = string.Empty;

            int count = blocklinkMaster.BlocklinkIndexCount();
            int slot = 0;

            devicePos = 0;
            for (int idx = 0; idx < count;)
            {
                if (blocklinkMaster.GetKennungList(idx) == "IPC_SHUT_DOWN_TIME" || blocklinkMaster.GetKennungList(idx) == "IPC_DELAY_TIME"
                 || blocklinkMaster.GetKennungList(idx) == "IPC_IDLE_TIME")
                {
                    blocklinkMaster.indexText[slot] = blocklinkMaster.GetKennungList(idx);
                    slot++;
                }
                idx += (int)blocklinkMaster.GetIndexListCoilsNum();
            }
        }

        /// <summary>
        /// Operating, buffer and lifetime counters of the main device.
        /// </summary>
        public void Prepare_getMasterTimings()
        {
            for (int i = 0; i < blocklinkMaster.indexText.Length; i++)
                blocklinkMaster.indexText[i] = string.Empty;

            int count = blocklinkMaster.BlocklinkIndexCount();
            int slot = 0;

            devicePos = 0;
            for (int idx = 0; idx < count;)
            {
                if (blocklinkMaster.GetKennungList(idx) == "ELAPSED_OPERATING_TIME" || blocklinkMaster.GetKennungList(idx) == "ELAPSED_BUFFER_TIME"
                 || blocklinkMaster.GetKennungList(idx) == "MIN_BUFFER_TIME" || blocklinkMaster.GetKennungList(idx) == "MAX_BUFFER_TIME"
                 || blocklinkMaster.GetKennungList(idx) == "CONSTANT_CURRENT_BUFFER_TIME"
                 || blocklinkMaster.GetKennungList(idx) == "REMAINING_BUFFER_TIME"
                 || blocklinkMaster.GetKennungList(idx) == "REMAINING_LIFE_TIME"
                 || blocklinkMaster.GetKennungList(idx) == "REMAINING_COOL_DOWN_TIME"
                 || blocklinkMaster.GetKennungList(idx) == "MAX_LIFE_TIME")
                {
                    blocklinkMaster.indexText[slot] = blocklinkMaster.GetKennungList(idx);
                    slot++;
                }
                idx += (int)blocklinkMaster.GetIndexListCoilsNum();
            }
        }

        /// <summary>
        /// Builds a write frame from the pending SendToDevice lists. An import write is let through
        /// once and its flag consumed; otherwise only specialist or develop mode may write, and an
        /// early return leaves the previous frame in the slots.
        /// </summary>
        public void Prepare_setValueToDevice()
        {
            if (Config.loadImportDataActiv)
            {
                Config.loadImportDataActiv = false;
            }
            else
            {
                if (!Config.specialistMode
                  && !Config.developMode) return;
            }


            for (int i = 0; i < blocklinkMaster.indexText.Length; i++)
                blocklinkMaster.indexText[i] = string.Empty;

            int count = blocklinkMaster.BlocklinkIndexCount();
            int slot = 0;

            // For a module above 0, DEVICE_POS is placed first with that number so the following
            // writes reach it, and devicePos matches it for the answers.
            devicePos = SendToDevice.deviceNum;
            if (SendToDevice.deviceNum > 0)
            {
                for (int idx = 0; idx < count;)
                {
                    if (blocklinkMaster.GetKennungList(idx) == "DEVICE_POS")
                    {
                        blocklinkMaster.indexText[slot] = blocklinkMaster.GetKennungList(idx);
                        blocklinkMaster.writeValue[slot] = SendToDevice.deviceNum;
                        slot++;
                    }
                    idx += (int)blocklinkMaster.GetIndexListCoilsNum();
                }
            }

            // Commands are matched against the index list, so slots follow the list's order, names
            // missing from it are dropped, and a name queued twice fills two slots; for example, B
            // then A queued where the list has A before B gives slots A, B. The length check keeps
            // slot inside indexText.
            for (int idx = 0; idx < count;)
            {
                string cmd = blocklinkMaster.GetKennungList(idx);
                for (int i = 0; i < SendToDevice.newCmd.Count; i++)
                {
                    if (cmd == SendToDevice.newCmd[i] && slot < blocklinkMaster.indexText.Length)
                    {
                        blocklinkMaster.indexText[slot] = cmd;
                        blocklinkMaster.writeValue[slot] = SendToDevice.newValue[i];
                        slot++;
                    }
                }
                idx += (int)blocklinkMaster.GetIndexListCoilsNum();
            }

            // With no slot filled, indexText stays empty and SendData sends nothing this tick;
            // otherwise the queued config bytes and Set_writeCMD are applied for this frame.
            if (slot > 0)
            {
                blocklinkMaster.Set_Conftig1((byte)SendToDevice.configByte1);
                blocklinkMaster.Set_Conftig2((byte)SendToDevice.configByte2);
                blocklinkMaster.Set_writeCMD();
            }
        }

        /// <summary>
        /// Drops the pending write request so it is not sent later.
        /// </summary>
        private void ClearNewParameterFrame()
        {
            SendToDevice.newCmd.Clear();
            SendToDevice.newValue.Clear();
            SendToDevice.configByte1 = 0;
            SendToDevice.configByte2 = 0;
            SendToDevice.deviceNum = 0;
        }


        /// <summary>
        /// Prepares one frame per call, except while the port is busy, and moves the state one step
        /// on.
        /// </summary>
        private void PrepareBlocklinkTelegramm()
        {
            // While the port is busy nothing is prepared and the cycle restarts at identity with
            // writes blocked; SendData then sends the old slots again unless they are empty.
            if (blocklinkMaster.ComPortBusy())
            {
                allow_sendNewParameter = false;
                stateTelegram = StatesTelegram.getDeviceInformationFrame;
                return;
            }

            // No main device ID yet, or a port error count above 4, restarts at identity. This
            // runs before the write check, so a write queued meanwhile is discarded, not sent.
            if (ReceiveFromDevice.id[0].intVal == 0 || VisuBuffer.comPortError > 4)
            {
                allow_sendNewParameter = false;
                stateTelegram = StatesTelegram.getDeviceInformationFrame;
            }

            if (!allow_sendNewParameter)
            {
                ClearNewParameterFrame();
            }
            else if (SendToDevice.newCmd.Count > 0)
            {
                // A pending write takes the next turn only in specialist, develop or import mode;
                // otherwise it is discarded.
                if (Config.specialistMode
                 || Config.developMode
                 || Config.loadImportDataActiv)
                    stateTelegram = StatesTelegram.setValueToDevice;
                else
                    ClearNewParameterFrame();
            }

            // With two sub-modules a pass is current and voltage, messages, master timings, IPC
            // timings, parameters, slave 1, slave 2, then current and voltage again; the identity
            // step comes back only when the cycle is reset to it.
            switch (stateTelegram)
            {
                case StatesTelegram.getDeviceInformationFrame:
                case StatesTelegram.getSlavesExtraMessages:
                default:
                    Prepare_getDeviceInformationFrame();
                    stateTelegram = StatesTelegram.getCurrentAndVoltageFrame;
                    break;

                case StatesTelegram.getCurrentAndVoltageFrame:
                    Prepare_getCurrentAndVoltageFrame();
                    stateTelegram = StatesTelegram.getCurrentMessages;
                    break;

                case StatesTelegram.getCurrentMessages:
                    Prepare_getActiveMessages();
                    stateTelegram = StatesTelegram.getMasterTimings;
                    break;

                case StatesTelegram.getMasterTimings:
                    Prepare_getMasterTimings();
                    stateTelegram = StatesTelegram.getMasterIpcTimings;
                    break;

                case StatesTelegram.getMasterIpcTimings:
                    Prepare_getMasterIpcTimings();
                    stateTelegram = StatesTelegram.getParameterFrame;
                    break;

                case StatesTelegram.getParameterFrame:
                    Prepare_getParameterFrame();
                    stateTelegram = StatesTelegram.getSlavesCurrentMessages;
                    break;

                case StatesTelegram.getSlavesCurrentMessages:
                    Prepare_getSlavesCurrentMessages(nextSlaveId);
                    nextSlaveId++;
                    // After the last reported sub-module, or after module 3 (the last one the
                    // buffers hold), the cycle goes back to current and voltage without repeating
                    // identity, and writing is allowed from then on. With zero sub-modules, one
                    // slave step still runs for module 1.
                    if (nextSlaveId > ReceiveFromDevice.numberOfSubModules || nextSlaveId > 3)
                    {
                        nextSlaveId = 1;
                        stateTelegram = StatesTelegram.getCurrentAndVoltageFrame;
                        allow_sendNewParameter = true;
                    }
                    break;

                // After a write the parameter frame is read next, so the written values come back
                // before the slave steps and the rest of the cycle.
                case StatesTelegram.setValueToDevice:
                    Prepare_setValueToDevice();
                    ClearNewParameterFrame();
                    stateTelegram = StatesTelegram.getParameterFrame;
                    break;
            }
        }
    }
}
