/*
 * Builds the application's set of interface texts. LoadAll adds five LanguageStore values to the
 * shared AppData.languageItem collection, one each for English, German, Spanish, French and
 * Simplified Chinese. Each value fills the same named string fields with one language's wording. A
 * field name therefore works as the key for one piece of text, and the chosen entry decides the
 * language. LoadAll must run before any entry can be read from languageItem, because the entries
 * exist only after its Add calls, and it clears nothing before adding. The nested Languages enum
 * declares two named values beside them.
 */
using System;

namespace UpsControl.Configuration
{
    /// <summary>
    /// Holds no instance state. LoadAll is static, and the nested types are reached from outside as
    /// Language.LanguageStore and Language.Languages, so other code never needs a Language object
    /// to use them.
    /// </summary>
    public class Language
    {
        /// <summary>
        /// Makes five Add calls on AppData.languageItem, one per initializer below, in the order
        /// English, Deutsch, Español, Français and Simplified Chinese; that call order is the order
        /// in which the collection receives them. Nothing here clears the collection or looks for
        /// an entry already present, so what a second call leaves in languageItem depends on how
        /// that collection handles repeated adds. To add a language, copy one initializer block,
        /// set a new languageText and translate each value; the field names stay the same in every
        /// block.
        /// </summary>
        public static void LoadAll()
        {
            // English entry. In an object initializer, new LanguageStore() first zeroes the struct
            // and then each named field is assigned, so a field left out of the list stays null
            // rather than empty. Naming the same field twice in one initializer does not compile.
            // The order of names inside the braces is free: the German block lists
            // customBufferTime_Label before maxBufferTime_Label while this one does the reverse,
            // with the same result.
            AppData.languageItem.Add(new LanguageStore()
            {
                languageText = "English",

                textLanguage = "Language",
                textSettings = "Settings",
                textBackupFile = "Export",
                textTemperatureUnit = "Temperature unit",
                textTemperature = "Temperature",
                textStartUpsControlwithPcStart = "Start application automatically when booting up",
                textAutomaticDeviceScanning = "Automatically detect device",
                textComportLed = "Automatic",
                production = "Production",
                operation = "Operation",
                deviceInformation = "Device information",
                deviceName = "Device",
                fa = "Batch number (FA)",
                fw = "Firmware version",
                sn = "Serial",
                slaveID_extra_text = "0=UPS, 1=1.sub device ...",
                write_button_Text = "Write",
                slaveID_text = "Device number",
                charging = "Charging",
                discharging = "Discharging",
                operatingTime = "Operating time",
                operatingHours = "Operating hours",
                operatingWeeks = "Operating weeks",
                connect_toDevice = "Activate",
                disconnect_fromDevice = "Disconnect",
                connected = "Connected",
                disconnected = "Disconnected",
                noDeviceSelected = "No device selected",
                voltageText = "Voltage",
                storageVoltageText = "Max. Storage Voltage",
                storageCurrentText = "Max. Charge Current",
                storageVoltage = "Storage voltage",
                inputVoltage = "Input voltage",
                outputVoltage = "Output voltage",
                outputCurrent = "Output current",
                bufferTime_8hVDE_CheckBox_Label = "Max. 8h (VDE-4110)",
                programstart_activ = "Program start activate:",
                programstartDelay_label = "Delay",
                programstartPath_label = "Program path",
                programstartButtonBrowser_label = "Browse",
                programstartButtonTest_label = "Run test",
                noTemperatureTracking = "No temperature tracking",
                startProgramIfEventsOccurs = "Start Program if...",
                maintenanceMode = "Maintenance",
                input = "Input",
                output = "Output",
                storageOversizeWarning = "Storage oversize warning",
                ipcMode = "IPC mode",
                signal14_Name = " 14",
                signal24_Name = " 24",
                signal34_Name = " 34",
                redLedName = "Alarm",
                yellowLedName = "Charger/\nBat. mode",
                greenLedName = "DC OK",
                signalInverted_Label = "Output inverted",
                setParameterSettings_Label = "Application settings & device parameters",
                upsParameterExtra_Label = "Extra",
                setFactorySettings_Label = "Restore",
                setFactorySettings_MainLabel = "All factory settings",
                saveCustomSettings_Label = "Save",
                restoreCustomSettings_Label = "Import",
                applySetting_Label = "Save",
                signalSaveMode = "Save mode",
                signalMainOperation_Label = "Mains mode",
                signalBufferOperation_Label = "Buffer mode",
                signalInputVoltageLow_Label = "Input voltage is low",
                signalOutputVoltageLow_Label = "Output voltage is low",
                signalOutputCurrentHigh_Label = "Output current is high",
                signalOvercuurent_Label = "Over current",
                signalBufferModeNotPossible_Label = "Buffer mode not possible",
                signalOutputIsOff_Label = "Output is switched off",
                deepDischargeProtectionLabel = "Deep discharge protection",
                signalExchangeStorage_Label = "Exchange storage",
                signalIpcShutdown_Label = "IPC shutdown",
                signalPcShutdown_Label = "PC shutdown",
                signalStorageVoltageLow_Label = "Storage voltage very low",
                signalStorageLess85Percent_Label = "State of charge <85%",
                signalStateOfCharging_Label = "State of charge monitoring",
                stateOfChargingLowLevel_Label = "State of charge low level [%]",
                stateOfChargingHighLevel_Label = "State of charge high level [%]",
                signalFuseMode_Label = "Fuse mode",
                signalInputVoltageFail_Label = "Input voltage failure",
                signalHiccupMode_Label = "Hiccup mode",
                signalLiftimeWarningStorage_Label = "Lifetime warning",
                cutInThreshold = "Cut-in threshold",
                cutOffThreshold = "Cut-off threshold",
                bufferThreshold = "Buffer threshold",
                activeTemperatureControl = "Automatic charge control",

                storageManagement = "Storage management",
                endOfChargeVoltage = "End of charge voltage",
                endOfChargeVoltagePerCell = "End of charge voltage per cell",
                lifetimeVoltagePerCell = "Increased lifetime",
                buffertimeVoltagePerCell = "Increased buffer time",
                chargeCurrent = "Charge current",
                limitsAndThresholdValues = "Limits and thresholds",
                overloadBehavior = "Overload behavior",
                overloadBehavior_FuseMode = "Fuse mode",
                overloadBehavior_HiccupMode = "Hiccup mode",
                bufferTimeState_Label = "Buffer time state:",
                maxBufferTime_Label = "Max. buffer time",
                customBufferTime_Label = "Custom buffer time",

                delayTime_Label = "Delay time [s]:",
                delayTime_ToolTip = "The PC will shut down after the set time if (Shutdown this computer) is enabled",
                ipcShutdownTime_Label = "Shutdown time [s]:",
                ipcIdleTime_Label = "Idle time [s]:",
                runProgram_Button = "RUN PROGRAM",
                status_Button = "STATUS",
                event_Button = "EVENT",
                about_Button = "INFO",
                parameter_Button = "DEVICE SETTING",
                system_Button = "SOFTWARE SETTING",
                ipcSettungsSystem_Button = "IPC shutdown",
                shutdownMode = "Shutdown",
                ipcIdleMode = "IPC idle",
                ipcDelayMode = "IPC delay",
                ipcMode_Label = "IPC shutdown signal",


                generalParamter_Button = "General",
                overloadBehaviorParamter_Button = "Overload behavior",
                saveSettingsParamter_Button = "BACKUP",

                bufferCurentLimit = "Buffer current limit",
                powerBoost = "Power-Boost",
                topBoost = "Top-Boost",
                resetFuseMode = "Reset fuse mode",
                pcShutdownFunction = "Shutdown this computer",
                pcShutdownTime = "Shutdown-Time [s]:",

                storageUnknown = "Storage unknown",
                noStorage = "No storage connected",
                remoute_r1_r2_open = "R1+R2 not connected",
                overload = "Overload",
                restart = "Restart",
                communicationError = "Communication error",


                saveAsCsv = "Save as csv",
                clearEvents = "Clear events",
                eventsProtocol = "Event protocol",
                tableViewColumnDevice = "Device",
                tableViewColumnDate = "Date",
                tableViewColumnTime = "Time",
                tableViewColumnEvent = "Event",
                currentStateIndicator = "Current state indicator",
                signalContact = "Signal contact",
                overloadSettings = "Setting",
                overloadPossible = "Possible",
                systemError = "System error",
                savetyMode = "Safety mode",
                
                inputVoltageThreshold = "Input voltage threshold",
                outputVoltageThreshold = "Output voltage threshold",
                outputCurrentThreshold = "Output current threshold",
                constantCurrentMode = "Constant current mode",
                energyContent = "Energy content",
                storageContent = "Storage",
                amb_Temp = "Amb. Temp.",
                remainingBufferTime = "Remaining buffer time",
                elapsedBufferTime = "Elapsed buffer time",
                expectedBufferTime = "Expected buffer time",
                advancedSettings = "Advanced settings",
                oprationMode_12V = "12V operation mode",
                chargerNotAvailable = "Charger not available",
                standby = "Standby",
                appOpenAsMaximized = "Start application in full-screen mode",
                textShowCloseMessage = "Close with notification",
                showCloseMessageTooltips = "Close with notification",

                textSwitchToStatusPage = "Automatically switch to status page",

                textDenyAppClosing = "Deny application closing",
                denyAppClosingTooltips = "Deny application closing",

                offlineModeLabel = "Service mode",
                offlineModeTooltips = "Enables advanced functions for offline configuration of UPS devices. See manual.",

                loadImportDataByStartLabel = "Load imported device parameters at startup",
                loadImportDataByStartTooltips = "Load imported device parameters at startup",

                switchToStatusPageLabel = "Automatically switch to the status page",
                switchToStatusPageTooltips = "Automatically switch to the status page after approximately 60 seconds",

                textLoadConfigFileMessage = "Import config file",
                textFastStartupMessage = "Enable fast PC-startup",
                minInputVoltage = "Min. input Voltage",
                maxOutputCurrent = "Max. output current",
                chargerTemperatureDerating = "Charger temperature derating",
                chargerUndervoltageDerating = "Charger undervoltage derating",
                chargerCycleLock = "Charger Cycle Lock derating",

                boostMessage_CurrentLimit = "Current limit value is set to small",
                boostMessage_storageEmpty = "Storage voltage is not sufficient",
                

                appCloseMessage = "Do you want to close the application?",

                yesText = "Yes",
                noText = "No",
                see = "see",

                deepDischargeProtection = "Deep discharge protection",
                onlyChargerMode = "Exclusive charging mode",
                overCellVoltage = "Warning, Cell voltage too high",
                overloadBehavior_legend_over_current = "Over current",
                fwUpdate_title = "Firmware update",
                fwUpdate_message = "Please disconnect the consumer and confirm with OK",
                fwUpdate_message2 = "Please do not power down the UPS",
                enterPasspord = "Enter password",
                okButton = "OK",
                cancelButton = "Cancel",
                specialistMode = "Specialist",
                viewerMode = "Viewer",
                errorText = "Error",
                passwordWrongText = "The password is incorrect!"
            });

            // German entry, with languageText Deutsch. Some values are much shorter than in the
            // other entries; for example fa, fw and sn hold only the letters FA, FW and SN.
            // Several technical terms, such as Fuse mode, Hiccup mode and Save mode, stay in
            // English.
            AppData.languageItem.Add(new LanguageStore()
            {
                languageText = "Deutsch",
                textLanguage = "Language",
                textSettings = "Einstellungen",
                textBackupFile = "Exportieren",
                textTemperatureUnit = "Temperatureinheit",
                textTemperature = "Temperatur",
                textStartUpsControlwithPcStart = "Anwendung bei Hochfahren automatisch starten",
                textAutomaticDeviceScanning = "Gerät automatisch erkennen",
                textComportLed = "Automatisch",
                production = "Produktion",
                operation = "Betrieb",
                deviceInformation = "Geräteinformation",
                deviceName = "Gerätename",
                fa = "FA",
                fw = "FW",
                sn = "SN",
                slaveID_extra_text = "USV, 1=1.Batterie ...",
                write_button_Text = "Schreiben",
                slaveID_text = "Gerätenummer",
                charging = "Laden",
                discharging = "Entladen",
                operatingTime = "Betriebsdauer",
                operatingHours = "Betriebsstunden",
                operatingWeeks = "Betriebswochen",
                connect_toDevice = "Aktivieren",
                disconnect_fromDevice = "Trennen",
                connected = "Verbunden",
                disconnected = "Getrennt",
                noDeviceSelected = "Kein Gerät ausgewählt",
                voltageText = "Spannung",
                storageVoltageText = "Max. Ladespannung",
                storageCurrentText = "Max. Ladestrom",
                storageVoltage = "Speicherspannung",
                inputVoltage = "Eingangsspannung",
                outputVoltage = "Ausgangsspannung",
                outputCurrent = "Ausgangsstrom",
                bufferTime_8hVDE_CheckBox_Label = "Max. 8h (VDE-4110)",
                programstart_activ = "Programmstart aktiv",
                programstartDelay_label = "Verzögerung",
                programstartPath_label = "Programmpfad",
                programstartButtonBrowser_label = "Durchsuchen",
                programstartButtonTest_label = "Test ausführen",
                noTemperatureTracking = "Keine Temperaturnachführung",
                startProgramIfEventsOccurs = "Programm ausführen wenn...",
                maintenanceMode = "Instandhaltung",
                input = "Eingang",
                output = "Ausgang",
                storageOversizeWarning = "Speicher zu groß",
                ipcMode = "IPC Modus",
                signal14_Name = " 14",
                signal24_Name = " 24",
                signal34_Name = " 34",
                redLedName = "Alarm",
                yellowLedName = "Charger/\nBat. mode",
                greenLedName = "DC OK",
                signalInverted_Label = "Ausgang invertieren",
                setParameterSettings_Label = "Anwendungseinstellungen & USV-Parameter",
                upsParameterExtra_Label = "Extra",
                setFactorySettings_Label = "Wiederherstellen",
                setFactorySettings_MainLabel = "Alle Werkseinstellungen",
                saveCustomSettings_Label = "Speichern",
                restoreCustomSettings_Label = "Importieren",
                applySetting_Label = "Speichern",
                signalSaveMode = "Save mode",
                signalMainOperation_Label = "Netzbetrieb",
                signalBufferOperation_Label = "Pufferbetrieb",
                signalInputVoltageLow_Label = "Eingangsspannung sehr gering",
                signalOutputVoltageLow_Label = "Ausgangsspannung sehr gering",
                signalOutputCurrentHigh_Label = "Ausgangsstrom zu hoch",
                signalOvercuurent_Label = "Überstrom",
                signalBufferModeNotPossible_Label = "Kein Pufferbetrieb möglich",
                signalOutputIsOff_Label = "Ausgang ist ausgeschaltet",
                deepDischargeProtectionLabel = "Tiefentladeschutz",
                signalExchangeStorage_Label = "Speichertausch empfohlen",
                signalIpcShutdown_Label = "Herunterfahren des IPCs",
                signalPcShutdown_Label = "Herunterfahren des PCs",
                signalStorageVoltageLow_Label = "Speicherspannung sehr gering",
                signalStorageLess85Percent_Label = "Ladezustand <85%",
                signalStateOfCharging_Label = "Ladezustandsüberwachung",
                stateOfChargingLowLevel_Label = "Unterer Wert [%]",
                stateOfChargingHighLevel_Label = "Oberer Wert [%]",
                signalFuseMode_Label = "Fuse mode",
                signalInputVoltageFail_Label = "Eingangsspannungsfehler",
                signalHiccupMode_Label = "Hiccup mode",
                signalLiftimeWarningStorage_Label = "Speicherslebensdauerende erreicht",
                cutInThreshold = "Einschaltschwelle",
                cutOffThreshold = "Abschaltschwelle",
                bufferThreshold = "Pufferschwelle",
                activeTemperatureControl = "Automatische Ladesteuerung",

                storageManagement = "Speichermanagement",
                endOfChargeVoltage = "Ladeschlussspannung",
                endOfChargeVoltagePerCell = "Ladeschlussspannung pro Zelle",
                lifetimeVoltagePerCell = "Erhöhte Lebensdauer",
                buffertimeVoltagePerCell = "Erhöhte Pufferzeit",
                chargeCurrent = "Ladestrom",
                limitsAndThresholdValues = "Grenzen und Schwellwerte",
                overloadBehavior = "Überlastverhalten",
                overloadBehavior_FuseMode = "Fuse mode",
                overloadBehavior_HiccupMode = "Hiccup mode",
                bufferTimeState_Label = "Pufferzeitstatus",
                customBufferTime_Label = "Benutzerdefinierte Pufferzeit",
                maxBufferTime_Label = "Max. Pufferzeit",

                delayTime_Label = "Verzögerungszeit [s]:",
                delayTime_ToolTip = "Der PC wird nach Ablauf der Zeit heruntergefahren,wenn (Diesen PC herunterfahren) aktiviert ist",
                ipcShutdownTime_Label = "Abschaltzeit [s]:",
                ipcIdleTime_Label = "Wartezeit [s]:",
                runProgram_Button = "PROGRAMMSTART",
                status_Button = "STATUS",
                event_Button = "EREIGNIS",
                about_Button = "INFO",
                parameter_Button = "GERÄTEEINSTELLUNG",
                system_Button = "SOFTWAREEINSTELLUNG",
                ipcSettungsSystem_Button = "IPC herunterfahren",
                shutdownMode = "Shutdown",
                ipcIdleMode = "IPC Leerlauf",
                ipcDelayMode = "IPC Verzögerung",
                ipcMode_Label = "IPC Signal für herunterfahren",

                generalParamter_Button = "Allgemein",
                overloadBehaviorParamter_Button = "Überlastverhalten",
                saveSettingsParamter_Button = "BACKUP",

                bufferCurentLimit = "Buffer Stromlimit",
                powerBoost = "Power-Boost",
                topBoost = "Top-Boost",
                resetFuseMode = "Fuse mode zurücksetzen",
                pcShutdownFunction = "Diesen PC herunterfahren",
                pcShutdownTime = "Herunterfahrzeit [s]:",
                storageUnknown = "Speicher unbekannt",
                noStorage = "kein Speicher",
                remoute_r1_r2_open = "R1+R2 nicht verbunden",
                overload = "Überlast",
                restart = "Neustart",
                communicationError = "Kommunikationsfehler",


                saveAsCsv = "Speichern unter als csv",
                clearEvents = "Ereignisse löschen",
                eventsProtocol = "Ereignisprotokoll",
                tableViewColumnDevice = "Gerät",
                tableViewColumnDate = "Datum",
                tableViewColumnTime = "Zeit",
                tableViewColumnEvent = "Ereignis",
                currentStateIndicator = "Aktueller Status",
                signalContact = "Signalkontakte",
                overloadSettings = "Einstellung",
                overloadPossible = "Möglich",
                systemError = "Systemfehler",
                savetyMode = "Sicherheitsabschaltung",
                inputVoltageThreshold = "Eingangsspannung Schwelle",
                outputVoltageThreshold = "Ausgangsspannung Schwelle",
                outputCurrentThreshold = "Ausgangsstrom Schwelle",
                constantCurrentMode = "Konstantstrom",
                energyContent = "Energiegehalt",
                storageContent = "Speicher",
                amb_Temp = "Amb. Temp.",
                remainingBufferTime = "Verbleibene Pufferzeit",
                elapsedBufferTime = "Verstrichene Pufferzeit",
                expectedBufferTime = "Erwartete Pufferzeit",
                advancedSettings = "Erweiterte Einstellungen",
                oprationMode_12V = "12V Betrieb",
                chargerNotAvailable = "Laderegler nicht verfügbar",
                standby = "Bereitschaft",
                appOpenAsMaximized = "Anwendung maximiert starten",
                textShowCloseMessage = "Beim Beenden Hinweis anzeigen",
                showCloseMessageTooltips = "Beim Beenden Hinweis anzeigen",
                textSwitchToStatusPage = "Automatisch auf Statusseite wechseln",
                textDenyAppClosing = "Schließen der Anwendung verweigern",
                denyAppClosingTooltips = "Schließen der Anwendung verweigern",

                offlineModeLabel = "Service-Modus",
                offlineModeTooltips = "Aktiviert erweiterte Funktionen zur Offline-Konfiguration von USV-Geräten. Siehe Handbuch",

                loadImportDataByStartLabel = "Geräteparameter beim Start automatisch laden",
                loadImportDataByStartTooltips = "Geräteparameter beim Start automatisch laden",

                switchToStatusPageLabel = "Automatisch auf Status-Seite wechseln",
                switchToStatusPageTooltips = "Nach ca. 60 Sekunden automatisch auf Status-Seite wechseln",

                textFastStartupMessage = "PC-Schnellstart aktivieren",
                textLoadConfigFileMessage = "Import config file",
                minInputVoltage = "Min. Eingangsspannung",
                maxOutputCurrent = "Max. Ausgangsstrom",
                chargerTemperatureDerating = "Laderegler Temperatur Derating",
                chargerUndervoltageDerating = "Laderegler Unterspannungsderating",
                chargerCycleLock = "Laderegler Zyklensperre Derating",
                boostMessage_CurrentLimit = "Strombegrenzung zu klein gewählt",
                boostMessage_storageEmpty = "Speicher nicht ausreichend geladen",

                appCloseMessage = "Möchten Sie die Anwendung schließen?",


                yesText = "Ja",
                noText = "Nein",
                see = "siehe",

                deepDischargeProtection = "Tiefentladungsschutz",
                onlyChargerMode = "Exklusiver Lademodus",
                overCellVoltage = "Warnung, Zellspannung zu hoch",
                overloadBehavior_legend_over_current = "Überstrom",
                fwUpdate_title = "Firmware update",
                fwUpdate_message = "Bitte Verbraucher abklemmen und mit OK bestätigen",
                fwUpdate_message2 = "Bitte die USV nicht ausschalten",
                enterPasspord = "Passwort eingeben",
                okButton = "OK",
                cancelButton = "Abbrechen",
                specialistMode = "Vollzugriff",
                viewerMode = "Beobachter",
                errorText = "Fehler",
                passwordWrongText = "Das Passwort ist falsch!"
            });

            // Spanish entry. Texts that name the device use SAI where the English entry uses UPS,
            // as in slaveID_extra_text, offlineModeTooltips and fwUpdate_message2, so a new
            // Spanish text mentioning the device should follow that.
            AppData.languageItem.Add(new LanguageStore()
            {
                languageText = "Español",
                textLanguage = "Idioma",
                textSettings = "Configuración",
                textBackupFile = "Exportar",
                textTemperatureUnit = "Unidad de temperatura",
                textTemperature = "Temperatura",
                textStartUpsControlwithPcStart = "Iniciar la aplicación automáticamente al arrancar",
                textAutomaticDeviceScanning = "Detectar dispositivo automáticamente",
                textComportLed = "Automático",
                production = "Producción",
                operation = "Funcionamiento",
                deviceInformation = "Información del dispositivo",
                deviceName = "Dispositivo",
                fa = "Número de lote (FA)",
                fw = "Versión de firmware",
                sn = "Número de serie",
                slaveID_extra_text = "0=SAI, 1=1.subdispositivo ...",
                write_button_Text = "Guardar",
                slaveID_text = "Número de dispositivo",
                charging = "Cargando",
                discharging = "Descargando",
                operatingTime = "Tiempo de funcionamiento",
                operatingHours = "Horas de funcionamiento",
                operatingWeeks = "Semanas de funcionamiento",
                connect_toDevice = "Activar",
                disconnect_fromDevice = "Desconectar",
                connected = "Conectado",
                disconnected = "Desconectado",
                noDeviceSelected = "Ningún dispositivo seleccionado",
                voltageText = "Voltaje",
                storageVoltageText = "Voltaje máx. de almacenamiento",
                storageCurrentText = "Corriente máx. de carga",
                storageVoltage = "Voltaje de almacenamiento",
                inputVoltage = "Voltaje de entrada",
                outputVoltage = "Voltaje de salida",
                outputCurrent = "Corriente de salida",
                bufferTime_8hVDE_CheckBox_Label = "Máx. 8h (VDE-4110)",
                programstart_activ = "Activar inicio de programa:",
                programstartDelay_label = "Retraso",
                programstartPath_label = "Ruta del programa",
                programstartButtonBrowser_label = "Examinar",
                programstartButtonTest_label = "Ejecutar prueba",
                noTemperatureTracking = "Sin control de temperatura",
                startProgramIfEventsOccurs = "Iniciar programa si...",
                maintenanceMode = "Mantenimiento",
                input = "Entrada",
                output = "Salida",
                storageOversizeWarning = "Advertencia de almacenamiento sobredimensionado",
                ipcMode = "Modo IPC",
                signal14_Name = " 14",
                signal24_Name = " 24",
                signal34_Name = " 34",
                redLedName = "Alarma",
                yellowLedName = "Cargador/\nModo bat.",
                greenLedName = "DC OK",
                signalInverted_Label = "Salida invertida",
                setParameterSettings_Label = "Configuración de aplicación y parámetros del dispositivo",
                upsParameterExtra_Label = "Extra",
                setFactorySettings_Label = "Restaurar",
                setFactorySettings_MainLabel = "Todos los ajustes de fábrica",
                saveCustomSettings_Label = "Guardar",
                restoreCustomSettings_Label = "Importar",
                applySetting_Label = "Guardar",
                signalSaveMode = "Modo guardado",
                signalMainOperation_Label = "Modo red",
                signalBufferOperation_Label = "Modo buffer",
                signalInputVoltageLow_Label = "Voltaje de entrada bajo",
                signalOutputVoltageLow_Label = "Voltaje de salida bajo",
                signalOutputCurrentHigh_Label = "Corriente de salida alta",
                signalOvercuurent_Label = "Sobrecorriente",
                signalBufferModeNotPossible_Label = "Modo buffer no posible",
                signalOutputIsOff_Label = "Salida desconectada",
                deepDischargeProtectionLabel = "Protección contra descarga profunda",
                signalExchangeStorage_Label = "Sustituir almacenamiento",
                signalIpcShutdown_Label = "Apagado IPC",
                signalPcShutdown_Label = "Apagado PC",
                signalStorageVoltageLow_Label = "Voltaje de almacenamiento muy bajo",
                signalStorageLess85Percent_Label = "Estado de carga <85%",
                signalStateOfCharging_Label = "Supervisión del estado de carga",
                stateOfChargingLowLevel_Label = "Nivel bajo de carga [%]",
                stateOfChargingHighLevel_Label = "Nivel alto de carga [%]",
                signalFuseMode_Label = "Modo fusible",
                signalInputVoltageFail_Label = "Fallo de voltaje de entrada",
                signalHiccupMode_Label = "Modo hiccup",
                signalLiftimeWarningStorage_Label = "Advertencia de vida útil",
                cutInThreshold = "Umbral de conexión",
                cutOffThreshold = "Umbral de desconexión",
                bufferThreshold = "Umbral de buffer",
                activeTemperatureControl = "Control automático de carga",

                storageManagement = "Gestión de almacenamiento",
                endOfChargeVoltage = "Voltaje fin de carga",
                endOfChargeVoltagePerCell = "Voltaje fin de carga por celda",
                lifetimeVoltagePerCell = "Vida útil aumentada",
                buffertimeVoltagePerCell = "Tiempo buffer aumentado",
                chargeCurrent = "Corriente de carga",
                limitsAndThresholdValues = "Límites y umbrales",
                overloadBehavior = "Comportamiento ante sobrecarga",
                overloadBehavior_FuseMode = "Modo fusible",
                overloadBehavior_HiccupMode = "Modo hiccup",
                bufferTimeState_Label = "Estado del tiempo buffer:",
                maxBufferTime_Label = "Tiempo buffer máx.",
                customBufferTime_Label = "Tiempo buffer personalizado",

                delayTime_Label = "Tiempo de retardo [s]:",
                delayTime_ToolTip = "El PC se apagará después del tiempo establecido si (Apagar este equipo) está activado",
                ipcShutdownTime_Label = "Tiempo de apagado [s]:",
                ipcIdleTime_Label = "Tiempo inactivo [s]:",
                runProgram_Button = "EJECUTAR PROGRAMA",
                status_Button = "ESTADO",
                event_Button = "EVENTO",
                about_Button = "INFO",
                parameter_Button = "PARÁMETROS",
                system_Button = "CONFIGURACIÓN",
                ipcSettungsSystem_Button = "Apagado IPC",
                shutdownMode = "Apagado",
                ipcIdleMode = "IPC inactivo",
                ipcDelayMode = "Retraso IPC",
                ipcMode_Label = "Señal de apagado IPC",

                generalParamter_Button = "General",
                overloadBehaviorParamter_Button = "Comportamiento ante sobrecarga",
                saveSettingsParamter_Button = "RESPALDO",

                bufferCurentLimit = "Límite de corriente buffer",
                powerBoost = "Power-Boost",
                topBoost = "Top-Boost",
                resetFuseMode = "Restablecer modo fusible",
                pcShutdownFunction = "Apagar este equipo",
                pcShutdownTime = "Tiempo de apagado [s]:",
                storageUnknown = "Almacenamiento desconocido",
                noStorage = "Sin almacenamiento conectado",
                remoute_r1_r2_open = "R1+R2 no conectados",
                overload = "Sobrecarga",
                restart = "Reiniciar",
                communicationError = "Error de comunicación",
                saveAsCsv = "Guardar como CSV",
                clearEvents = "Borrar eventos",
                eventsProtocol = "Protocolo de eventos",
                tableViewColumnDevice = "Dispositivo",
                tableViewColumnDate = "Fecha",
                tableViewColumnTime = "Hora",
                tableViewColumnEvent = "Evento",
                currentStateIndicator = "Indicador de estado actual",
                signalContact = "Contacto de señal",
                overloadSettings = "Configuración",
                overloadPossible = "Posible",
                systemError = "Error del sistema",
                savetyMode = "Modo de seguridad",
                inputVoltageThreshold = "Umbral de voltaje de entrada",
                outputVoltageThreshold = "Umbral de voltaje de salida",
                outputCurrentThreshold = "Umbral de corriente de salida",
                constantCurrentMode = "Modo corriente constante",
                energyContent = "Contenido energético",
                storageContent = "Almacenamiento",
                amb_Temp = "Temp. amb.",
                remainingBufferTime = "Tiempo buffer restante",
                elapsedBufferTime = "Tiempo buffer transcurrido",
                expectedBufferTime = "Tiempo buffer esperado",
                advancedSettings = "Configuración avanzada",
                oprationMode_12V = "Modo de funcionamiento 12V",
                chargerNotAvailable = "Cargador no disponible",
                standby = "En espera",
                appOpenAsMaximized = "Iniciar aplicación en pantalla completa",
                textShowCloseMessage = "Cerrar con notificación",
                showCloseMessageTooltips = "Cerrar con notificación",
                textSwitchToStatusPage = "Cambiar automáticamente a la página de estado",
                textDenyAppClosing = "Denegar cierre de la aplicación",
                denyAppClosingTooltips = "Denegar cierre de la aplicación",

                offlineModeLabel = "Modo servicio",
                offlineModeTooltips = "Habilita funciones avanzadas para configuración offline de dispositivos SAI. Ver manual.",

                loadImportDataByStartLabel = "Cargar parámetros importados al iniciar",
                loadImportDataByStartTooltips = "Cargar parámetros importados al iniciar",

                switchToStatusPageLabel = "Cambiar automáticamente a la página de estado",
                switchToStatusPageTooltips = "Cambiar automáticamente a la página de estado después de aproximadamente 60 segundos",

                textLoadConfigFileMessage = "Importar archivo de configuración",
                textFastStartupMessage = "Activar inicio rápido del PC",
                minInputVoltage = "Voltaje mínimo de entrada",
                maxOutputCurrent = "Corriente máxima de salida",
                chargerTemperatureDerating = "Reducción por temperatura del cargador",
                chargerUndervoltageDerating = "Reducción por subtensión del cargador",
                chargerCycleLock = "Reducción por bloqueo de ciclo del cargador",
                boostMessage_CurrentLimit = "El valor del límite de corriente es bajo",
                boostMessage_storageEmpty = "El voltaje de almacenamiento no es suficiente",
                

                appCloseMessage = "¿Desea cerrar la aplicación?",

                yesText = "Sí",
                noText = "No",
                see = "ver",
                
                deepDischargeProtection = "Protección contra descarga profunda",
                onlyChargerMode = "Modo de carga exclusivo",
                overCellVoltage = "Advertencia, voltaje de celda demasiado alto",
                overloadBehavior_legend_over_current = "Sobrecorriente",
                fwUpdate_title = "Actualización de firmware",
                fwUpdate_message = "Desconecte el consumidor y confirme con OK",
                fwUpdate_message2 = "No apague el SAI",
                enterPasspord = "Introducir contraseña",
                okButton = "OK",
                cancelButton = "Cancelar",
                specialistMode = "Especialista",
                viewerMode = "Visualizador",
                errorText = "Error",
                passwordWrongText = "¡La contraseña es incorrecta!"
            });


            // French entry. Labels that end in a colon put a space before it, as in
            // delayTime_Label, bufferTimeState_Label and programstart_activ, following French
            // typographic convention. The space is part of the string itself, so it travels with
            // the text wherever the value is joined to other text.
            AppData.languageItem.Add(new LanguageStore()
            {
                languageText = "Français",
                textLanguage = "Langue",
                textSettings = "Paramètres",
                textBackupFile = "Exporter",
                textTemperatureUnit = "Unité de température",
                textTemperature = "Température",
                textStartUpsControlwithPcStart = "Démarrer l'application automatiquement au démarrage",
                textAutomaticDeviceScanning = "Détecter l'appareil automatiquement",
                textComportLed = "Automatique",
                production = "Production",
                operation = "Fonctionnement",
                deviceInformation = "Informations sur l'appareil",
                deviceName = "Appareil",
                fa = "Numéro de lot (FA)",
                fw = "Version du firmware",
                sn = "Numéro de série",
                slaveID_extra_text = "0=ASI, 1=1er sous-appareil ...",
                write_button_Text = "Enregistrer",
                slaveID_text = "Numéro d'appareil",
                charging = "Charge",
                discharging = "Décharge",
                operatingTime = "Temps de fonctionnement",
                operatingHours = "Heures de fonctionnement",
                operatingWeeks = "Semaines de fonctionnement",
                connect_toDevice = "Activer",
                disconnect_fromDevice = "Déconnecter",
                connected = "Connecté",
                disconnected = "Déconnecté",
                noDeviceSelected = "Aucun appareil sélectionné",
                voltageText = "Tension",
                storageVoltageText = "Tension de stockage max.",
                storageCurrentText = "Courant de charge max.",
                storageVoltage = "Tension de stockage",
                inputVoltage = "Tension d'entrée",
                outputVoltage = "Tension de sortie",
                outputCurrent = "Courant de sortie",
                bufferTime_8hVDE_CheckBox_Label = "Max. 8h (VDE-4110)",
                programstart_activ = "Activer le démarrage du programme :",
                programstartDelay_label = "Délai",
                programstartPath_label = "Chemin du programme",
                programstartButtonBrowser_label = "Parcourir",
                programstartButtonTest_label = "Exécuter le test",
                noTemperatureTracking = "Pas de surveillance de température",
                startProgramIfEventsOccurs = "Démarrer le programme si...",
                maintenanceMode = "Maintenance",
                input = "Entrée",
                output = "Sortie",
                storageOversizeWarning = "Avertissement : stockage surdimensionné",
                ipcMode = "Mode IPC",
                signal14_Name = " 14",
                signal24_Name = " 24",
                signal34_Name = " 34",
                redLedName = "Alarme",
                yellowLedName = "Chargeur/\nMode batt.",
                greenLedName = "DC OK",
                signalInverted_Label = "Sortie inversée",
                setParameterSettings_Label = "Paramètres de l'application et de l'appareil",
                upsParameterExtra_Label = "Extra",
                setFactorySettings_Label = "Restaurer",
                setFactorySettings_MainLabel = "Tous les paramètres d'usine",
                saveCustomSettings_Label = "Enregistrer",
                restoreCustomSettings_Label = "Importer",
                applySetting_Label = "Enregistrer",
                signalSaveMode = "Mode sauvegarde",
                signalMainOperation_Label = "Mode secteur",
                signalBufferOperation_Label = "Mode buffer",
                signalInputVoltageLow_Label = "Tension d'entrée faible",
                signalOutputVoltageLow_Label = "Tension de sortie faible",
                signalOutputCurrentHigh_Label = "Courant de sortie élevé",
                signalOvercuurent_Label = "Surintensité",
                signalBufferModeNotPossible_Label = "Mode buffer impossible",
                signalOutputIsOff_Label = "Sortie désactivée",
                deepDischargeProtectionLabel = "Protection contre la décharge profonde",
                signalExchangeStorage_Label = "Remplacer le stockage",
                signalIpcShutdown_Label = "Arrêt IPC",
                signalPcShutdown_Label = "Arrêt PC",
                signalStorageVoltageLow_Label = "Tension de stockage très faible",
                signalStorageLess85Percent_Label = "État de charge <85%",
                signalStateOfCharging_Label = "Surveillance de l'état de charge",
                stateOfChargingLowLevel_Label = "Niveau bas de charge [%]",
                stateOfChargingHighLevel_Label = "Niveau haut de charge [%]",
                signalFuseMode_Label = "Mode fusible",
                signalInputVoltageFail_Label = "Défaillance tension d'entrée",
                signalHiccupMode_Label = "Mode hiccup",
                signalLiftimeWarningStorage_Label = "Avertissement durée de vie",
                cutInThreshold = "Seuil d'enclenchement",
                cutOffThreshold = "Seuil de coupure",
                bufferThreshold = "Seuil buffer",
                activeTemperatureControl = "Contrôle automatique de charge",

                storageManagement = "Gestion du stockage",
                endOfChargeVoltage = "Tension fin de charge",
                endOfChargeVoltagePerCell = "Tension fin de charge par cellule",
                lifetimeVoltagePerCell = "Durée de vie prolongée",
                buffertimeVoltagePerCell = "Temps buffer prolongé",
                chargeCurrent = "Courant de charge",
                limitsAndThresholdValues = "Limites et seuils",
                overloadBehavior = "Comportement en surcharge",
                overloadBehavior_FuseMode = "Mode fusible",
                overloadBehavior_HiccupMode = "Mode hiccup",
                bufferTimeState_Label = "État du temps buffer :",
                maxBufferTime_Label = "Temps buffer max.",
                customBufferTime_Label = "Temps buffer personnalisé",

                delayTime_Label = "Temps de délai [s] :",
                delayTime_ToolTip = "Le PC s'arrêtera après le temps défini si (Éteindre cet ordinateur) est activé",
                ipcShutdownTime_Label = "Temps d'arrêt [s] :",
                ipcIdleTime_Label = "Temps d'inactivité [s] :",
                runProgram_Button = "LANCER LE PROGRAMME",
                status_Button = "STATUT",
                event_Button = "ÉVÉNEMENT",
                about_Button = "INFO",
                parameter_Button = "APPAREIL",
                system_Button = "PARAMÈTRES",
                ipcSettungsSystem_Button = "Arrêt IPC",
                shutdownMode = "Arrêt",
                ipcIdleMode = "IPC inactif",
                ipcDelayMode = "Délai IPC",
                ipcMode_Label = "Signal d'arrêt IPC",

                generalParamter_Button = "Général",
                overloadBehaviorParamter_Button = "Comportement en surcharge",
                saveSettingsParamter_Button = "SAUVEGARDE",

                bufferCurentLimit = "Limite courant buffer",
                powerBoost = "Power-Boost",
                topBoost = "Top-Boost",
                resetFuseMode = "Réinitialiser mode fusible",
                pcShutdownFunction = "Éteindre cet ordinateur",
                pcShutdownTime = "Temps d'arrêt [s] :",
                storageUnknown = "Stockage inconnu",
                noStorage = "Aucun stockage connecté",
                remoute_r1_r2_open = "R1+R2 non connectés",
                overload = "Surcharge",
                restart = "Redémarrer",
                communicationError = "Erreur de communication",
                saveAsCsv = "Enregistrer en CSV",
                clearEvents = "Effacer les événements",
                eventsProtocol = "Journal des événements",
                tableViewColumnDevice = "Appareil",
                tableViewColumnDate = "Date",
                tableViewColumnTime = "Heure",
                tableViewColumnEvent = "Événement",
                currentStateIndicator = "Indicateur d'état actuel",
                signalContact = "Contact de signal",
                overloadSettings = "Paramètre",
                overloadPossible = "Possible",
                systemError = "Erreur système",
                savetyMode = "Mode sécurité",
                inputVoltageThreshold = "Seuil tension d'entrée",
                outputVoltageThreshold = "Seuil tension de sortie",
                outputCurrentThreshold = "Seuil courant de sortie",
                constantCurrentMode = "Mode courant constant",
                energyContent = "Contenu énergétique",
                storageContent = "Stockage",
                amb_Temp = "Temp. amb.",
                remainingBufferTime = "Temps buffer restant",
                elapsedBufferTime = "Temps buffer écoulé",
                expectedBufferTime = "Temps buffer estimé",
                advancedSettings = "Paramètres avancés",
                oprationMode_12V = "Mode de fonctionnement 12V",
                chargerNotAvailable = "Chargeur non disponible",
                standby = "Veille",
                appOpenAsMaximized = "Démarrer l'application en plein écran",
                textShowCloseMessage = "Fermer avec notification",
                showCloseMessageTooltips = "Fermer avec notification",
                textSwitchToStatusPage = "Basculer automatiquement vers la page de statut",
                textDenyAppClosing = "Refuser la fermeture de l'application",
                denyAppClosingTooltips = "Refuser la fermeture de l'application",

                offlineModeLabel = "Mode service",
                offlineModeTooltips = "Active les fonctions avancées pour la configuration hors ligne des appareils USV. Voir manuel.",

                loadImportDataByStartLabel = "Charger les paramètres importés au démarrage",
                loadImportDataByStartTooltips = "Charger les paramètres importés au démarrage",

                switchToStatusPageLabel = "Basculer automatiquement vers la page de statut",
                switchToStatusPageTooltips = "Basculer automatiquement vers la page de statut après environ 60 secondes",

                textLoadConfigFileMessage = "Importer fichier de configuration",
                textFastStartupMessage = "Activer démarrage rapide du PC",
                minInputVoltage = "Tension d'entrée min.",
                maxOutputCurrent = "Courant de sortie max.",
                chargerTemperatureDerating = "Réduction chargeur selon température",
                chargerUndervoltageDerating = "Réduction chargeur sous-tension",
                chargerCycleLock = "Réduction verrouillage cycle chargeur",
                boostMessage_CurrentLimit = "La valeur limite de courant est faible",
                boostMessage_storageEmpty = "La tension de stockage n'est pas suffisante",

                appCloseMessage = "Voulez-vous fermer l'application ?",

                yesText = "Oui",
                noText = "Non",
                see = "voir",
                
                deepDischargeProtection = "Protection contre la décharge profonde",
                onlyChargerMode = "Mode chargeur exclusif",
                overCellVoltage = "Avertissement, tension cellule trop élevée",
                overloadBehavior_legend_over_current = "Surintensité",
                fwUpdate_title = "Mise à jour du firmware",
                fwUpdate_message = "Veuillez déconnecter le consommateur et confirmer avec OK",
                fwUpdate_message2 = "Veuillez ne pas éteindre l'ASI",
                enterPasspord = "Entrer le mot de passe",
                okButton = "OK",
                cancelButton = "Annuler",
                specialistMode = "Spécialiste",
                viewerMode = "Visualiseur",
                errorText = "Erreur",
                passwordWrongText = "Le mot de passe est incorrect !"

            });

            // Simplified Chinese entry. The seconds unit is written as [秒] instead of [s] in
            // delayTime_Label, ipcShutdownTime_Label, ipcIdleTime_Label and pcShutdownTime. Names
            // kept in Latin letters by the other entries, such as greenLedName, powerBoost and
            // about_Button, are translated here, so text widths differ noticeably from the other
            // four entries.
            AppData.languageItem.Add(new LanguageStore()
            {
                languageText = "中文（简体）",
                textLanguage = "语言",
                textSettings = "设置",
                textBackupFile = "导出",
                textTemperatureUnit = "温度单位",
                textTemperature = "温度",
                textStartUpsControlwithPcStart = "开机时自动启动应用程序",
                textAutomaticDeviceScanning = "自动检测设备",
                textComportLed = "自动",
                production = "生产",
                operation = "操作",
                deviceInformation = "设备信息",
                deviceName = "设备",
                fa = "批号 (FA)",
                fw = "固件版本",
                sn = "序列号",
                slaveID_extra_text = "0=UPS, 1=第1个子设备 ...",
                write_button_Text = "写入",
                slaveID_text = "设备编号",
                charging = "充电中",
                discharging = "放电中",
                operatingTime = "运行时间",
                operatingHours = "运行小时",
                operatingWeeks = "运行周",
                connect_toDevice = "激活",
                disconnect_fromDevice = "断开连接",
                connected = "已连接",
                disconnected = "未连接",
                noDeviceSelected = "未选择设备",
                voltageText = "电压",
                storageVoltageText = "最大储能电压",
                storageCurrentText = "最大充电电流",
                storageVoltage = "储能电压",
                inputVoltage = "输入电压",
                outputVoltage = "输出电压",
                outputCurrent = "输出电流",
                bufferTime_8hVDE_CheckBox_Label = "最长 8小时 (VDE-4110)",
                programstart_activ = "程序启动激活:",
                programstartDelay_label = "延迟",
                programstartPath_label = "程序路径",
                programstartButtonBrowser_label = "浏览",
                programstartButtonTest_label = "运行测试",
                noTemperatureTracking = "无温度跟踪",
                startProgramIfEventsOccurs = "事件发生时启动程序...",
                maintenanceMode = "维护模式",
                input = "输入",
                output = "输出",
                storageOversizeWarning = "储能过大警告",
                ipcMode = "IPC模式",
                signal14_Name = " 14",
                signal24_Name = " 24",
                signal34_Name = " 34",
                redLedName = "报警",
                yellowLedName = "充电/\n电池模式",
                greenLedName = "直流正常",
                signalInverted_Label = "输出反向",
                setParameterSettings_Label = "应用设置 & 设备参数",
                upsParameterExtra_Label = "额外",
                setFactorySettings_Label = "恢复",
                setFactorySettings_MainLabel = "所有出厂设置",
                saveCustomSettings_Label = "保存",
                restoreCustomSettings_Label = "导入",
                applySetting_Label = "保存",
                signalSaveMode = "保存模式",
                signalMainOperation_Label = "市电模式",
                signalBufferOperation_Label = "缓冲模式",
                signalInputVoltageLow_Label = "输入电压过低",
                signalOutputVoltageLow_Label = "输出电压过低",
                signalOutputCurrentHigh_Label = "输出电流过高",
                signalOvercuurent_Label = "过电流",
                signalBufferModeNotPossible_Label = "缓冲模式不可用",
                signalOutputIsOff_Label = "输出已关闭",
                deepDischargeProtectionLabel = "深度放电保护",
                signalExchangeStorage_Label = "更换储能",
                signalIpcShutdown_Label = "IPC关机",
                signalPcShutdown_Label = "电脑关机",
                signalStorageVoltageLow_Label = "储能电压极低",
                signalStorageLess85Percent_Label = "电量 <85%",
                signalStateOfCharging_Label = "电量监控",
                stateOfChargingLowLevel_Label = "电量低 [%]",
                stateOfChargingHighLevel_Label = "电量高 [%]",
                signalFuseMode_Label = "保险模式",
                signalInputVoltageFail_Label = "输入电压故障",
                signalHiccupMode_Label = "间歇模式",
                signalLiftimeWarningStorage_Label = "寿命警告",
                cutInThreshold = "接入阈值",
                cutOffThreshold = "切断阈值",
                bufferThreshold = "缓冲阈值",
                activeTemperatureControl = "自动充电控制",

                storageManagement = "储能管理",
                endOfChargeVoltage = "充满电压",
                endOfChargeVoltagePerCell = "每格电池充满电压",
                lifetimeVoltagePerCell = "延长寿命电压",
                buffertimeVoltagePerCell = "延长缓冲时间",
                chargeCurrent = "充电电流",
                limitsAndThresholdValues = "限制和阈值",
                overloadBehavior = "过载行为",
                overloadBehavior_FuseMode = "保险模式",
                overloadBehavior_HiccupMode = "间歇模式",
                bufferTimeState_Label = "缓冲时间状态:",
                maxBufferTime_Label = "最大缓冲时间",
                customBufferTime_Label = "自定义缓冲时间",

                delayTime_Label = "延迟时间 [秒]:",
                delayTime_ToolTip = "启用“关机此电脑”时，PC将在设置时间后关闭",
                ipcShutdownTime_Label = "关机时间 [秒]:",
                ipcIdleTime_Label = "空闲时间 [秒]:",
                runProgram_Button = "运行程序",
                status_Button = "状态",
                event_Button = "事件",
                about_Button = "信息",
                parameter_Button = "设备设置",
                system_Button = "软件设置",
                ipcSettungsSystem_Button = "IPC关机",
                shutdownMode = "关机",
                ipcIdleMode = "IPC空闲",
                ipcDelayMode = "IPC延迟",
                ipcMode_Label = "IPC关机信号",

                generalParamter_Button = "通用",
                overloadBehaviorParamter_Button = "过载行为",
                saveSettingsParamter_Button = "备份",

                bufferCurentLimit = "缓冲电流限制",
                powerBoost = "功率增强",
                topBoost = "顶级增强",
                resetFuseMode = "重置保险模式",
                pcShutdownFunction = "关机此电脑",
                pcShutdownTime = "关机时间 [秒]:",
                storageUnknown = "储能未知",
                noStorage = "无储能连接",
                remoute_r1_r2_open = "R1+R2未连接",
                overload = "过载",
                restart = "重启",
                communicationError = "通信错误",
                saveAsCsv = "保存为CSV",
                clearEvents = "清除事件",
                eventsProtocol = "事件记录",
                tableViewColumnDevice = "设备",
                tableViewColumnDate = "日期",
                tableViewColumnTime = "时间",
                tableViewColumnEvent = "事件",
                currentStateIndicator = "当前状态指示",
                signalContact = "信号触点",
                overloadSettings = "设置",
                overloadPossible = "可能",
                systemError = "系统错误",
                savetyMode = "安全模式",
                inputVoltageThreshold = "输入电压阈值",
                outputVoltageThreshold = "输出电压阈值",
                outputCurrentThreshold = "输出电流阈值",
                constantCurrentMode = "恒流模式",
                energyContent = "能量",
                storageContent = "储能",
                amb_Temp = "环境温度",
                remainingBufferTime = "剩余缓冲时间",
                elapsedBufferTime = "已用缓冲时间",
                expectedBufferTime = "预计缓冲时间",
                advancedSettings = "高级设置",
                oprationMode_12V = "12V操作模式",
                chargerNotAvailable = "充电器不可用",
                standby = "待机",
                appOpenAsMaximized = "以全屏模式启动应用程序",
                textShowCloseMessage = "关闭时通知",
                showCloseMessageTooltips = "关闭时通知",
                textSwitchToStatusPage = "自动切换到状态页",
                textDenyAppClosing = "禁止关闭应用程序",
                denyAppClosingTooltips = "禁止关闭应用程序",

                offlineModeLabel = "服务模式",
                offlineModeTooltips = "启用UPS设备离线配置的高级功能。请参阅手册。",

                loadImportDataByStartLabel = "启动时加载导入的设备参数",
                loadImportDataByStartTooltips = "启动时加载导入的设备参数",

                switchToStatusPageLabel = "自动切换到状态页",
                switchToStatusPageTooltips = "约60秒后自动切换到状态页",

                textLoadConfigFileMessage = "导入配置文件",
                textFastStartupMessage = "启用快速PC启动",
                minInputVoltage = "最小输入电压",
                maxOutputCurrent = "最大输出电流",
                chargerTemperatureDerating = "充电器温度降额",
                chargerUndervoltageDerating = "充电器欠压降额",
                chargerCycleLock = "充电器循环锁降额",
                boostMessage_CurrentLimit = "电流限制值过低",
                boostMessage_storageEmpty = "储能电压不足",

                appCloseMessage = "确定要关闭应用程序吗？",

                yesText = "是",
                noText = "否",
                see = "查看",
                
                deepDischargeProtection = "深度放电保护",
                onlyChargerMode = "仅充电模式",
                overCellVoltage = "警告，电池电压过高",
                overloadBehavior_legend_over_current = "过电流",
                fwUpdate_title = "固件更新",
                fwUpdate_message = "请断开负载并确认OK",
                fwUpdate_message2 = "请勿关闭UPS电源",
                enterPasspord = "输入密码",
                okButton = "确认",
                cancelButton = "取消",
                specialistMode = "专家模式",
                viewerMode = "查看模式",
                errorText = "错误",
                passwordWrongText = "密码错误！"
            });
        }

