/*
 * Turns user edits into queued device commands. Each setter appends a command name to
 * SendToDevice.newCmd and its value to SendToDevice.newValue, sets SendToDevice.deviceNum, mirrors
 * the value into the received-side state and the backup via Set_txValue_toRxValue, and ends with
 * SetStoreData. The two lists must stay the same length, since values are matched to commands by
 * position. deviceNum is a single field for the whole queue, so the last setter called decides it
 * for every pending command. SendAndCleanupBackupParameters replays stored backup entries, one per
 * call, through the same queue.
 */
using Communication;
using System;
using System.Collections.Generic;
using UpsControl.Communication.BlockLink;

namespace UpsControl.Communication
{
    public class TxPrepare
    {
        private readonly static UpsCommunication upsCommunication = new UpsCommunication(); //needed for checkIsNewParameter

        private static void Set_txValue_toRxValue(string cmd, uint value)
        {
            CommonUpsClass.Prepare_newParametersForBackup(cmd, value); //needed for backup
            upsCommunication.GetAbsoluteValues(0, cmd, value); //make automatically an update from tx value to rx value -> no need of rx parameters
        }


        /// <summary>
        /// Queues a DEVICE_STORE_DATA entry with value 0 and ORs 0x14 into configByte1. Every
        /// setter below calls it, so each edit queues its own store entry.
        /// </summary>
        public static void SetStoreData()
        {
            SendToDevice.newCmd.Add("DEVICE_STORE_DATA");
            SendToDevice.newValue.Add(0);
            SendToDevice.configByte1 |= 0x14;
        }

        public static void SendCommandFrame(string blCommand, uint val, uint deviceAdr)
        {
            SendToDevice.newCmd.Add(blCommand);
            // Values above 65535 make Convert.ToUInt16 throw OverflowException.
            SendToDevice.newValue.Add(Convert.ToUInt16(val));
            SendToDevice.deviceNum = deviceAdr;
        }

        public static void SendAndCleanupBackupParameters()
        {
            if(Parameters.FromBackup.Count < 1)
            {
                return; //no backup values
            }
            if(UpsCommunication.allow_sendNewParameter == false)       
            {
                return;// no free space for changing backup values
            }
            List<int> numsToClean = new();
            int cyclePosNum = 0;
            int maxCyclePosNums = 1;//only one parameter for one cycle to save the data

            // Index 0 is never sent or removed here. At most maxCyclePosNums entries go out per
            // call, so only FromBackup[1] is sent.
            for (int i = 1; (i < Parameters.FromBackup.Count) && (cyclePosNum < maxCyclePosNums); i++)
            {
                UpsParametersBackup backupParam = Parameters.FromBackup[i];
                SendCommandFrame(backupParam.newCmd, backupParam.newValue, backupParam.deviceNum);
                cyclePosNum++;
                numsToClean.Add(i);
            }
            
            // Queued even when the loop sent nothing, which happens when FromBackup holds only
            // entry 0.
            SetStoreData(); //store on memory to keep the data permanent
            
            // Removed from the highest index down, so no removal shifts an index still waiting to
            // be removed.
            for( int i = (numsToClean.Count - 1); i >= 0; i--)
            {
                Parameters.FromBackup.RemoveAt(numsToClean[i]); //clean up sended list
            }

            // With only entry 0 left nothing remains to replay. E.g. with 3 entries the first call
            // sends [1] and leaves 2; the next sends the former [2] and clears the list.
            if( Parameters.FromBackup.Count <= 1)
            {
                Parameters.FromBackup.Clear();
            }

            Config.loadImportDataActiv = true;
        }


        public static void ChargerShutdown_PC04()
        {
            // Clears the queue first, so any pending commands, store entries included, are dropped
            // and only DEVICE_SERIAL goes to device 1.
            SendToDevice.newCmd.Clear();
            SendToDevice.newValue.Clear();
            SendToDevice.newCmd.Add("DEVICE_SERIAL");
            SendToDevice.newValue.Add(ReceiveFromDevice.sn[0].intVal);
            SendToDevice.deviceNum = 1;               
        }

        public static void SetTurnOnCurrentLimit(string message)
        {
            SendToDevice.newCmd.Add("CURRENT_LIMIT_STARTUP");
            uint valU = Convert.ToUInt16(AppData.RemoveUnits(message));
            // Scaled by 100, so an input of 2 is sent as 200.
            valU *= 100;
            SendToDevice.newValue.Add(valU);
            SendToDevice.deviceNum = 0;
            Set_txValue_toRxValue("CURRENT_LIMIT_STARTUP", valU);
            SetStoreData();
        }

        public static void SetBufferModeThresholdVoltage(string message)
        {
            SendToDevice.newCmd.Add("BUFFER_MODE_THRESHOLD_VOLTAGE");

            // Voltage is sent in hundredths, e.g. "21.5V" gives 2150. Convert.ToUInt16 rounds, for
            // the sent and the backup value alike.
            double valD = Convert.ToDouble(AppData.RemoveUnits(message));
            valD *= 100.0;
            SendToDevice.newValue.Add(Convert.ToUInt16(valD));
            SendToDevice.deviceNum = 0;
            Set_txValue_toRxValue("BUFFER_MODE_THRESHOLD_VOLTAGE", Convert.ToUInt16(valD));
            SetStoreData();
        }

