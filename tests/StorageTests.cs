/*
 * Tests the settings storage: saving and loading settings, exporting and importing a device's
 * parameters, a factory reset, and refusing files that are not exports. Each test runs with a
 * fresh temp directory as the current directory, and settings.json and the export folder are
 * looked for there. The constructor resets the static Config, VisuBuffer, Parameters and AppData
 * fields, and Dispose restores the directory and resets them again. SetEverySetting and
 * AssertEverySetting pair non-default values with their checks, so a round trip that drops any
 * field fails. A second class checks that a tick with no device leaves the symbol images empty.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UpsControl.Services;
using Xunit;

namespace UpsControl.Tests
{
    public class StorageTests : IDisposable
    {
        /// <summary>
        /// Saved so that Dispose can restore the process-wide current directory.
        /// </summary>
        private readonly string savedDirectory = Environment.CurrentDirectory;
        private readonly string tempDirectory = Directory.CreateTempSubdirectory("upscontrol").FullName;

        public StorageTests()
        {
            // State is reset before the directory changes, so a test starts from defaults even if
            // an earlier test left values behind.
            ResetState();
            Environment.CurrentDirectory = tempDirectory;
        }

        public void Dispose()
        {
            Environment.CurrentDirectory = savedDirectory;
            Directory.Delete(tempDirectory, true);
            ResetState();
        }

        /// <summary>
        /// Array settings get maxRunProgram slots each, all false, zero or null.
        /// </summary>
        private static void ResetState()
        {
            Config.langaugeActive = 0;
            Config.temperatureUnitActive = "°C";
            Config.appOpenAsMaximized = false;
            Config.appCloseMessage = false;
            Config.denyAppClosing = false;
            Config.switchToStatusPage = false;
            Config.loadImportDataByStart = false;
            Config.comPort = string.Empty;
            Config.runProgramActiv = new bool[Config.maxRunProgram];
            Config.runProgramEvents = new uint[Config.maxRunProgram];
            Config.runProgramDelay = new uint[Config.maxRunProgram];
            Config.runProgramPath = new string[Config.maxRunProgram];
            Config.specialistMode_password = string.Empty;
            VisuBuffer.pcShutdown = false;
            VisuBuffer.pcFastStart = false;
            Parameters.FromBackupCopy = new List<UpsParametersBackup>();
            Parameters.ToBackup = new List<UpsParametersBackup>();
            AppData.exportAppParameters = string.Empty;
            AppData.importAppParameters = string.Empty;
        }

        /// <summary>
        /// Every value differs from its ResetState counterpart, for example language 3 against 0
        /// and °F against °C; the run-program arrays hold two entries, one active and one not with
        /// a null path.
        /// </summary>
        private static void SetEverySetting()
        {
            Config.langaugeActive = 3;
            Config.temperatureUnitActive = "°F";
            Config.appOpenAsMaximized = true;
            Config.appCloseMessage = true;
            Config.denyAppClosing = true;
            Config.switchToStatusPage = true;
            Config.loadImportDataByStart = true;
            Config.comPort = "/dev/pts/7";
            Config.runProgramActiv = new[] { true, false };
            Config.runProgramEvents = new uint[] { 0x05, 0x80 };
            Config.runProgramDelay = new uint[] { 30, 0 };
            Config.runProgramPath = new[] { "backup.cmd", null };
            Config.specialistMode_password = "secret";
            VisuBuffer.pcShutdown = true;
            VisuBuffer.pcFastStart = true;
        }

        private static void AssertEverySetting()
        {
            Assert.Equal(3, Config.langaugeActive);
            Assert.Equal("°F", Config.temperatureUnitActive);
            Assert.True(Config.appOpenAsMaximized && Config.appCloseMessage && Config.denyAppClosing);
            Assert.True(Config.switchToStatusPage && Config.loadImportDataByStart);
            Assert.Equal("/dev/pts/7", Config.comPort);
            Assert.Equal(new[] { true, false }, Config.runProgramActiv);
            Assert.Equal(new uint[] { 0x05, 0x80 }, Config.runProgramEvents);
            Assert.Equal(new uint[] { 30, 0 }, Config.runProgramDelay);
            Assert.Equal(new[] { "backup.cmd", null }, Config.runProgramPath);
            Assert.Equal("secret", Config.specialistMode_password);
            Assert.True(VisuBuffer.pcShutdown && VisuBuffer.pcFastStart);
        }

        /// <summary>
        /// Turns entries into (command, value, device number) tuples so that lists compare by
        /// value.
        /// </summary>
        private static List<(string, uint, uint)> Entries(List<UpsParametersBackup> list) =>
            list.Select(p => (p.newCmd, p.newValue, p.deviceNum)).ToList();

        /// <summary>
        /// Writes an export of a device record plus one parameter into the temp folder; returns
        /// its path.
        /// </summary>
        private string ExportDevice(string firstCmd, uint firstValue)
        {
            // The first entry stands in the device record slot that an import checks; the second
            // is an ordinary parameter. Both are on device 0.
            Parameters.ToBackup = new List<UpsParametersBackup>
            {
                new UpsParametersBackup { newCmd = firstCmd, newValue = firstValue, deviceNum = 0 },
                new UpsParametersBackup { newCmd = "MAX_BUFFER_TIME", newValue = 480, deviceNum = 0 }
            };
            // The folder is created relative to the temp current directory, and the absolute path
            // assigned next names the same folder.
            Directory.CreateDirectory("export");
            AppData.exportAppParameters = Path.Combine(tempDirectory, "export");
            new Storage().ExportAppParameters();
            // Single also asserts that the export produced exactly one file.
            return Directory.GetFiles(AppData.exportAppParameters).Single();
        }

        [Fact]
        public void SaveThenLoad_RestoresEverySettingAndTheImportedParameters()
        {
            SetEverySetting();
            Parameters.FromBackupCopy.Add(new UpsParametersBackup { newCmd = "PC-0424-017-0", newValue = 1 });
            new Storage().SaveParameters();
            // Resetting between save and load means the values checked afterwards can only have
            // come from the file.
            ResetState();

            new Storage().LoadParameters();

            AssertEverySetting();
            // The loaded entry carries device number 0 because deviceNum was never set when it was
            // added.
            Assert.Equal(new List<(string, uint, uint)> { ("PC-0424-017-0", 1, 0) }, Entries(Parameters.FromBackupCopy));
        }

        [Fact]
        public void Load_WithoutSettingsFile_KeepsDefaults()
        {
            // The temp directory is empty, so no settings file exists and the reset defaults must
            // stay.
            new Storage().LoadParameters();

            Assert.Equal(string.Empty, Config.comPort);
            Assert.Empty(Parameters.FromBackupCopy);
        }

        [Fact]
        public void ExportThenImport_RestoresSettingsAndParametersButKeepsTheLoadAtStartChoice()
        {
            SetEverySetting();
            // Exported as false, then set to true before the import; AssertEverySetting expects
            // true, so the import must keep the current choice rather than the exported one.
            Config.loadImportDataByStart = false;
            string file = ExportDevice("PC-0424-017-0", 1);
            List<(string, uint, uint)> exported = Entries(Parameters.ToBackup);
            ResetState();
            Config.loadImportDataByStart = true;

            AppData.importAppParameters = file;
            new Storage().LoadAndVerifyParameters();

            AssertEverySetting();
            Assert.Equal(exported, Entries(Parameters.FromBackupCopy));
            // An accepted import must also write settings.json into the current directory.
            Assert.True(File.Exists(Path.Combine(tempDirectory, "settings.json")));
        }

        [Fact]
        public void FactoryReset_KeepsTheDeviceRecordOnly()
        {
            ExportDevice("PC-0424-017-0", 1);

            // SetFactorySettings fills the static SendToDevice queues, so they are cleared here.
            // ToBackup must then keep only the device record and drop MAX_BUFFER_TIME.
            UpsControl.Communication.TxPrepare.SetFactorySettings(string.Empty);
            SendToDevice.newCmd.Clear();
            SendToDevice.newValue.Clear();
            SendToDevice.configByte1 = 0;

            Assert.Equal(new List<(string, uint, uint)> { ("PC-0424-017-0", 1, 0) }, Entries(Parameters.ToBackup));
        }

        [Theory]
        [InlineData("garbage")]
        [InlineData("entry 0 no device")]
        public void Import_OfNonExportFile_ChangesNothing(string kind)
        {
            SetEverySetting();
            // "entry 0 no device" puts MAX_BUFFER_TIME first, giving a well-formed export without
            // a device record; "garbage" then replaces the whole file with a single CSV-like
            // header line.
            string file = ExportDevice(kind == "entry 0 no device" ? "MAX_BUFFER_TIME" : "PC-0424-017-0", 1);
            if (kind == "garbage")
            {
                File.WriteAllText(file, "Name,Datum,Uhrzeit,Ereignis");
            }
            ResetState();
            // An earlier imported entry that must survive the refused import unchanged.
            Parameters.FromBackupCopy.Add(new UpsParametersBackup { newCmd = "PCC-0524-100-0U", newValue = 5 });

            AppData.importAppParameters = file;
            new Storage().LoadAndVerifyParameters();

            // Every check expects the ResetState values, and no settings.json may have been
            // written.
            Assert.Equal(0, Config.langaugeActive);
            Assert.Equal(string.Empty, Config.comPort);
            Assert.False(VisuBuffer.pcShutdown);
            Assert.Equal(new List<(string, uint, uint)> { ("PCC-0524-100-0U", 5, 0) }, Entries(Parameters.FromBackupCopy));
            Assert.False(File.Exists(Path.Combine(tempDirectory, "settings.json")));
        }
    }

    public class BlockUpsDevicesTests
    {
        [Fact]
        public void NoDeviceTick_LeavesEmptyValuesNotNull()
        {
            // As a UPS that disappears: the selection change resets the page, then ticks follow.
            VisuBuffer.storageSymbolImage[0] = "storage.gif";
            VisuBuffer.ResetVisu();

            // UpdateValues without a device must write empty strings, not null, into every symbol
            // image slot, including the one filled before ResetVisu.
            new Block_UpsDevices().UpdateValues();

            Assert.All(VisuBuffer.storageSymbolImage, image => Assert.Equal(string.Empty, image));
            Assert.All(VisuBuffer.deviceInfoSymbolImage, image => Assert.Equal(string.Empty, image));
        }
    }
}