        /// <summary>
        /// Holds one language's complete set of texts, with one public string field per text, so a
        /// caller reads a text as entry.fieldName on whichever entry it holds. Because it is a
        /// struct with only string fields, its default value has every field null, and each field
        /// not named in an initializer in LoadAll keeps that null. A field added here stays null in
        /// all five entries until each initializer assigns it. Renaming a field means changing all
        /// five blocks, because each block names the fields directly.
        /// </summary>
        public struct LanguageStore
        {
            /// <summary>
            /// Native name of the entry's language, written in that language. Its five values in
            /// LoadAll are all different, whereas many other fields repeat the same value across
            /// entries.
            /// </summary>
            public string languageText;

            /// <summary>
            /// production and operation are short headings in every entry: Production and Operation
            /// in English, Produktion and Betrieb in German, 生产 and 操作 in Chinese.
            /// </summary>
            public string production;
            public string operation;
            /// <summary>
            /// operatingTime is the general caption, while operatingHours and operatingWeeks carry
            /// the wording for counts in hours and in weeks. They are three separate fields, so
            /// each language words them independently.
            /// </summary>
            public string operatingTime;
            public string operatingHours;
            public string operatingWeeks;

            /// <summary>
            /// Heading text, Device information in English. deviceName below reads Device in
            /// English but Gerätename in German, so the same field does not carry quite the same
            /// wording in every entry.
            /// </summary>
            public string deviceInformation;
            public string deviceName;
            /// <summary>
            /// fw, fa and sn are the captions for firmware version, batch number and serial.
            /// English, Spanish, French and Chinese spell them out, and in those four fa ends with
            /// (FA) in parentheses, while German keeps only FW, FA and SN. Space for these captions
            /// must fit both the short and the long forms.
            /// </summary>
            public string fw;
            public string fa;
            public string sn;
            /// <summary>
            /// Hint text for the device number; the English value is 0=UPS, 1=1.sub device ... The
            /// numbers in it are only text, and nothing here parses or checks them.
            /// </summary>
            public string slaveID_extra_text;
            /// <summary>
            /// Action word for writing a value: Write in English and 写入 in Chinese. Spanish Guardar
            /// and French Enregistrer equal their own saveCustomSettings_Label, so in those two
            /// languages both actions show the same word.
            /// </summary>
            public string write_button_Text;
            /// <summary>
            /// Caption for the device number that slaveID_extra_text explains: Device number in
            /// English, Gerätenummer in German.
            /// </summary>
            public string slaveID_text;

