using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using UpsControl.Configuration;

namespace UpsControl
{
    /// <summary>
    /// Shared application state and helpers. Each of the six properties below raises its event
    /// with the new value; MainWindow subscribes to them to save, import, export, switch the link
    /// off and show the service versions.
    /// </summary>
    public static class AppData
    {
        public static List<Language.LanguageStore> languageItem = new List<Language.LanguageStore>();
        public static bool systemStarted = false;

        public static event Action<bool> SaveNewParametersEvent;
        public static event Action<bool> BlockLinkOffEvent;
        public static event Action<string> ExportAppParametersEvent;
        public static event Action<string> ImportAppParametersEvent;
        public static event Action<string> IpcShutdownService_versionEvent;
        public static event Action<string> IpcShutdownService_dotNetVersionEvent;

        private static bool _saveNewParameters = false;
        private static bool _setBlockLinkOff = false;
        private static string _exportAppParameters = string.Empty;
        private static string _importAppParameters = string.Empty;
        private static string _ipcShutdownService_version = string.Empty;
        private static string _ipcShutdownService_dotNetVersion = string.Empty;

        /// <summary>
        /// Callers assign systemStarted, so a change made during start-up saves nothing.
        /// </summary>
        public static bool saveNewParameters
        {
            get => _saveNewParameters;
            set
            {
                _saveNewParameters = value;
                if (value == true)
                {
                    SaveNewParametersEvent?.Invoke(value);
                }
            }
        }

        /// <summary>
        /// Toggled by the flasher; every change takes the live link down.
        /// </summary>
        public static bool setBlockLinkOff
        {
            get => _setBlockLinkOff;
            set { _setBlockLinkOff = value; BlockLinkOffEvent?.Invoke(value); }
        }

        /// <summary>
        /// Folder the settings and parameters are exported to.
        /// </summary>
        public static string exportAppParameters
        {
            get => _exportAppParameters;
            set { _exportAppParameters = value; ExportAppParametersEvent?.Invoke(value); }
        }

        /// <summary>
        /// File the settings and parameters are imported from.
        /// </summary>
        public static string importAppParameters
        {
            get => _importAppParameters;
            set { _importAppParameters = value; ImportAppParametersEvent?.Invoke(value); }
        }

        public static string ipcShutdownService_version
        {
            get => _ipcShutdownService_version;
            set { _ipcShutdownService_version = value; IpcShutdownService_versionEvent?.Invoke(value); }
        }

        public static string ipcShutdownService_dotNetVersion
        {
            get => _ipcShutdownService_dotNetVersion;
            set { _ipcShutdownService_dotNetVersion = value; IpcShutdownService_dotNetVersionEvent?.Invoke(value); }
        }

        /// <summary>
        /// Made at the first LoadImage, so the class also loads where WPF cannot run.
        /// </summary>
        private static Dictionary<string, BitmapImage> imageCache;

        /// <summary>
        /// Loads an image file once and keeps it; an empty path or a missing or unreadable file
        /// gives null.
        /// </summary>
        public static BitmapImage LoadImage(string path)
        {
            if (string.IsNullOrEmpty(path))
            {
                return null;
            }
            imageCache ??= new Dictionary<string, BitmapImage>();
            if (imageCache.TryGetValue(path, out BitmapImage image))
            {
                return image;
            }
            if (File.Exists(path) == false)
            {
                return null;
            }
            try
            {
                image = new BitmapImage();
                image.BeginInit();
                image.UriSource = new Uri(Path.GetFullPath(path), UriKind.Absolute);
                image.CacheOption = BitmapCacheOption.OnLoad;
                image.EndInit();
                image.Freeze();
            }
            catch
            {
                image = null;
            }
            imageCache[path] = image;
            return image;
        }

        public static ImageSource ConvertStringToImageSource(string path)
        {
            return LoadImage(path);
        }

        public static uint SetBit(uint value, int bitNumber, bool set)
        {
            return set ? value | (1u << bitNumber) : value & ~(1u << bitNumber);
        }

        /// <summary>
        /// Digits only; an empty text counts as numeric (as WindowRunProgram.IsTextNumeric).
        /// </summary>
        public static bool IsTextNumeric(string text)
        {
            return text.All(char.IsDigit);
        }

        /// <summary>
        /// "21.5V" gives "21.5": keeps digits, sign and decimal separator.
        /// </summary>
        public static string RemoveUnits(string text)
        {
            return new string(text.Where(c => char.IsDigit(c) || c == '.' || c == ',' || c == '-').ToArray());
        }

        /// <summary>
        /// celsius is the amount of the reading; inverted marks a reading below zero. Shows one
        /// decimal and the unit, in Fahrenheit when the unit says so.
        /// </summary>
        public static string TemperaturToCelsiusOrFahrenheit(double celsius, string unit, bool inverted)
        {
            double value = inverted ? -celsius : celsius;
            if (unit == "°F")
            {
                value = value * 9.0 / 5.0 + 32.0;
            }
            return value.ToString("F1", CultureInfo.InvariantCulture) + " " + unit;
        }

        /// <summary>
        /// "label: h:mm:ss" for a time in seconds.
        /// </summary>
        public static string TimeConverter(uint seconds, string label)
        {
            return string.Format("{0}: {1}:{2:00}:{3:00}", label, seconds / 3600, seconds % 3600 / 60, seconds % 60);
        }

        /// <summary>
        /// Gives the text of one active relay reason and counts the reasons in contentSize.
        /// </summary>
        public static string SignalRelayTextFootArea(ref byte contentSize, string text)
        {
            contentSize++;
            return text;
        }

        /// <summary>
        /// Searches the logical tree below parent for the element of that name, so controls of
        /// pages that were never shown are found too. T is only constrained to a class: a WPF type
        /// there would keep the whole class from loading where WPF cannot run.
        /// </summary>
        public static T FindChild<T>(DependencyObject parent, string childName) where T : class
        {
            foreach (object child in LogicalTreeHelper.GetChildren(parent))
            {
                if (child is not DependencyObject element)
                {
                    continue;
                }
                if (element is T found && element is FrameworkElement frameworkElement && frameworkElement.Name == childName)
                {
                    return found;
                }
                T result = FindChild<T>(element, childName);
                if (result != null)
                {
                    return result;
                }
            }
            return null;
        }
    }
}
