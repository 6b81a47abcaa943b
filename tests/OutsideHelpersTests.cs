/*
 * Tests two outside helpers by driving them through their static members and the shared AppData
 * state. The first covers the flasher's loader progress and the switch that turns the link off;
 * the second covers the service's version lookup and its fallback. Each test hooks counters onto
 * AppData events and runs the code. In finally it removes every handler, resets the static fields
 * it touched and deletes its temp file, so later tests start from defaults. WaitFor lets a test
 * await a result that arrives asynchronously.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using UpsControl.Configuration;
using UpsControl.FwUpdate;
using Xunit;

namespace UpsControl.Tests
{
    public class OutsideHelpersTests
    {
        /// <summary>
        /// Polls the condition every 20 ms until it holds or the given seconds have passed, then
        /// asserts it once more, so a timeout fails the test instead of returning quietly; with
        /// seconds 10 that is at most about 500 polls.
        /// </summary>
        internal static void WaitFor(Func<bool> condition, int seconds)
        {
            DateTime end = DateTime.Now.AddSeconds(seconds);
            while (!condition() && DateTime.Now < end)
            {
                Thread.Sleep(20);
            }
            Assert.True(condition());
        }

        /// <summary>
        /// Run_fwUpdate itself cannot run here: its state machine names the WPF MessageBox. So this
        /// drives the loader as Run_fwUpdate does, through the flasher's own members.
        /// </summary>
        [Fact]
        public void Flasher_ReportsTheLoadersProgressAndSwitchesTheLinkOff()
        {
            // Loads the language items only when none are present, so a run after another test
            // that already loaded them skips the reload.
            if (AppData.languageItem.Count == 0)
            {
                Language.LoadAll();
            }
            string file = Path.GetTempFileName();
            // A 3000-byte file of zeros serves as the image the loader is given.
            File.WriteAllBytes(file, new byte[3000]);
            var progress = new List<int>();
            int linkOffEvents = 0;
            Action<bool> linkOff = v => linkOffEvents++;
            // The status text itself is ignored; each call records VisuBuffer.fwUpdateStatus at
            // that moment, so progress collects the percentages seen during loading.
            Stm32Flasher.DelegateFunctionText recordProgress = text => progress.Add(VisuBuffer.fwUpdateStatus);
            Stm32Flasher flasher = new Stm32Flasher();
            Stm32Flasher.FlashLoaderStatusText += recordProgress;
            AppData.BlockLinkOffEvent += linkOff;
            try
            {
                // The native loader keeps the callback that the constructor handed over.
                GC.Collect();
                // Forcing a full collection and running finalizers before flashing means the flash
                // below only passes if the callback handed over in the constructor is still alive.
                GC.WaitForPendingFinalizers();

                Stm32Flasher.Flash_blockDevice(file, 0);
                // The highest recorded status must be 100, meaning the loader reported completion.
                Assert.Equal(100, progress.Max());

                // SwitchBlockLinkOff must both set AppData.setBlockLinkOff and raise
                // BlockLinkOffEvent exactly once.
                Stm32Flasher.SwitchBlockLinkOff();
                Assert.True(AppData.setBlockLinkOff);
                Assert.Equal(1, linkOffEvents);
            }
            finally
            {
                Stm32Flasher.FlashLoaderStatusText -= recordProgress;
                // The flasher's own handler is removed as well, so later status texts in other
                // tests do not reach it.
                Stm32Flasher.FlashLoaderStatusText -= flasher.ShowNewFlashStatusMessage;
                AppData.BlockLinkOffEvent -= linkOff;
                AppData.setBlockLinkOff = false;
                VisuBuffer.fwUpdateStatus = 0;
                File.Delete(file);
            }
        }

        [Fact]
        public void LoadDllVersion_ShowsTheServiceVersionsOrTheFallback()
        {
            // ServiceExePath is static, so the original value is saved here and restored in
            // finally.
            string savedPath = IpcShutdownService.Service.ServiceExePath;
            string exe = Path.GetTempFileName();
            int versionEvents = 0, dotNetEvents = 0;
            Action<string> version = v => versionEvents++;
            Action<string> dotNet = v => dotNetEvents++;
            AppData.IpcShutdownService_versionEvent += version;
            AppData.IpcShutdownService_dotNetVersionEvent += dotNet;
            try
            {
                // With a path to a file that does not exist, constructing the service must leave
                // the version empty and raise no version event.
                IpcShutdownService.Service.ServiceExePath = Path.Combine(Path.GetTempPath(), "missing.exe");
                IpcShutdownService.Service service = new IpcShutdownService.Service();
                Assert.Equal((string.Empty, 0), (AppData.ipcShutdownService_version, versionEvents));

                IpcShutdownService.Service.ServiceExePath = exe;
                // With VersionServer running, LoadDllVersion delivers its result asynchronously;
                // the test waits for "Version: " plus the server assembly's version, and the
                // framework string must name the running runtime.
                IpcShutdownService.VersionServer.Start();
                service.LoadDllVersion();
                string served = typeof(IpcShutdownService.VersionServer).Assembly.GetName().Version.ToString();
                WaitFor(() => AppData.ipcShutdownService_version == "Version: " + served, 10);
                Assert.Equal("Framework-Version: " + RuntimeInformation.FrameworkDescription, AppData.ipcShutdownService_dotNetVersion);
                Assert.True(versionEvents > 0 && dotNetEvents > 0);

                // Once the server is stopped, the test expects the fallback strings "Version:
                // 1.02" and ".NET Framework 4.8".
                IpcShutdownService.VersionServer.Stop();
                service.LoadDllVersion();
                WaitFor(() => AppData.ipcShutdownService_version == "Version: 1.02", 10);
                Assert.Equal("Framework-Version: .NET Framework 4.8", AppData.ipcShutdownService_dotNetVersion);
            }
            finally
            {
                IpcShutdownService.VersionServer.Stop();
                IpcShutdownService.Service.ServiceExePath = savedPath;
                AppData.IpcShutdownService_versionEvent -= version;
                AppData.IpcShutdownService_dotNetVersionEvent -= dotNet;
                // Both version strings are cleared so a later test does not see this test's
                // result.
                AppData.ipcShutdownService_version = AppData.ipcShutdownService_dotNetVersion = string.Empty;
                File.Delete(exe);
            }
        }
    }
}