            /// <summary>
            /// connected and disconnected are state words, while connect_toDevice and
            /// disconnect_fromDevice below are the matching action words. The English action text
            /// is Activate, not Connect.
            /// </summary>
            public string connected;
            public string disconnected;
            public string connect_toDevice;
            public string disconnect_fromDevice;

            /// <summary>
            /// A short message rather than a caption. No entry ends it with a period: No device
            /// selected in English, 未选择设备 in Chinese.
            /// </summary>
            public string noDeviceSelected;

            /// <summary>
            /// The programstart texts belong together: programstartDelay_label,
            /// programstartPath_label, programstartButtonBrowser_label and
            /// programstartButtonTest_label, plus programstart_activ. Of these, only the browse and
            /// test values are verbs in English (Browse, Run test).
            /// </summary>
            public string programstartDelay_label;
            public string programstartPath_label;
            public string programstartButtonBrowser_label;
            public string programstartButtonTest_label;
            /// <summary>
            /// Ends with a colon in English, Spanish, French (after a space) and Chinese, but the
            /// German value Programmstart aktiv has none. The colon is therefore part of each
            /// translation, not something added here.
            /// </summary>
            public string programstart_activ;
	        /// <summary>
	        /// Every entry ends this text with three plain periods rather than a single ellipsis
	        /// character, including the Chinese 事件发生时启动程序...
	        /// </summary>
	        public string startProgramIfEventsOccurs;
            /// <summary>
            /// English value No temperature tracking. With textTemperature and textTemperatureUnit,
            /// these are the temperature-related texts of each entry.
            /// </summary>
            public string noTemperatureTracking;
                    