        public static void SetMaxBufferTime(string message)
        {
            SendToDevice.newCmd.Add("MAX_BUFFER_TIME");

            // No scaling here; Convert.ToUInt16 only rounds to a whole number, e.g. 12.6 becomes
            // 13.
            double valD = Convert.ToDouble(AppData.RemoveUnits(message));
            SendToDevice.newValue.Add(Convert.ToUInt16(valD));
            SendToDevice.deviceNum = 0;
            Set_txValue_toRxValue("MAX_BUFFER_TIME", Convert.ToUInt16(valD));
            SetStoreData();
        }

        public static void SetMinBufferTime(string message)
        {
            SendToDevice.newCmd.Add("MIN_BUFFER_TIME");

            double valD = Convert.ToDouble(AppData.RemoveUnits(message));
            SendToDevice.newValue.Add(Convert.ToUInt16(valD));
            SendToDevice.deviceNum = 0;
            Set_txValue_toRxValue("MIN_BUFFER_TIME", Convert.ToUInt16(valD));
            SetStoreData();
        }

        public static void SetChargeCurrentSettings(string message)
        {
            SendToDevice.newCmd.Add("CHARGE_CURRENT_SETTING");

            double valD = Convert.ToDouble(AppData.RemoveUnits(message));
            // Scaled by 100, so 1.25 becomes 125.
            valD *= 100.0;
            SendToDevice.newValue.Add(Convert.ToUInt16(valD));
            SendToDevice.deviceNum = 0;
            Set_txValue_toRxValue("CHARGE_CURRENT_SETTING", Convert.ToUInt16(valD));
            SetStoreData();
        }

        public static void SetDeepDischargeProtection(string message)
        {
            SendToDevice.newCmd.Add("DEEP_DISCHARGE_PROTECTION");

            double valD = Convert.ToDouble(AppData.RemoveUnits(message));
            valD *= 100.0;
            SendToDevice.newValue.Add(Convert.ToUInt16(valD));
            SendToDevice.deviceNum = 0;
            Set_txValue_toRxValue("DEEP_DISCHARGE_PROTECTION", Convert.ToUInt16(valD));
            SetStoreData();
        }

        public static void SetCellVoltage1(string message)
        {
            SendToDevice.newCmd.Add("CELL_VOLTAGE_1");

            double valD = Convert.ToDouble(AppData.RemoveUnits(message));
            valD *= 100.0;
            SendToDevice.newValue.Add(Convert.ToUInt16(valD));
            SendToDevice.deviceNum = 0;
            Set_txValue_toRxValue("CELL_VOLTAGE_1", Convert.ToUInt16(valD));
            SetStoreData();
        }

        public static void SetMaxChargeVoltage(string message)
        {
            SendToDevice.newCmd.Add("MAX_CHARGE_VOLTAGE");

            double valD = Convert.ToDouble(AppData.RemoveUnits(message));
            valD *= 100.0;
            SendToDevice.newValue.Add(Convert.ToUInt16(valD));
            SendToDevice.deviceNum = 0;
            Set_txValue_toRxValue("MAX_CHARGE_VOLTAGE", Convert.ToUInt16(valD));
            SetStoreData();
        }

        private static void SetRelayValue(string relayNmText, uint relayNm, int eventPos)
        {
            // Starts from the last received port value and sets or clears only the chosen event's
            // bit, so the other bits keep their received state. relayNm 0 to 2 picks the port, and
            // eventPos picks the event within it.
            ushort valU = Convert.ToUInt16(AppData.SetBit(ReceiveFromDevice.relayPort[(int)relayNm].intVal,
                VisuBuffer.relaySignal[(int)relayNm][eventPos].eventNm, VisuBuffer.relaySignal[(int)relayNm][eventPos].isChecked));

            // Unlike the other setters, an already queued command for this port has its value
            // replaced, so several clicks before sending collapse into one entry. IndexOf finds
            // the first match.
            int pos = SendToDevice.newCmd.IndexOf(relayNmText);
            if (pos >= 0)
            {
                SendToDevice.newValue[pos] = valU;
            }
            else
            {
                SendToDevice.newCmd.Add(relayNmText);
                SendToDevice.newValue.Add(valU);
            }

            SendToDevice.deviceNum = 0;
            Set_txValue_toRxValue(relayNmText, valU);
            // Still called on every click, so store entries pile up even when the port entry is
            // reused.
            SetStoreData();
        }

        public static void SetSignalRelayConfig14(uint eventPos)
        {
            SetRelayValue("PORT_14_CONFIG", 0, (int)eventPos);
        }

        public static void SetSignalRelayConfig24(uint eventPos)
        {
            SetRelayValue("PORT_24_CONFIG", 1, (int)eventPos);
        }

