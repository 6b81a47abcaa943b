/*
 * Keeps the most recent device readings in static fields that any part of the program can read,
 * each held as an RxBuffer that pairs a number with its text. Buffer_Init must run first: it gives
 * the per-module arrays their fixed sizes and then calls ClearData. ClearData sets every reading
 * back to its default, zero and a null text, and sets numberOfSubModules to zero. It does nothing
 * at all while VisuBuffer.offlineMode is true.
 */
using System;
using System.Reflection.Metadata;
using System.Windows;
using System.Windows.Controls;

namespace UpsControl
{
    /// <summary>
    /// Static store for values read from the device, each kept as a number and as its text form.
    /// </summary>
    class ReceiveFromDevice
    {
        /// <summary>
        /// A value type, so each array slot and field holds its own copy. A new RxBuffer() has
        /// intVal 0 and textVal null, not an empty string, and that is what readers see after a
        /// clear.
        /// </summary>
        public struct RxBuffer
        {
            public uint intVal;
            public string textVal;
        }


        /// <summary>
        /// Groups two readings in one field. Its uCharger is separate storage from the static
        /// uCharger field, so writing one does not change the other.
        /// </summary>
        public struct Parameter
        {
            public RxBuffer uCharger;
            public RxBuffer uDeepDischarge;
        }

        /// <summary>
        /// The arrays start empty and only get their sizes in Buffer_Init, so indexing before that
        /// throws.
        /// </summary>
        public static RxBuffer[] id = new RxBuffer[0];
        public static RxBuffer[] fw = new RxBuffer[0];
        public static RxBuffer[] fa = new RxBuffer[0];
        public static RxBuffer[] sn = new RxBuffer[0];
        public static RxBuffer[] uStorage = new RxBuffer[0];
        public static RxBuffer[] temperatur = new RxBuffer[0];
        public static RxBuffer[] operatingHours = new RxBuffer[0];
        public static RxBuffer[] relayPort = new RxBuffer[0];
        public static RxBuffer[] remainingLifeTime = new RxBuffer[0];
        public static RxBuffer[] maxLifeTime = new RxBuffer[0];
        /// <summary>
        /// The single-value readings below are plain static struct fields, usable before
        /// Buffer_Init, and they start as default values.
        /// </summary>
        public static RxBuffer uin;
        public static RxBuffer uout;
        public static RxBuffer iout;
        public static RxBuffer turnOnCurrentLimit;
        public static RxBuffer bufferModeThresholdVoltage;
        public static RxBuffer maxBufferTime;
        public static RxBuffer minBufferTime;
        public static RxBuffer chargeCurrentSettings;
        public static RxBuffer cellVoltage1;
        public static RxBuffer cellVoltage2;
        public static RxBuffer iCharger;
        public static RxBuffer uCharger;
        public static Parameter parameter;
        public static RxBuffer eventMessage;
        public static RxBuffer statusMessage;
        /// <summary>
        /// A plain count rather than an RxBuffer, so it has no text form; ClearData sets it back to
        /// zero.
        /// </summary>
        public static uint numberOfSubModules = 0;
        public static RxBuffer poti;
        public static RxBuffer bufferOnMaxCurrentLimit;
        public static RxBuffer bufferOnCurrentLimit;
        public static RxBuffer stateOfCharge;
        public static RxBuffer constantCurrentBufferTime;
        public static RxBuffer remainingCurrentBufferTime;
        public static RxBuffer elapsedBufferTime;
        public static RxBuffer remainingCurrentBufferTimeLong;
        public static RxBuffer remainingCoolDownTime;
        public static RxBuffer ipcShutdownTime;
        public static RxBuffer ipcDelayTime;
        public static RxBuffer ipcIdleTime;
        public static RxBuffer controlMessage;

        /// <summary>
        /// Can be called again: Array.Resize keeps the entries already held, so the values are
        /// reset only by the ClearData call, and in offline mode they survive.
        /// </summary>
        public static void Buffer_Init()
        {
            // The per-module arrays hold four entries, one per module slot; relayPort holds three,
            // one per relay.
            Array.Resize(ref id, 4);
            Array.Resize(ref fw, 4);
            Array.Resize(ref sn, 4);
            Array.Resize(ref fa, 4);
            Array.Resize(ref temperatur, 4);
            Array.Resize(ref operatingHours, 4);
            Array.Resize(ref remainingLifeTime, 4);
            Array.Resize(ref maxLifeTime, 4);
            Array.Resize(ref uStorage, 4);
            Array.Resize(ref relayPort, 3);

            // Runs after the resize so the new slots start from default values.
            ClearData();
        }

        public static void ClearData()
        {
            // In offline mode the held readings stay untouched, so stored or shown data survives a
            // clear.
            if (VisuBuffer.offlineMode) { return; }

            // The length checks keep this safe for arrays that were never resized.
            for (int i = 0; i < 4; i++)
            {
                // The bound 4 must match the sizes set in Buffer_Init. A larger array would keep
                // stale values past index 3, and the length checks only guard smaller ones.
                if (i < id.Length) { id[i] = new RxBuffer(); }
                if (i < fw.Length) { fw[i] = new RxBuffer(); }
                if (i < fa.Length) { fa[i] = new RxBuffer(); }
                if (i < sn.Length) { sn[i] = new RxBuffer(); }
                if (i < temperatur.Length) { temperatur[i] = new RxBuffer(); }
                if (i < operatingHours.Length) { operatingHours[i] = new RxBuffer(); }
                if (i < remainingLifeTime.Length) { remainingLifeTime[i] = new RxBuffer(); }
                if (i < maxLifeTime.Length) { maxLifeTime[i] = new RxBuffer(); }
                if (i < uStorage.Length) { uStorage[i] = new RxBuffer(); }
            }
            // relayPort is cleared in its own loop because it has three slots, not four.
            for (int i = 0; i < 3; i++)
            {
                if (i < relayPort.Length) { relayPort[i] = new RxBuffer(); }
            }
            // From here each single-value field is overwritten with a fresh default. A field added
            // to the declarations needs its own line here, or it keeps its last reading across
            // clears.
            uin = new RxBuffer();
            uout = new RxBuffer();
            iout = new RxBuffer();
            iCharger = new RxBuffer();
            uCharger = new RxBuffer();
            // Resets both nested buffers of Parameter at once.
            parameter = new Parameter();
            eventMessage = new RxBuffer();
            statusMessage = new RxBuffer();
            poti = new RxBuffer();
            bufferOnMaxCurrentLimit = new RxBuffer();
            bufferOnCurrentLimit = new RxBuffer();
            stateOfCharge = new RxBuffer();
            constantCurrentBufferTime = new RxBuffer();
            remainingCurrentBufferTime = new RxBuffer();
            elapsedBufferTime = new RxBuffer();
            remainingCurrentBufferTimeLong = new RxBuffer();
            remainingCoolDownTime = new RxBuffer();
            numberOfSubModules = 0;
            turnOnCurrentLimit = new RxBuffer();
            bufferModeThresholdVoltage = new RxBuffer();
            maxBufferTime = new RxBuffer();
            minBufferTime = new RxBuffer();
            chargeCurrentSettings = new RxBuffer();
            cellVoltage1 = new RxBuffer();
            cellVoltage2 = new RxBuffer();
            ipcShutdownTime = new RxBuffer();
            ipcDelayTime = new RxBuffer();
            ipcIdleTime = new RxBuffer();
            controlMessage = new RxBuffer();
        }
    }
}
