/*
 * Static state shared by the pages: role switches, saved user settings, runtime values, branding
 * texts, image paths, fonts and brushes. LoadVisuParameter must run before any page is built,
 * because pages such as WindowSoftwareSettings read the fonts and brushes in their constructors,
 * and those fields stay null until it runs. It first loads the languages if none are there. It
 * then builds the brushes and fonts and lets Storage overwrite the saved user settings from
 * settings.json. Only after that does it decide, from the just-loaded loadImportDataByStart,
 * whether the imported parameter set becomes the active one.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using UpsControl.Configuration;
using UpsControl.Services;

namespace UpsControl
{
    /// <summary>
    /// Branding, visual settings, user settings and runtime switches shared by all pages. The
    /// WPF objects are made in LoadVisuParameter, so the class also loads where WPF cannot run.
    /// </summary>
    public static class Config
    {
        /// <summary>
        /// Colours of the footer LED cycle; greyLed is the off state.
        /// </summary>
        public enum LEDs { greyLed, greenLed, yellowLed, redLed }

        // Rollen und Passwörter
        public static bool developMode = false;
        public static bool specialistMode = false;
        public static string developMode_password = "develop";
        public static string specialistMode_password = string.Empty;
        public static string specialistMode_password_def = "specialist";
        public static string password_reset = "reset";

        // Benutzereinstellungen (gespeichert)
        public static int langaugeActive = 0;
        /// <summary>
        /// The settings page offers "°C" and "°F"; AppData.TemperaturToCelsiusOrFahrenheit converts
        /// only when the text is exactly "°F", so any other value is shown unconverted.
        /// </summary>
        public static string temperatureUnitActive = "°C";
        public static bool appOpenAsMaximized = false;
        public static bool appCloseMessage = false;
        public static bool denyAppClosing = false;
        public static bool switchToStatusPage = false;
        /// <summary>
        /// When true, LoadVisuParameter copies the saved imported set into Parameters.FromBackup at
        /// start. An import through Storage.LoadAndVerifyParameters keeps this PC's value and
        /// ignores the one in the file.
        /// </summary>
        public static bool loadImportDataByStart = false;
        /// <summary>
        /// Serial port name; empty means the ports are scanned automatically.
        /// </summary>
        public static string comPort = string.Empty;

        /// <summary>
        /// The run-program arrays get this length when the class initialises. Storage.Apply
        /// replaces them with the arrays from the settings file, so after loading, their lengths
        /// follow the file and not this count.
        /// </summary>
        public static int maxRunProgram = 2;
        public static bool[] runProgramActiv = new bool[maxRunProgram];
        public static uint[] runProgramEvents = new uint[maxRunProgram];
        public static uint[] runProgramDelay = new uint[maxRunProgram];
        public static string[] runProgramPath = new string[maxRunProgram];
        /// <summary>
        /// Not part of the settings file, so it starts all false on every run.
        /// </summary>
        public static bool[] runProgram = new bool[maxRunProgram];

        // Laufzeitwerte
        public static bool loadImportDataActiv = false;
        /// <summary>
        /// From here on, nothing is written to or read from the settings file by Storage.
        /// </summary>
        public static bool pcShutdownActive = false;
        public static uint pcShutdownDelay = 0;
        public static uint ledRedImageTact = 0;
        public static uint ledYellowImageTact = 0;
        public static uint ledGreenImageTact = 0;
        /// <summary>
        /// Starts at greyLed, the off state of the footer LED cycle.
        /// </summary>
        public static LEDs communicationLedNumber = LEDs.greyLed;
        public static string communicationLed = string.Empty;
        public static string communicationStatusText = string.Empty;
        public static string appDotNetVersion = string.Empty;
        public static string ipcShutdownServiceTitle = string.Empty;
        public static int thisMinWidth = 0;
        public static int thisMinHeight = 0;

        // Texte
        public static string companyName = "Vendor";
        public static string upsTitleApp = "UpsControl";
        public static string upsTabAboutTitleApp = "UpsControl";
        public static string upsTabAboutTextApp = "Monitoring and configuration of uninterruptible power supplies";
        public static string companyAddressText = "Street 1, 00000 City";
        public static string companyPhoneText = "+00 000 000000";
        public static string companyEmailText = "info@example.com";

        // Bilder
        public static string imagesPath = Path.Combine(AppContext.BaseDirectory, "images");
        public static string iconImage = Path.Combine(imagesPath, "icon.png");
        public static string logoImage = Path.Combine(imagesPath, "logo.png");
        public static string noDeviceShow = Path.Combine(imagesPath, "noDevice.png");
        public static string infoSymbolImage = Path.Combine(imagesPath, "symbols", "info.png");
        public static string standortSymbolImage = Path.Combine(imagesPath, "symbols", "standort.png");
        public static string phoneSymbolImage = Path.Combine(imagesPath, "symbols", "phone.png");
        public static string emailSymbolImage = Path.Combine(imagesPath, "symbols", "email.png");
        public static string switchOnImage = Path.Combine(imagesPath, "symbols", "switchOn.png");
        public static string switchOffImage = Path.Combine(imagesPath, "symbols", "switchOff.png");
        public static string ledGreenImage = Path.Combine(imagesPath, "led", "green.png");
        public static string ledGreyImage = Path.Combine(imagesPath, "led", "grey.png");
        public static string ledRedImage = Path.Combine(imagesPath, "led", "red.png");
        public static string ledYellowImage = Path.Combine(imagesPath, "led", "yellow.png");

        // Schriften
        public static FontFamily upsFontStandard;
        public static FontFamily upsSubTabFont;
        public static FontFamily upsTabFont;
        public static double upsFontStandardSize = 14;
        public static double upsFontSmallSize = 12;
        public static double upsTabFontSize = 16;
        /// <summary>
        /// Getters, so these read the WPF FontWeights on each access instead of at type
        /// initialisation.
        /// </summary>
        public static FontWeight parameter_labelFontWeight => FontWeights.Normal;
        public static FontWeight parameter_mainLabelFontWeight => FontWeights.Bold;
        public static FontWeight parameter_valueFontWeight => FontWeights.SemiBold;

        // Farben
        public static Brush upsTextColorStandard;
        public static SolidColorBrush upsBackgroundColor;
        public static SolidColorBrush upsHeadLineBackgroundColor;
        public static SolidColorBrush upsHeadLineSpecialistModeBackgroundColor;
        public static SolidColorBrush upsHeadLineDeveloperModeBackgroundColor;
        public static Brush upsBackgroundParameterColor;
        public static Brush upsBackgroundVariableColor;
        public static Brush upsDeviceInfoBackgroundColor;
        public static Brush upsSubTabColorStandard;
        public static Brush sliderBackground;
        public static Brush updateLabelTextColor;

        /// <summary>
        /// Runs once before InitializeComponent: texts, brushes, fonts, then the saved user
        /// settings and the saved imported parameter set.
        /// </summary>
        public static void LoadVisuParameter()
        {
            // Languages load only once; a repeated call keeps the existing list. Pages index it
            // with langaugeActive, so it must not stay empty.
            if (AppData.languageItem.Count == 0)
            {
                Language.LoadAll();
            }

            // Each call creates new brush objects; controls that were given the earlier brushes
            // keep them.
            upsTextColorStandard = new SolidColorBrush(Color.FromRgb(0x20, 0x20, 0x20));
            upsBackgroundColor = new SolidColorBrush(Colors.White);
            upsHeadLineBackgroundColor = new SolidColorBrush(Color.FromRgb(0xD0, 0xD8, 0xE0));
            upsHeadLineSpecialistModeBackgroundColor = new SolidColorBrush(Color.FromRgb(0xF0, 0xC0, 0x60));
            upsHeadLineDeveloperModeBackgroundColor = new SolidColorBrush(Color.FromRgb(0xE0, 0x70, 0x70));
            upsBackgroundParameterColor = new SolidColorBrush(Color.FromRgb(0xF4, 0xF4, 0xF4));
            upsBackgroundVariableColor = new SolidColorBrush(Color.FromRgb(0xE8, 0xEC, 0xF0));
            upsDeviceInfoBackgroundColor = new SolidColorBrush(Color.FromRgb(0xF8, 0xF8, 0xE8));
            upsSubTabColorStandard = new SolidColorBrush(Color.FromRgb(0x30, 0x60, 0x90));
            sliderBackground = new SolidColorBrush(Colors.Gray);
            updateLabelTextColor = new SolidColorBrush(Colors.DarkRed);

            upsFontStandard = new FontFamily("Segoe UI");
            // All three names point to one FontFamily object.
            upsSubTabFont = upsFontStandard;
            upsTabFont = upsFontStandard;

            // Runs after the defaults above, so the values from the file overwrite them. A missing
            // or unparsable file leaves the defaults in place. It must also come before the check
            // below, since loadImportDataByStart is one of the values it loads.
            new Storage().LoadParameters();

            if (loadImportDataByStart == true)
            {
                // Each entry is Clone()d into a new list, so FromBackup and FromBackupCopy are
                // never the same list object.
                Parameters.FromBackup = Parameters.FromBackupCopy.Select(x => x.Clone()).ToList();
            }
        }
    }
}