        public static void SetSignalRelayConfig34(uint eventPos)
        {
            SetRelayValue("PORT_34_CONFIG", 2, (int)eventPos);
        }

        public static void SetControlMessage(uint val)
        {
            // Written back first, so later bit edits in SetDeviceControlOverload and
            // SetDeviceControlIpc start from this value.
            ReceiveFromDevice.controlMessage.intVal = val;
            SendToDevice.newCmd.Add("CONTROL_MESSAGE");
            SendToDevice.newValue.Add(Convert.ToUInt16(val));
            SendToDevice.deviceNum = 0;
            Set_txValue_toRxValue("CONTROL_MESSAGE", Convert.ToUInt16(val));
            SetStoreData();
        }

        public static void SetDeviceControlOverload(int pos)
        {
            if (pos >= VisuBuffer.overloadCheckBox.Count)
            {
                return;
            }

            // A custom SetParameterFunction replaces the bit edit. If it returns false, nothing is
            // queued; if true, controlMessage is sent as it stands after that call.
            if (VisuBuffer.overloadCheckBox[pos].SetParameterFunction != null)
            {
                if (VisuBuffer.overloadCheckBox[pos].SetParameterFunction(pos) == false)
                {
                    return;
                }
            }
            else
            {
                ReceiveFromDevice.controlMessage.intVal = AppData.SetBit(ReceiveFromDevice.controlMessage.intVal, VisuBuffer.overloadCheckBox[pos].eventNm, VisuBuffer.overloadCheckBox[pos].isChecked);
            }
            
            SetControlMessage(ReceiveFromDevice.controlMessage.intVal);
        }

        public static void SetDeviceControlIpc()
        {
            // Always entry 0, so only the first ipc entry can be sent from here.
            int ipcPos = 0;//pos 0 is always front, pos 1 is rear only IPC1000 identified
            if (ipcPos >= VisuBuffer.ipc.Count)
            {
                return;
            }

            if (VisuBuffer.ipc[ipcPos].SetParameterFunction != null)
            {
                if (VisuBuffer.ipc[ipcPos].SetParameterFunction() == false)
                {
                    return;
                }
            }
            else
            {
                // The bit value comes from VisuBuffer.ipcMode, not from the entry's checked state
                // as in the overload case.
                ReceiveFromDevice.controlMessage.intVal = AppData.SetBit(ReceiveFromDevice.controlMessage.intVal, VisuBuffer.ipc[ipcPos].eventNm, VisuBuffer.ipcMode);
            }
            
            // Queues the same entry that SetControlMessage would, without writing controlMessage
            // back.
            SendToDevice.newCmd.Add("CONTROL_MESSAGE");
            SendToDevice.newValue.Add(Convert.ToUInt16(ReceiveFromDevice.controlMessage.intVal));
            SendToDevice.deviceNum = 0;
            Set_txValue_toRxValue("CONTROL_MESSAGE", Convert.ToUInt16(ReceiveFromDevice.controlMessage.intVal));
            SetStoreData();
        }

        public static void SetFactorySettings(string message)
        {
            SendToDevice.newCmd.Add("SET_FACTORY_SETTINGS");
            SendToDevice.newValue.Add(0xAAAA);
            SendToDevice.deviceNum = 0;
            SetStoreData();

            // All backup lists are cleared so old parameters are not replayed onto the reset
            // device; ToBackup keeps entry 0, the device record of InitBackupBuffer.
            Parameters.FromBackup.Clear();
            Parameters.FromBackupCopy.Clear();
            if (Parameters.ToBackup.Count > 1)
                Parameters.ToBackup.RemoveRange(1, Parameters.ToBackup.Count - 1);
            Config.loadImportDataByStart = false;
            AppData.saveNewParameters = AppData.systemStarted;// true after ups finished booting, ipc available if mode was changed to "1"
        }

        public static void SetIpcTiming(int ipcPos, uint timeVal)
        {
            // Positions above 2 return here. A negative position matches no case, leaves cmd empty
            // and is skipped below.
            if (ipcPos > 2)
                return;

            string cmd = string.Empty;
            switch (ipcPos) {
                case 0: ReceiveFromDevice.ipcDelayTime.intVal = timeVal; cmd = "IPC_DELAY_TIME"; break;
                case 1: ReceiveFromDevice.ipcShutdownTime.intVal = timeVal; cmd = "IPC_SHUT_DOWN_TIME"; break;
                case 2: ReceiveFromDevice.ipcIdleTime.intVal = timeVal; cmd = "IPC_IDLE_TIME"; break;
            }

            if (cmd != String.Empty)
            {
                // Here the backup and received values are updated before queuing. timeVal goes
                // into newValue without the UInt16 conversion the other setters use, so it is not
                // range-checked.
                Set_txValue_toRxValue(cmd, timeVal);
                SendToDevice.newCmd.Add(cmd);
                SendToDevice.newValue.Add(timeVal);
                SendToDevice.deviceNum = 0;
                SetStoreData();
            }
        }
    }
}