            /// <summary>
            /// The English value is the single word Maintenance; the Chinese value 维护模式 also
            /// includes the word for mode.
            /// </summary>
            public string maintenanceMode;
            /// <summary>
            /// input and output are bare nouns (Input, Output; Eingang, Ausgang). They are separate
            /// from inputVoltage and outputVoltage, which hold the full caption for the measured
            /// quantity.
            /// </summary>
            public string input;
            public string output;
            /// <summary>
            /// Abbreviated text. English and German both use Amb. Temp., Spanish and French use the
            /// reordered Temp. amb., and Chinese writes it out as 环境温度.
            /// </summary>
            public string amb_Temp;
            /// <summary>
            /// Lengths vary widely: English Storage oversize warning, German Speicher zu groß, and
            /// the Spanish Advertencia de almacenamiento sobredimensionado, the longest of the
            /// five.
            /// </summary>
            public string storageOversizeWarning;
            /// <summary>
            /// A short mode name, IPC mode in English. It is distinct from ipcMode_Label further
            /// down, which holds the longer caption IPC shutdown signal.
            /// </summary>
            public string ipcMode;
            /// <summary>
            /// signal14_Name, signal24_Name and signal34_Name hold the same three values in all
            /// five entries. Each value starts with a space before its digits, and the space is
            /// kept verbatim wherever the value is used.
            /// </summary>
            public string signal14_Name;
            public string signal24_Name;
            public string signal34_Name;
            /// <summary>
            /// redLedName, yellowLedName and greenLedName: the English values are Alarm,
            /// Charger/Bat. mode and DC OK. greenLedName stays DC OK in every entry except Chinese,
            /// which uses 直流正常.
            /// </summary>
            public string redLedName;
            /// <summary>
            /// Every entry puts an escaped line break (\n) right after the slash, so a control that
            /// honours newlines shows this value on two lines. A translation without the \n shows
            /// on a single line.
            /// </summary>
            public string yellowLedName;
            public string greenLedName;
            /// <summary>
            /// Caption for the inverted-output option: Output inverted in English and Ausgang
            /// invertieren in German.
            /// </summary>
            public string signalInverted_Label;

