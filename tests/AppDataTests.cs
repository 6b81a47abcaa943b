using System;
using System.Collections.Generic;
using Xunit;

namespace UpsControl.Tests
{
    public class AppDataTests
    {
        [Fact]
        public void EachValueRaisesItsEventWithTheNewValue()
        {
            var raised = new List<(string, object)>();
            Action<bool> save = v => raised.Add(("save", v));
            Action<bool> linkOff = v => raised.Add(("linkOff", v));
            Action<string> export = v => raised.Add(("export", v));
            Action<string> import = v => raised.Add(("import", v));
            Action<string> version = v => raised.Add(("version", v));
            Action<string> dotNet = v => raised.Add(("dotNet", v));
            AppData.SaveNewParametersEvent += save;
            AppData.BlockLinkOffEvent += linkOff;
            AppData.ExportAppParametersEvent += export;
            AppData.ImportAppParametersEvent += import;
            AppData.IpcShutdownService_versionEvent += version;
            AppData.IpcShutdownService_dotNetVersionEvent += dotNet;
            try
            {
                // Set to systemStarted: false during start-up saves nothing.
                AppData.saveNewParameters = false;
                AppData.saveNewParameters = true;
                AppData.setBlockLinkOff = !AppData.setBlockLinkOff;
                AppData.setBlockLinkOff = !AppData.setBlockLinkOff;
                AppData.exportAppParameters = "/tmp/export";
                AppData.importAppParameters = "/tmp/import.json";
                AppData.ipcShutdownService_version = "Version: 2.0";
                AppData.ipcShutdownService_dotNetVersion = "Framework-Version: .NET 8";

                Assert.Equal(new (string, object)[]
                {
                    ("save", true), ("linkOff", true), ("linkOff", false), ("export", "/tmp/export"),
                    ("import", "/tmp/import.json"), ("version", "Version: 2.0"), ("dotNet", "Framework-Version: .NET 8")
                }, raised);
            }
            finally
            {
                AppData.SaveNewParametersEvent -= save;
                AppData.BlockLinkOffEvent -= linkOff;
                AppData.ExportAppParametersEvent -= export;
                AppData.ImportAppParametersEvent -= import;
                AppData.IpcShutdownService_versionEvent -= version;
                AppData.IpcShutdownService_dotNetVersionEvent -= dotNet;
                AppData.saveNewParameters = false;
                AppData.setBlockLinkOff = false;
                AppData.exportAppParameters = AppData.importAppParameters = string.Empty;
                AppData.ipcShutdownService_version = AppData.ipcShutdownService_dotNetVersion = string.Empty;
            }
        }

        [Fact]
        public void Helpers_ConvertValuesAsTheirCallersUseThem()
        {
            Assert.Equal(0b1010u, AppData.SetBit(0b0010, 3, true));
            Assert.Equal(0x7FFFFFFFu, AppData.SetBit(0xFFFFFFFF, 31, false));

            Assert.Equal("21.5", AppData.RemoveUnits("21.5V"));
            Assert.Equal("480", AppData.RemoveUnits("480 min"));

            Assert.Equal("23.5 °C", AppData.TemperaturToCelsiusOrFahrenheit(23.5, "°C", false));
            Assert.Equal("-1.0 °C", AppData.TemperaturToCelsiusOrFahrenheit(1.0, "°C", true));
            Assert.Equal("74.3 °F", AppData.TemperaturToCelsiusOrFahrenheit(23.5, "°F", false));
            Assert.Equal("30.2 °F", AppData.TemperaturToCelsiusOrFahrenheit(1.0, "°F", true));

            Assert.Equal("Expected buffer time: 1:02:03", AppData.TimeConverter(3723, "Expected buffer time"));
            Assert.Equal("Expected buffer time: 0:00:59", AppData.TimeConverter(59, "Expected buffer time"));

            Assert.True(AppData.IsTextNumeric("0815"));
            Assert.False(AppData.IsTextNumeric("12a"));
        }
    }
}
