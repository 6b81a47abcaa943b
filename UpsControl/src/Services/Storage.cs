using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace UpsControl.Services
{
    /// <summary>
    /// Keeps the user settings and a parameter set as JSON: settings.json in the working folder
    /// (beside eventexport.csv) holds the imported set FromBackupCopy, an export holds the device
    /// parameters ToBackup.
    /// </summary>
    public class Storage
    {
        private const string settingsFileName = "settings.json";

        /// <summary>
        /// Every member must be present (and not null) in a file, so a file that is no settings
        /// file of this program does not parse.
        /// </summary>
        [JsonObject(ItemRequired = Required.Always)]
        private class SettingsFile
        {
            public int langaugeActive;
            public string temperatureUnitActive;
            public bool appOpenAsMaximized;
            public bool appCloseMessage;
            public bool denyAppClosing;
            public bool switchToStatusPage;
            public bool loadImportDataByStart;
            public string comPort;
            public bool[] runProgramActiv;
            public uint[] runProgramEvents;
            public uint[] runProgramDelay;
            public string[] runProgramPath;
            public string specialistMode_password;
            public bool pcShutdown;
            public bool pcFastStart;
            public List<UpsParametersBackup> parameters;
        }

        private static string SettingsPath => Path.Combine(Environment.CurrentDirectory, settingsFileName);

        public void SaveParameters()
        {
            Write(SettingsPath, Parameters.FromBackupCopy);
        }

        /// <summary>
        /// Start-up load; without a readable settings file the defaults stay.
        /// </summary>
        public void LoadParameters()
        {
            SettingsFile settings = Read(SettingsPath);
            if (settings != null)
            {
                Apply(settings);
            }
        }

        /// <summary>
        /// Writes a new file into the folder AppData.exportAppParameters, named like the event
        /// export with its time.
        /// </summary>
        public void ExportAppParameters()
        {
            string fileName = "parameterexport_" + DateTime.Now.ToString("yyyyMMdd_HHmmss") + ".json";
            Write(Path.Combine(AppData.exportAppParameters, fileName), Parameters.ToBackup);
        }

        /// <summary>
        /// Takes the file AppData.importAppParameters only if it is an export of this program: all
        /// settings and a parameter list whose entry 0 is a device record (name and id of the
        /// device table). Otherwise nothing changes.
        /// </summary>
        public void LoadAndVerifyParameters()
        {
            SettingsFile settings = Read(AppData.importAppParameters);
            if (settings == null || settings.parameters.Count == 0 ||
                Block_UpsDevices.GetDeviceInfo(settings.parameters[0].newValue, Block_UpsDevices.DEVICE_NAME) != settings.parameters[0].newCmd)
            {
                return;
            }

            // Loading the imported set at start is this PC's choice, not the file's.
            settings.loadImportDataByStart = Config.loadImportDataByStart;
            Apply(settings);
            SaveParameters();
        }

        private static void Write(string path, List<UpsParametersBackup> parameters)
        {
            SettingsFile settings = new SettingsFile
            {
                langaugeActive = Config.langaugeActive,
                temperatureUnitActive = Config.temperatureUnitActive,
                appOpenAsMaximized = Config.appOpenAsMaximized,
                appCloseMessage = Config.appCloseMessage,
                denyAppClosing = Config.denyAppClosing,
                switchToStatusPage = Config.switchToStatusPage,
                loadImportDataByStart = Config.loadImportDataByStart,
                comPort = Config.comPort,
                runProgramActiv = Config.runProgramActiv,
                runProgramEvents = Config.runProgramEvents,
                runProgramDelay = Config.runProgramDelay,
                runProgramPath = Config.runProgramPath,
                specialistMode_password = Config.specialistMode_password,
                pcShutdown = VisuBuffer.pcShutdown,
                pcFastStart = VisuBuffer.pcFastStart,
                parameters = parameters
            };
            File.WriteAllText(path, JsonConvert.SerializeObject(settings, Formatting.Indented));
        }

        /// <summary>
        /// null when the file is missing or unreadable or is no settings file.
        /// </summary>
        private static SettingsFile Read(string path)
        {
            try
            {
                return JsonConvert.DeserializeObject<SettingsFile>(File.ReadAllText(path));
            }
            catch
            {
                return null;
            }
        }

        private static void Apply(SettingsFile settings)
        {
            Config.langaugeActive = settings.langaugeActive;
            Config.temperatureUnitActive = settings.temperatureUnitActive;
            Config.appOpenAsMaximized = settings.appOpenAsMaximized;
            Config.appCloseMessage = settings.appCloseMessage;
            Config.denyAppClosing = settings.denyAppClosing;
            Config.switchToStatusPage = settings.switchToStatusPage;
            Config.loadImportDataByStart = settings.loadImportDataByStart;
            Config.comPort = settings.comPort;
            Config.runProgramActiv = settings.runProgramActiv;
            Config.runProgramEvents = settings.runProgramEvents;
            Config.runProgramDelay = settings.runProgramDelay;
            Config.runProgramPath = settings.runProgramPath;
            Config.specialistMode_password = settings.specialistMode_password;
            VisuBuffer.pcShutdown = settings.pcShutdown;
            VisuBuffer.pcFastStart = settings.pcFastStart;
            Parameters.FromBackupCopy = settings.parameters;
        }
    }
}