            /// <summary>
            /// Names both application settings and device parameters. English, German and Chinese
            /// join the two with an ampersand, while Spanish and French write out the conjunction
            /// (y, et).
            /// </summary>
            public string setParameterSettings_Label;
            public string useUpsParameter_Label;
            /// <summary>
            /// Holds Extra in four entries and 额外 in Chinese.
            /// </summary>
            public string upsParameterExtra_Label;

            /// <summary>
            /// setFactorySettings_Label is the action word (Restore) and
            /// setFactorySettings_MainLabel is the caption for its scope (All factory settings).
            /// The action and its scope are two separate texts, so each can be worded on its own.
            /// </summary>
            public string setFactorySettings_Label;
            public string setFactorySettings_MainLabel;

            /// <summary>
            /// saveCustomSettings_Label and applySetting_Label hold identical text in all five
            /// entries: Save, Speichern, Guardar, Enregistrer and 保存. restoreCustomSettings_Label
            /// pairs with textBackupFile as Import and Export, which holds in every entry
            /// (Importieren/Exportieren, Importar/Exportar, Importer/Exporter, 导入/导出).
            /// </summary>
            public string saveCustomSettings_Label;
            public string restoreCustomSettings_Label;

            /// <summary>
            /// Separate from saveCustomSettings_Label even though all five values match, so either
            /// field can be changed without the other.
            /// </summary>
            public string applySetting_Label;

