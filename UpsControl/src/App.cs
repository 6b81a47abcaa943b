using System;
using System.CodeDom;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows;
using Application = System.Windows.Application;

namespace UpsControl
{
    public partial class App : Application
    {
        // Ein eindeutiger Name für das Mutex. Wenn zwei Instanzen unterschiedliche Namen haben,
        // kannst du sie parallel starten lassen.
        private static Mutex mutex;
        /// <summary>
        /// The Global prefix makes the mutex visible across all sessions, so only one copy runs per
        /// machine, not per user.
        /// </summary>
        private const string appName = "Global\\USBMonitoring";

        protected override void OnStartup(StartupEventArgs e)
        {
            // Versuche, das Mutex zu erstellen.
            // The initial ownership flag and createdNew tell the first instance apart; the static
            // field keeps the mutex alive for the whole process lifetime.
            mutex = new Mutex(true, appName, out bool createdNew);
            // A second instance hands focus to the first and exits before any window is created.
            if (!createdNew)
            {
                // Wenn das Mutex bereits existiert, ist die App schon gestartet.
                // Aktiviere die bestehende Instanz.
                ActivateRunningInstance();
                Shutdown();
                return;
            }

            // Wenn das Mutex neu erstellt wurde, fahre ansonsten fort.
            base.OnStartup(e);
        }

        // Bringt das vorhandene Fenster in den Vordergrund.
        private void ActivateRunningInstance()
        {
            Process currentProcess = Process.GetCurrentProcess();
            // Matches by process name, so a copy started from another path with the same exe name
            // also counts.
            foreach (Process process in Process.GetProcessesByName(currentProcess.ProcessName))
            {
                // Skips itself and processes without a main window, such as one still starting up.
                if (process.Id != currentProcess.Id && process.MainWindowHandle != IntPtr.Zero)
                {
                    // Bringe das Fenster in den Vordergrund
                    ShowWindow(process.MainWindowHandle, SW_RESTORE);
                    // ShowWindow with SW_RESTORE runs first so a minimised window is restored
                    // before it is brought forward.
                    SetForegroundWindow(process.MainWindowHandle);
                    return;
                }
            }
        }

        // Importiere die benötigten Funktionen aus user32.dll
        [DllImport("user32.dll")]
        private static extern bool SetForegroundWindow(IntPtr hWnd);
        [DllImport("user32.dll")]
        private static extern bool ShowWindow(IntPtr hWnd, int nCmdShow);
        /// <summary>
        /// Win32 ShowWindow command that restores a minimised or maximised window.
        /// </summary>
        private const int SW_RESTORE = 9;
    }
}
