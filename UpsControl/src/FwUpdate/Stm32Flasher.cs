/*
 * Runs a firmware update through a native loader library and turns its progress text into values
 * that the UI reads. Run_fwUpdate checks the file and derives the port number from
 * VisuBuffer.comPortName. It then flips AppData.setBlockLinkOff to stop device traffic and calls
 * Flash_blockDevice on a worker task, trying up to three times. During flashing, the loader
 * reports text through the callback registered in the constructor. That text reaches
 * ShowNewFlashStatusMessage through the static FlashLoaderStatusText event, which writes messages
 * and a percent value into VisuBuffer. All results are left in VisuBuffer and AppData static
 * fields.
 */
using System;
using System.Threading.Tasks;
using System.Windows;
using Microsoft.Win32;
using UpsControl.Communication;
using System.Runtime.InteropServices;
using System.IO;
using System.IO.Ports;
using System.Linq;

namespace UpsControl.FwUpdate
{
    class Stm32Flasher
    {
        [DllImport("stm32FlashLoaderBlockDevice_x86Cpp.dll")]
        public static extern bool Flash_blockDevice(string flashFile, UInt32 comPortNum);

        [DllImport("stm32FlashLoaderBlockDevice_x86Cpp.dll")]
        public static extern int CppFlashLoaderStatusText(DelegateFunctionText flashStatusText);

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate void DelegateFunctionText(string flashStatusText);
        /// <summary>
        /// Static, so every constructed Stm32Flasher adds its own handler to the same event, and
        /// each handler receives every status message.
        /// </summary>
        public static event DelegateFunctionText FlashLoaderStatusText;

        public string flashFilePath = string.Empty;

        // Held for the flasher's life, as the native loader keeps calling it.
        private readonly DelegateFunctionText statusTextCallback = (string flashStatusText) => { FlashLoaderStatusText?.Invoke(flashStatusText); };

        public Stm32Flasher()
        {
            // The callback is handed to the native loader here, so progress text can reach the
            // event during any later Flash_blockDevice call.
            CppFlashLoaderStatusText(statusTextCallback);
            FlashLoaderStatusText += ShowNewFlashStatusMessage;
        }

        public void ShowNewFlashStatusMessage(string text)
        {
            string message = "Updating firmware ";
            message += text;
            // The raw text is always shown, numeric or not. The percent value and the second text
            // are only touched below.
            VisuBuffer.fwUpdate_Text = message;

            // Only non-blank text accepted by IsTextNumeric counts as progress. For example, "42"
            // sets fwUpdateStatus to 42 and fwUpdate_Text2 to "Updating firmware 42% " plus a
            // newline and the localized message. Any other text resets the status to 0.
            if ((AppData.IsTextNumeric(text) == true) && (string.IsNullOrWhiteSpace(text) == false))
            {
                // Only the digit characters are kept before Convert.ToInt16 parses them.
                int value = Convert.ToInt16(new string(text.Where(char.IsDigit).ToArray()));
                VisuBuffer.fwUpdateStatus = value >= 0 ? value : 0;

                message += "% ";
                message = message + "\n" + AppData.languageItem[Config.langaugeActive].fwUpdate_message2;
                VisuBuffer.fwUpdate_Text2 = message;
            }
            else
            {
                VisuBuffer.fwUpdateStatus = 0;
            }
        }

        public static void SwitchBlockLinkOff()
        {
            // Flips rather than sets the flag. Run_fwUpdate calls this once before flashing and
            // again after each failed attempt, so the number of calls decides the final state.
            AppData.setBlockLinkOff = !AppData.setBlockLinkOff;
        }

        private int GetComPortNumberFromText(string comPortText)
        {
            // The prefix check is case-sensitive: "COM7" gives 7, while "com7", "COMx" or an empty
            // name give -1.
            if (comPortText.StartsWith("COM"))
            {
                string numberPart = comPortText.Substring("COM".Length);
                if (int.TryParse(numberPart, out int comPortNumber))
                {
                    return comPortNumber;
                }
            }

            return -1;
        }

        /// <summary>
        /// async void: exceptions after the first await are not observable by the caller. Up to 3
        /// attempts; a missing file only ends the update display that the click started.
        /// </summary>
        public async void Run_fwUpdate(string filepath)
        {
            // Attempts left. A success sets this to 0 to end the loop early.
            int flashCount = 3;
            int portNumber = 0;

            flashFilePath = filepath;

            if (File.Exists(flashFilePath) == false)
            {
                VisuBuffer.fwUpdate_isRunning = false;
                return;
            }

            VisuBuffer.fwUpdate_isRunning = true;

            portNumber = GetComPortNumberFromText(VisuBuffer.comPortName);
            // Any port number below 1, including the -1 for unparsable names, is passed to the
            // loader as 0.
            if (portNumber < 1)
            {
                portNumber = 0;
            }

            SwitchBlockLinkOff();    // Disable device communication

            while (flashCount > 0)
            {
                await Task.Delay(1000);

                try
                {
                    // The blocking native call runs on the thread pool so the UI thread keeps
                    // running. Execution continues after the await once it returns.
                    bool flashOk = await Task.Run(() => Flash_blockDevice(flashFilePath, (UInt32)portNumber));

                    if (flashOk == true)
                    {
                        // Zeroed before the message is built, so a success message ends in " 0".
                        flashCount = 0;
                        ShowNewFlashStatusMessage(flashFilePath + " Product update OK " + flashCount.ToString());
                    }
                    else
                    {
                        // After a failed attempt: wait 2 s, flip the link flag, then wait 1 s more
                        // on top of the 1 s delay at the loop start.
                        flashCount--;

                        await Task.Delay(2000);

                        SwitchBlockLinkOff();

                        await Task.Delay(1000);
                    }                  
                }
                catch (Exception ex)
                {
                    flashCount--;

                    // A message box is shown for each attempt that throws, so up to three can
                    // appear.
                    MessageBox.Show($"Fehler beim Flashen: {ex.Message}");
                    ShowNewFlashStatusMessage(flashFilePath + " Fehler beim Flashen: " + ex.Message + " " + flashCount.ToString());

                    SwitchBlockLinkOff();

                    await Task.Delay(1000);
                }
            }

            // Reached after success or after all attempts are used up; both cases end the update
            // display and clear the stored file path.
            VisuBuffer.fwUpdate_isRunning = false;
            VisuBuffer.flashFilePath = string.Empty;
        }
    }
}