            /// <summary>
            /// English value Storage voltage very low. The word very sets it apart from
            /// signalInputVoltageLow_Label and signalOutputVoltageLow_Label, which just say the
            /// voltage is low.
            /// </summary>
            public string signalStorageVoltageLow_Label;
            /// <summary>
            /// The 85 in the field name also appears as &lt;85% inside the text of all five
            /// entries. The figure is text only: editing it here changes no threshold, and the name
            /// and the texts must be kept in step by hand.
            /// </summary>
            public string signalStorageLess85Percent_Label;
            public string signalStateOfCharging_Label;
            /// <summary>
            /// The low- and high-level captions end in [%] in every entry, so the percent unit
            /// belongs to the caption itself.
            /// </summary>
            public string stateOfChargingLowLevel_Label;
            public string stateOfChargingHighLevel_Label;

            /// <summary>
            /// Same text as overloadBehavior_FuseMode in every entry, and signalHiccupMode_Label
            /// likewise matches overloadBehavior_HiccupMode. Both English and German keep the
            /// English words Fuse mode and Hiccup mode.
            /// </summary>
            public string signalFuseMode_Label;
            /// <summary>
            /// Worded as a failure (Input voltage failure), which is distinct from
            /// signalInputVoltageLow_Label, which names a low voltage.
            /// </summary>
            public string signalInputVoltageFail_Label;
            public string signalHiccupMode_Label;

