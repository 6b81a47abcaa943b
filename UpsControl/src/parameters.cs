/*
 * Defines the data shapes used to build configurable rows: a backup entry for one command value, a
 * main row descriptor, and smaller descriptors for check boxes, actions without input, and images.
 * Texts and actions are supplied as delegates, so each call yields the current text rather than a
 * value fixed when the row was set up. The static backup lists on Parameters are shared by every
 * instance.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media.Imaging;

namespace UpsControl
{
    public class UpsParametersBackup
    {
        public string newCmd { get; set; }
        public uint newValue { get; set; }
        public uint deviceNum { get; set; }

        /// <summary>
        /// MemberwiseClone is shallow, but the only members are one string and two uints, so the
        /// copy shares nothing changeable with the source.
        /// </summary>
        public UpsParametersBackup Clone()
        {
            return (UpsParametersBackup)this.MemberwiseClone();
        }
    }

    public class Parameters
    {
        public int rowCount { get; set; } = 1;
        public bool textRightAligned { get; set; } = false;
        public int guiRowNm { get; set; } = 0;
        public int eventNm { get; set; } = 0;
        public int relayNm { get; set; } = 0;
        /// <summary>
        /// The text delegates default to null, so invoking one that was never assigned throws
        /// NullReferenceException.
        /// </summary>
        public LabelEventFunction labelText { get; set; } = null;
        public LabelEventFunction buttonText { get; set; } = null;
        public LabelEventFunction toolTipsText { get; set; } = null;
        public string limitType { get; set; } = string.Empty;
        public LabelEventFunction sliderTextValue { get; set; } = null;
        public LabelEventFunction sliderTextLeft { get; set; } = null;
        public LabelEventFunction sliderTextRight { get; set; } = null;
        public List<string> limitValues { get; set; } = null;
        public List<double> limitDoubleValues { get; set; } = null;
        /// <summary>
        /// Unlike limitValues and limitDoubleValues, which start as null, this list starts empty,
        /// so callers can add entries without creating it first.
        /// </summary>
        public List<Func<string>> subLabelText { get; set; } = new List<Func<string>>();

        public SetEventFunction SetParameterFunction { get; set; }
        public GetEventFunction GetParameterFunction { get; set; }
        public GetEventFunction GetActualValueFunction { get; set; }

        /// <summary>
        /// The getter receives the UIElement to fill instead of returning a value, so each
        /// implementation decides how to write into that control.
        /// </summary>
        public delegate void GetEventFunction(UIElement input);
        public delegate string LabelEventFunction();

        public delegate void SetEventFunction(string input);
        public delegate bool SetEventFunctionInt(int input);
        public delegate bool SetEventFunctionVoid();

        /// <summary>
        /// These static lists are shared by all Parameters instances and start empty. The Clone
        /// method above makes copies that can be stored separately from their source entries.
        /// </summary>
        public static List<UpsParametersBackup> FromBackup = new List<UpsParametersBackup>();
        public static List<UpsParametersBackup> FromBackupCopy = new List<UpsParametersBackup>();
        public static List<UpsParametersBackup> ToBackup = new List<UpsParametersBackup>();
    }

    public class CheckBoxParameter
    {
        public bool isEnabled { get; set; }
        public bool isChecked { get; set; }
        public bool visibility { get; set; }

        public Parameters.LabelEventFunction labelText { get; set; }

        public Parameters.SetEventFunctionInt SetParameterFunction { get; set; }

        public int eventNm { get; set; } = 0;
        public int guiRowNm { get; set; } = 0;
    }

    public class IpcParameter
    {
        public int eventNm { get; set; } = 0;
        public Parameters.SetEventFunctionVoid SetParameterFunction { get; set; }
    }

    public class ImageParameter
    {
        public BitmapImage image { get; set; }
        public Parameters.LabelEventFunction labelText { get; set; }
        public Parameters.LabelEventFunction toolTipsText { get; set; }
    }
}
