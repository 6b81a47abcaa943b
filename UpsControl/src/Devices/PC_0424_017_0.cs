/*
 * Describes a device variant derived from CAP_UPS_Base. Before a firmware update it asks for a
 * charger shutdown once and then waits for the charger reading to fall below a threshold. It also
 * provides overload and restart tooltip texts built from the boost and fuse flags in
 * controlMessage, and label texts with fixed 100 A, 60 A and 44 A values. The constructor sets the
 * device folder and then calls InitDevice.
 */
using System.IO;
using UpsControl.Communication;
using UpsControl.Services;
using static UpsControl.Communication.RxToVisuAllocation;

namespace UpsControl.Devices
{
    class PC_0424_017_0 : CAP_UPS_Base
    {
        /// <summary>
        /// Replaces the static backup list with one device-0 entry taken from the current
        /// VisuBuffer selection.
        /// </summary>
        protected override void InitBackupBuffer()
        {
            Parameters.ToBackup.Clear();
            Parameters.ToBackup.Add(new UpsParametersBackup
            {
                newCmd = VisuBuffer.upsSelectedName,
                newValue = VisuBuffer.variantenValue,
                deviceNum = 0
            });
        }

        public PC_0424_017_0()
        {
            // The trailing segment already holds a backslash, and Path.Combine adds separators
            // only between segments.
            devicePath = Path.Combine("company", Config.companyName, "device\\PC_0424_017_0");
            InitDevice();
        }

        /// <summary>
        /// Remembers, between polls, that the shutdown request has already been sent.
        /// </summary>
        private bool startedPrepare = false;
        /// <summary>
        /// Meant to be polled repeatedly. The first call sends the shutdown request and returns
        /// false unless the reading is already low. Later calls return false until uCharger drops
        /// below 500. At that point the flag is reset and the result is the absence of an
        /// input-voltage error.
        /// </summary>
        public override bool ReadyForFwUpdate()
        {
            if (startedPrepare == false)
            {
                startedPrepare = true;
                TxPrepare.ChargerShutdown_PC04();
            }
            // Resetting the flag here lets the next preparation send the shutdown request again.
            if (ReceiveFromDevice.uCharger.intVal < 500)
            {
                startedPrepare = false;
                return !eventMessage.InputVoltageError;
            }
            // While the reading stays at 500 or above, the request is not sent again.
            return false;
        }

        /// <summary>
        /// Maps the two boost flags onto four texts: both on gives two timings, top boost only
        /// gives 50ms, power boost only gives 5s, and neither gives ∞.
        /// </summary>
        protected override string OverloadToolTipsText()
        {
            if (controlMessage.enable_topBoostMode)
            {
                if (controlMessage.enable_powerBoostMode)
                {
                    return "t1 = 50ms \nt2 = 5s";
                }
                else
                {
                    return "t1 = 50ms";
                }
            }
            else
            {
                if (controlMessage.enable_powerBoostMode)
                {
                    return "t1 = 5s";
                }
                else
                {
                    return "∞";
                }
            }
        }

        /// <summary>
        /// Fuse mode returns a single t1 timing. Otherwise the same t1 is returned with an added t2
        /// = 20s. For example, power boost alone in hiccup mode gives "t1 = 5s \nt2 = 20s".
        /// </summary>
        protected override string RestartToolTipsText()
        {
            if (controlMessage.fuseMode)
            {
                // The non-short-circuit & evaluates both flags, which gives the same result as &&
                // for these bools.
                if (controlMessage.enable_topBoostMode & controlMessage.enable_powerBoostMode)
                {
                    return "t1 = 5s + 50ms";
                }
                else if (controlMessage.enable_topBoostMode)
                {
                    return "t1 = 50ms";
                }
                else { return "t1 = 5s"; }
            }
            else
            {
                if (controlMessage.enable_topBoostMode & controlMessage.enable_powerBoostMode)
                {
                    return "t1 = 5s + 50ms \nt2 = 20s";
                }
                else if (controlMessage.enable_topBoostMode)
                {
                     return "t1 = 50ms \nt2 = 20s";
                }
                else { return "t1 = 5s \nt2 = 20s"; }
            }
        }

        /// <summary>
        /// Each label is the localized prefix for the active language plus a fixed current value.
        /// </summary>
        protected override string SetTopBoostLabel() { return AppData.languageItem[Config.langaugeActive].topBoost + " 100 A"; }
        protected override string SetPowerBoostLabel() { return AppData.languageItem[Config.langaugeActive].powerBoost + " 60 A"; }
        protected override string SetOverCurrentLabel() { return AppData.languageItem[Config.langaugeActive].overloadBehavior_legend_over_current + " 44 A"; }
    }
}