            /// <summary>
            /// English value Lifetime warning. German instead says that the storage has reached the
            /// end of its lifetime, a longer text than in the other entries.
            /// </summary>
            public string signalLiftimeWarningStorage_Label;

            /// <summary>
            /// Reads Save mode in both the English and the German entry; Spanish, French and
            /// Chinese translate it.
            /// </summary>
            public string signalSaveMode;
            /// <summary>
            /// signalMainOperation_Label and signalBufferOperation_Label name two operating states,
            /// Mains mode and Buffer mode in English. Spanish and French keep the word buffer in
            /// their texts.
            /// </summary>
            public string signalMainOperation_Label;
            public string signalBufferOperation_Label;
            public string signalInputVoltageLow_Label;
            public string signalOutputVoltageLow_Label;
            /// <summary>
            /// English value Output current is high, which is separate from the shorter Over
            /// current held by signalOvercuurent_Label.
            /// </summary>
            public string signalOutputCurrentHigh_Label;
            /// <summary>
            /// Identical in all five entries to overloadBehavior_legend_over_current: Over current,
            /// Überstrom, Sobrecorriente, Surintensité and 过电流.
            /// </summary>
            public string signalOvercuurent_Label;
            /// <summary>
            /// English value Buffer mode not possible; German Kein Pufferbetrieb möglich.
            /// </summary>
            public string signalBufferModeNotPossible_Label;
            public string signalOutputIsOff_Label;
            /// <summary>
            /// English value Exchange storage. German adds empfohlen, so that entry states a
            /// recommendation rather than a bare instruction.
            /// </summary>
            public string signalExchangeStorage_Label;
            /// <summary>
            /// signalIpcShutdown_Label and signalPcShutdown_Label differ only by the IPC or PC
            /// wording in each entry: IPC shutdown and PC shutdown in English, IPC关机 and 电脑关机 in
            /// Chinese.
            /// </summary>
            public string signalIpcShutdown_Label;
            public string signalPcShutdown_Label;
            /// <summary>
            /// A separate field from deepDischargeProtection further down. Both read Deep discharge
            /// protection in English, but German words them differently: Tiefentladeschutz here and
            /// Tiefentladungsschutz there.
            /// </summary>
            public string deepDischargeProtectionLabel;

            /// <summary>
            /// The designators R1+R2 are the same in every entry; only the not-connected wording is
            /// translated.
            /// </summary>
            public string remoute_r1_r2_open;
            /// <summary>
            /// overload and restart are single words in every entry: Overload and Restart in
            /// English, Überlast and Neustart in German, 过载 and 重启 in Chinese.
            /// </summary>
            public string overload;
            public string restart;


            /// <summary>
            /// cutInThreshold, cutOffThreshold and bufferThreshold are three parallel captions,
            /// each ending in the word threshold in English: Cut-in threshold, Cut-off threshold
            /// and Buffer threshold.
            /// </summary>
            public string cutInThreshold;
            public string cutOffThreshold;
            public string bufferThreshold;
            /// <summary>
            /// The English value is Automatic charge control, and every entry translates that
            /// charge-control wording. The value, not the field name, is what the reader sees.
            /// </summary>
            public string activeTemperatureControl;
            
            /// <summary>
            /// English value Storage management, German Speichermanagement.
            /// </summary>
            public string storageManagement;
            /// <summary>
            /// endOfChargeVoltage is the plain caption and endOfChargeVoltagePerCell is the
            /// per-cell variant. Each entry has both, so a total value and a per-cell value can be
            /// labelled separately.
            /// </summary>
            public string endOfChargeVoltage;
            public string endOfChargeVoltagePerCell;
            /// <summary>
            /// The English values are Increased buffer time here and Increased lifetime for
            /// lifetimeVoltagePerCell. In Chinese, only lifetimeVoltagePerCell contains the word
            /// for voltage (电压).
            /// </summary>
            public string buffertimeVoltagePerCell;
            public string lifetimeVoltagePerCell;
            /// <summary>
            /// English value Charge current. It differs from storageCurrentText, which holds the
            /// maximum charge current caption.
            /// </summary>
            public string chargeCurrent;

            /// <summary>
            /// A generic word for voltage (Voltage, Spannung, Voltaje, Tension, 电压), separate from
            /// the more specific captions below.
            /// </summary>
            public string voltageText;
            /// <summary>
            /// storageVoltageText and storageCurrentText carry the word or abbreviation for maximum
            /// in every entry; in English and German both start with Max. They are distinct from
            /// storageVoltage, the plain storage voltage caption.
            /// </summary>
            public string storageVoltageText;
            public string storageCurrentText;
            public string storageVoltage;
            /// <summary>
            /// inputVoltage, outputVoltage and outputCurrent share their wording with
            /// inputVoltageThreshold, outputVoltageThreshold and outputCurrentThreshold further
            /// down; the threshold fields add the word for threshold.
            /// </summary>
            public string inputVoltage;
            public string outputVoltage;
            public string outputCurrent;

            /// <summary>
            /// English value Limits and thresholds, German Grenzen und Schwellwerte.
            /// </summary>
            public string limitsAndThresholdValues;
            public string deepDischargeProtection;
            /// <summary>
            /// Same text as overloadBehaviorParamter_Button in all five entries (Overload behavior
            /// in English). Keeping two fields lets either one change without the other.
            /// </summary>
            public string overloadBehavior;
            public string overloadBehavior_FuseMode;
            public string overloadBehavior_HiccupMode;
            /// <summary>
            /// Ends with a colon in English, Spanish, French (after a space) and Chinese, while the
            /// German value Pufferzeitstatus has none.
            /// </summary>
            public string bufferTimeState_Label;
            /// <summary>
            /// The 8h and the parenthesised standard name are unchanged in the English, German and
            /// French texts. Spanish writes Máx., and Chinese translates the surrounding words but
            /// keeps the standard name.
            /// </summary>
            public string bufferTime_8hVDE_CheckBox_Label;
            /// <summary>
            /// maxBufferTime_Label and customBufferTime_Label are captions for a maximum and a
            /// user-defined buffer time. None of their values ends with a colon, unlike
            /// bufferTimeState_Label in four entries.
            /// </summary>
            public string maxBufferTime_Label;
            public string customBufferTime_Label;

            /// <summary>
            /// Ends in [s]: in every entry, with a space before the colon in French and [秒] in
            /// Chinese, so the unit and the colon are part of the text.
            /// </summary>
            public string delayTime_Label;
            /// <summary>
            /// Each entry quotes its own pcShutdownFunction text inside the sentence, in
            /// parentheses in four entries and in typographic quotes in Chinese. Changing
            /// pcShutdownFunction in one language needs the same change here, or the tooltip names
            /// a caption that no longer appears.
            /// </summary>
            public string delayTime_ToolTip;
            /// <summary>
            /// ipcShutdownTime_Label and ipcIdleTime_Label follow the same [s]: pattern as
            /// delayTime_Label. In Spanish, French and Chinese, ipcShutdownTime_Label has exactly
            /// the same text as pcShutdownTime.
            /// </summary>
            public string ipcShutdownTime_Label;
            public string ipcIdleTime_Label;
            /// <summary>
            /// Caption IPC shutdown signal in English. ipcIdleMode, ipcDelayMode and shutdownMode
            /// hold the English words IPC idle, IPC delay and Shutdown.
            /// </summary>
            public string ipcMode_Label;
            public string ipcIdleMode;
            public string ipcDelayMode;


            /// <summary>
            /// The captions from runProgram_Button to about_Button are written in capitals in the
            /// English, German, Spanish and French texts themselves (RUN PROGRAM, STATUS, EVENT,
            /// INFO), so nothing here upper-cases them. Chinese has no letter case.
            /// </summary>
            public string runProgram_Button;
            public string status_Button;
            public string event_Button;
            public string parameter_Button;
            public string system_Button;
            /// <summary>
            /// INFO in four entries and 信息 in Chinese.
            /// </summary>
            public string about_Button;
            /// <summary>
            /// Unlike the captions above it, this one is in mixed case in every Latin-script entry:
            /// IPC shutdown, IPC herunterfahren, Apagado IPC and Arrêt IPC.
            /// </summary>
            public string ipcSettungsSystem_Button;

            /// <summary>
            /// generalParamter_Button and overloadBehaviorParamter_Button are in mixed case.
            /// saveSettingsParamter_Button is in capitals in the Latin-script entries: BACKUP in
            /// English and German, RESPALDO and SAUVEGARDE.
            /// </summary>
            public string generalParamter_Button;
            public string overloadBehaviorParamter_Button;
            public string saveSettingsParamter_Button;

            /// <summary>
            /// English value Buffer current limit. German combines the English word Buffer with
            /// Stromlimit.
            /// </summary>
            public string bufferCurentLimit;
            /// <summary>
            /// powerBoost and topBoost keep the hyphenated forms Power-Boost and Top-Boost in
            /// English, German, Spanish and French; Chinese translates both.
            /// </summary>
            public string powerBoost;
            public string topBoost;
            /// <summary>
            /// Action text that repeats the fuse-mode words of signalFuseMode_Label in each entry,
            /// for example Reset fuse mode in English and 重置保险模式 in Chinese.
            /// </summary>
            public string resetFuseMode;
            /// <summary>
            /// delayTime_ToolTip quotes this text in every entry, so the two must be edited
            /// together.
            /// </summary>
            public string pcShutdownFunction;
            /// <summary>
            /// English value Shutdown-Time [s]: with a hyphen, while ipcShutdownTime_Label in the
            /// same entry reads Shutdown time [s]:.
            /// </summary>
            public string pcShutdownTime;
            /// <summary>
            /// Shutdown in both English and German; Apagado, Arrêt and 关机 in the other three
            /// entries.
            /// </summary>
            public string shutdownMode;


            /// <summary>
            /// charging and discharging are Charging and Discharging in English; Chinese appends 中
            /// to both (充电中, 放电中).
            /// </summary>
            public string charging;
            public string discharging;

