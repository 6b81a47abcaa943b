/*
 * Copies values received from the device into WPF controls; each method takes one control and does
 * nothing if it is not of the expected type. The ComboBox methods select the item whose text is
 * the received text plus a unit suffix. They remember the last received intVal in a static field,
 * so the selection is only touched when the device value changes. The TextBox methods write the
 * received text directly. All of them touch WPF controls, so they have to run on the control's UI
 * thread.
 */
using Communication;
using System;
using System.Windows;
using System.Windows.Controls;

namespace UpsControl.Communication
{
    public class RxToVisuAllocation
    {
        /// <summary>
        /// Last applied device values; they start at 0, so a device value of 0 triggers no
        /// selection until it has first been something else.
        /// </summary>
        private static uint turnOnCurrentLimit;
        private static uint bufferModeThresholdVoltage;
        private static uint chargeCurrentSettings;

        public static void GetTurnOnCurrentLimit(UIElement control)
        {
            ComboBox box = control as ComboBox;
            if ((box != null) && (box.Items.Count > 0))
            {
                if (turnOnCurrentLimit != ReceiveFromDevice.turnOnCurrentLimit.intVal)
                {
                    // Items.IndexOf matches by Equals, so an item must be a string built exactly
                    // as textVal + "A".
                    int pos = box.Items.IndexOf((ReceiveFromDevice.turnOnCurrentLimit.textVal + "A"));
                    if( pos >= 0)
                    {
                        box.SelectedIndex = pos;
                    }
                    // Cached even when no item matched, so an unmatched value is not retried until
                    // the device value changes.
                    turnOnCurrentLimit = ReceiveFromDevice.turnOnCurrentLimit.intVal;
                }
            }
        }

        public static void GetBufferModeThresholdVoltage(UIElement control)
        {
            ComboBox box = control as ComboBox;
            if ((box != null) && (box.Items.Count > 0))
            {
                if (bufferModeThresholdVoltage != ReceiveFromDevice.bufferModeThresholdVoltage.intVal)
                {
                    int pos = box.Items.IndexOf((ReceiveFromDevice.bufferModeThresholdVoltage.textVal + "V"));
                    if (pos >= 0)
                    {
                        box.SelectedIndex = pos;
                    }
                    bufferModeThresholdVoltage = ReceiveFromDevice.bufferModeThresholdVoltage.intVal;
                }
            }
        }

        public static void GetMaxBufferTime(UIElement control)
        {
            TextBox box = control as TextBox;
            if (box != null)
            {
                // The enabled state is refreshed on every call, independent of the text.
                box.IsEnabled = VisuBuffer.maxBufferTimeEnable;
                if (box.Text != ReceiveFromDevice.maxBufferTime.textVal)
                {
                    box.Text = ReceiveFromDevice.maxBufferTime.textVal;
                }
            }
        }

        public static void GetMinBufferTime(UIElement control)
        {
            TextBox box = control as TextBox;
            if (box != null)
            {
                if (box.Text != ReceiveFromDevice.minBufferTime.textVal)
                {
                    box.Text = ReceiveFromDevice.minBufferTime.textVal;
                }
            }
        }

        public static void GetChargeCurrentSettings(UIElement control)
        {
            ComboBox box = control as ComboBox;
            if ((box != null) && (box.Items.Count > 0))
            {
                if (chargeCurrentSettings != ReceiveFromDevice.chargeCurrentSettings.intVal)
                {
                    int pos = box.Items.IndexOf((ReceiveFromDevice.chargeCurrentSettings.textVal + "A"));
                    if( pos >= 0)
                    {
                        box.SelectedIndex = pos;
                    }
                    chargeCurrentSettings = ReceiveFromDevice.chargeCurrentSettings.intVal;
                }
            }
        }

        public static void GetChargeCurrentValue(UIElement control)
        {
            TextBox box = control as TextBox;
            if (box != null)
            {
                // Written on every call, unlike the time boxes, with a space before the unit.
                box.Text = ReceiveFromDevice.iCharger.textVal + " A";
            }
        }

        public static void GetChargeVoltageValue(UIElement control)
        {
            TextBox box = control as TextBox;
            if (box != null)
            {
                box.Text = ReceiveFromDevice.uCharger.textVal;
                // A value of zero shows the bare text with no unit.
                if(ReceiveFromDevice.uCharger.intVal > 0)
                {
                    box.Text += " V";
                }
            }
        }
    }
}