            /// <summary>
            /// Caption word for language; the English value is Language.
            /// </summary>
            public string textLanguage;
            /// <summary>
            /// textTemperatureUnit and textTemperature are separate fields, Temperature unit and
            /// Temperature in English, so the unit caption and the quantity caption are worded
            /// independently.
            /// </summary>
            public string textTemperatureUnit;
            public string textTemperature;
            /// <summary>
            /// No entry's text names the application. The English value is Start application
            /// automatically when booting up.
            /// </summary>
            public string textStartUpsControlwithPcStart;
            /// <summary>
            /// English value Automatically detect device. textComportLed below holds only the word
            /// for automatic: Automatic, Automatisch, Automático, Automatique and 自动.
            /// </summary>
            public string textAutomaticDeviceScanning;
            public string textComportLed;
            /// <summary>
            /// English value Settings. textBackupFile below is the Export word that pairs with the
            /// Import word in restoreCustomSettings_Label.
            /// </summary>
            public string textSettings;
            public string textBackupFile;

            /// <summary>
            /// storageUnknown, noStorage and communicationError are status texts. English noStorage
            /// is No storage connected, while German uses the shorter kein Speicher, starting in
            /// lower case.
            /// </summary>
            public string storageUnknown;
            public string noStorage;
            public string communicationError;

            /// <summary>
            /// English writes csv in lower case, Spanish, French and Chinese write CSV, and German
            /// has Speichern unter als csv.
            /// </summary>
            public string saveAsCsv;
            /// <summary>
            /// clearEvents and eventsProtocol are Clear events and Event protocol in English,
            /// Ereignisse löschen and Ereignisprotokoll in German.
            /// </summary>
            public string clearEvents;
            public string eventsProtocol;
            /// <summary>
            /// The four tableViewColumn texts are headers for device, date, time and event, in that
            /// field order. tableViewColumnDevice has the same text as deviceName in every entry
            /// except German, where it is Gerät against Gerätename.
            /// </summary>
            public string tableViewColumnDevice;
            public string tableViewColumnDate;
            public string tableViewColumnTime;
            public string tableViewColumnEvent;

            /// <summary>
            /// English value Current state indicator; German shortens it to Aktueller Status.
            /// </summary>
            public string currentStateIndicator;
            /// <summary>
            /// Singular in English, Spanish, French and Chinese, but plural (Signalkontakte) in
            /// German.
            /// </summary>
            public string signalContact;
            /// <summary>
            /// The text is just Setting in English (Einstellung, Configuración, Paramètre, 设置).
            /// overloadPossible beside it is Possible, Möglich or Posible, the same word in English
            /// and French.
            /// </summary>
            public string overloadSettings;
	        public string overloadPossible;
            /// <summary>
            /// systemError is System error in English. savetyMode reads Safety mode in English,
            /// while German uses Sicherheitsabschaltung, so the two do not match word for word.
            /// </summary>
            public string systemError;
            public string savetyMode;
            /// <summary>
            /// Each threshold caption repeats the wording of the plain caption plus the word for
            /// threshold: Input voltage threshold in English, Eingangsspannung Schwelle in German.
            /// </summary>
            public string inputVoltageThreshold;
            public string outputVoltageThreshold;
            public string outputCurrentThreshold;
            /// <summary>
            /// English value Constant current mode; German shortens it to Konstantstrom.
            /// </summary>
            public string constantCurrentMode;

            /// <summary>
            /// energyContent and storageContent are short captions: Energy content and Storage in
            /// English, 能量 and 储能 in Chinese.
            /// </summary>
            public string energyContent;
            public string storageContent;
            /// <summary>
            /// remainingBufferTime, elapsedBufferTime and expectedBufferTime share the buffer-time
            /// wording and differ only in the qualifier: Remaining, Elapsed and Expected in
            /// English.
            /// </summary>
            public string remainingBufferTime;
            public string elapsedBufferTime;
            public string expectedBufferTime;



            /// <summary>
            /// English value Advanced settings, German Erweiterte Einstellungen.
            /// </summary>
            public string advancedSettings;
            /// <summary>
            /// The figure 12V appears in the text of all five entries, for example 12V operation
            /// mode in English and 12V Betrieb in German.
            /// </summary>
            public string oprationMode_12V;
            /// <summary>
            /// English value Charger not available; German uses Laderegler for the charger.
            /// </summary>
            public string chargerNotAvailable;
            /// <summary>
            /// English value Exclusive charging mode; Chinese 仅充电模式.
            /// </summary>
            public string onlyChargerMode;
            /// <summary>
            /// A single word in the Latin-script entries: Standby, Bereitschaft, Veille; Spanish
            /// uses En espera.
            /// </summary>
            public string standby;

            /// <summary>
            /// English speaks of full-screen mode, while the German text says maximiert
            /// (maximized).
            /// </summary>
            public string appOpenAsMaximized;
            /// <summary>
            /// textShowCloseMessage and showCloseMessageTooltips hold identical text in all five
            /// entries, as do textDenyAppClosing with denyAppClosingTooltips and the two
            /// loadImportDataByStart fields. Changing one of a pair without the other makes the
            /// caption and its tooltip differ.
            /// </summary>
            public string textShowCloseMessage;
            public string showCloseMessageTooltips;

            /// <summary>
            /// Close in wording to switchToStatusPageLabel but a separate field. Spanish, French
            /// and Chinese give both fields the same text, while English and German differ slightly
            /// between them.
            /// </summary>
            public string textSwitchToStatusPage;

            /// <summary>
            /// English value Deny application closing; its tooltip field below holds the same text
            /// in every entry.
            /// </summary>
            public string textDenyAppClosing;
            public string denyAppClosingTooltips;

            /// <summary>
            /// English value Enable fast PC-startup; Chinese 启用快速PC启动.
            /// </summary>
            public string textFastStartupMessage;

            /// <summary>
            /// Caption for importing a configuration file; the English value is Import config file.
            /// </summary>
            public string textLoadConfigFileMessage;


            /// <summary>
            /// The label reads Service mode in English. offlineModeTooltips is the only tooltip
            /// here that refers the reader to the manual.
            /// </summary>
            public string offlineModeLabel;
            public string offlineModeTooltips;

            /// <summary>
            /// Caption and tooltip for loading imported device parameters at startup; the two
            /// fields hold identical text in every entry.
            /// </summary>
            public string loadImportDataByStartLabel;
            public string loadImportDataByStartTooltips;

            /// <summary>
            /// The tooltip states about 60 seconds in all five entries. That figure is only text
            /// and sets no timer, so it must be kept in step by hand with any delay used elsewhere.
            /// </summary>
            public string switchToStatusPageLabel;
            public string switchToStatusPageTooltips;

            /// <summary>
            /// minInputVoltage and maxOutputCurrent start with Min. and Max. in English. Spanish
            /// writes the words out as mínimo and máxima.
            /// </summary>
            public string minInputVoltage;
            public string maxOutputCurrent;
            /// <summary>
            /// Starts with the word for warning followed by a comma in each Latin-script entry
            /// (Warning, Cell voltage too high), and with 警告， in Chinese, so the whole value reads
            /// as a warning sentence.
            /// </summary>
            public string overCellVoltage;
            /// <summary>
            /// The three charger texts use the word derating in English and German. Spanish and
            /// French use Reducción and Réduction, and Chinese uses 降额.
            /// </summary>
            public string chargerTemperatureDerating;
            public string chargerUndervoltageDerating;
            public string chargerCycleLock;
            /// <summary>
            /// The two boostMessage texts name, in English, a current limit value set too small and
            /// a storage voltage that is not sufficient.
            /// </summary>
            public string boostMessage_CurrentLimit;
            public string boostMessage_storageEmpty;

            /// <summary>
            /// The only question among the texts. yesText and noText below hold the answers. Each
            /// language's punctuation is inside the text: the opening ¿ in Spanish, the space
            /// before ? in French and the full-width ？ in Chinese.
            /// </summary>
            public string appCloseMessage;

            /// <summary>
            /// yesText and noText: Yes/No, Ja/Nein, Sí/No, Oui/Non and 是/否.
            /// </summary>
            public string yesText;
            public string noText;
            /// <summary>
            /// A single word, lower case in the four Latin-script entries (see, siehe, ver, voir)
            /// and 查看 in Chinese.
            /// </summary>
            public string see;


            /// <summary>
            /// Holds the same text as signalOvercuurent_Label in every entry.
            /// </summary>
            public string overloadBehavior_legend_over_current;
            /// <summary>
            /// fwUpdate_title, fwUpdate_message and fwUpdate_message2 are the firmware-update
            /// texts. English and German share the title Firmware update.
            /// </summary>
            public string fwUpdate_title;
            /// <summary>
            /// Each entry names OK inside the sentence as the confirmation it asks for. okButton
            /// holds OK in the four Latin-script entries and 确认 in Chinese.
            /// </summary>
            public string fwUpdate_message;
            public string fwUpdate_message2;
            /// <summary>
            /// Prompt for a password. passwordWrongText further down ends with an exclamation mark
            /// in every entry: with a space before it in French, full-width ！ in Chinese, and an
            /// opening ¡ in Spanish.
            /// </summary>
            public string enterPasspord;

            /// <summary>
            /// okButton and cancelButton: OK with Cancel, Abbrechen, Cancelar or Annuler, and 确认
            /// with 取消 in Chinese.
            /// </summary>
            public string okButton;
            public string cancelButton;

            /// <summary>
            /// specialistMode and viewerMode are Specialist and Viewer in English; German uses
            /// Vollzugriff and Beobachter.
            /// </summary>
            public string specialistMode;
            public string viewerMode;
            /// <summary>
            /// Error in English and Spanish; Fehler, Erreur and 错误 in the other three entries.
            /// </summary>
            public string errorText;

            /// <summary>
            /// English value The password is incorrect!; German Das Passwort ist falsch!
            /// </summary>
            public string passwordWrongText;

        }

        /// <summary>
        /// Declares ENG and DEU without explicit values, so C# numbers them 0 and 1 in declaration
        /// order. Inserting a member before DEU would renumber it, which changes any stored or
        /// compared numeric value.
        /// </summary>
        public enum Languages
        {
            /// <summary>
            /// Value 0, which is also the default of any Languages field that has not been
            /// assigned.
            /// </summary>
            ENG,
            /// <summary>
            /// Value 1.
            /// </summary>
            DEU
        }
    }
}
