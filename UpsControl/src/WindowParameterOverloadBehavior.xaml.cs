/*
 * A WPF parameter page for overload behaviour that fills named controls from the VisuBuffer lists,
 * matching each control by a name suffix that is the list index plus one. The constructor styles
 * the labels from Config, loads the info images and texts, and leaves the page hidden.
 * UpdateValues then shows the page when checkbox entries exist, dims the controls for users
 * outside specialist or develop mode, and pushes visibility, checked state, images and tooltips. A
 * checkbox click writes the new state back into VisuBuffer and passes that index to
 * TxPrepare.SetDeviceControlOverload.
 */
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;

namespace UpsControl
{
    public partial class WindowParameterOverloadBehavior : System.Windows.Controls.UserControl
    {

        public WindowParameterOverloadBehavior()
        {
            InitializeComponent();

            Page.Background = Config.upsBackgroundParameterColor;
            // Only the initial state; UpdateValues later sets IsEnabled to true in every mode and
            // uses dimming and swallowed input instead.
            Page.IsEnabled = Config.specialistMode || Config.developMode;


            OverloadTitleLabel_1.FontFamily = Config.upsFontStandard;
            OverloadTitleLabel_1.Foreground = Config.upsTextColorStandard;
            OverloadTitleLabel_1.FontSize = Config.upsFontStandardSize;
            OverloadTitleLabel_1.FontWeight = Config.parameter_mainLabelFontWeight;


            OverloadCheckBoxLabel_1.FontFamily = Config.upsFontStandard;
            OverloadCheckBoxLabel_1.Foreground = Config.upsTextColorStandard;
            OverloadCheckBoxLabel_1.FontSize = Config.upsFontStandardSize;
            OverloadCheckBoxLabel_1.FontWeight = Config.parameter_labelFontWeight;

            OverloadCheckBoxLabel_2.FontFamily = Config.upsFontStandard;
            OverloadCheckBoxLabel_2.Foreground = Config.upsTextColorStandard;
            OverloadCheckBoxLabel_2.FontSize = Config.upsFontStandardSize;
            OverloadCheckBoxLabel_2.FontWeight = Config.parameter_labelFontWeight;

            OverloadCheckBoxLabel_3.FontFamily = Config.upsFontStandard;
            OverloadCheckBoxLabel_3.Foreground = Config.upsTextColorStandard;
            OverloadCheckBoxLabel_3.FontSize = Config.upsFontStandardSize;
            OverloadCheckBoxLabel_3.FontWeight = Config.parameter_labelFontWeight;

            //parameter to program overload behavior setting
            OverloadTitleLabel_2.FontFamily = Config.upsFontStandard;
            OverloadTitleLabel_2.Foreground = Config.upsTextColorStandard;
            OverloadTitleLabel_2.FontSize = Config.upsFontStandardSize;
            OverloadTitleLabel_2.FontWeight = Config.parameter_mainLabelFontWeight;

            OverloadCheckBoxLabel_4.FontFamily = Config.upsFontStandard;
            OverloadCheckBoxLabel_4.Foreground = Config.upsTextColorStandard;
            OverloadCheckBoxLabel_4.FontSize = Config.upsFontStandardSize;
            OverloadCheckBoxLabel_4.FontWeight = Config.parameter_labelFontWeight;

            OverloadCheckBoxLabel_5.FontFamily = Config.upsFontStandard;
            OverloadCheckBoxLabel_5.Foreground = Config.upsTextColorStandard;
            OverloadCheckBoxLabel_5.FontSize = Config.upsFontStandardSize;
            OverloadCheckBoxLabel_5.FontWeight = Config.parameter_labelFontWeight;
            // Info images and texts are set once here; UpdateValues refreshes tooltips, checkbox
            // states and overload images later.
            CreateNewParameterFields();
            UpdateNewLanguage();// update text language!
            // The page stays hidden until UpdateValues finds at least one entry in
            // VisuBuffer.overloadCheckBox.
            Page.Visibility = Visibility.Hidden;// page is in default hidden

        }

        /// <summary>
        /// For every child, scans all info image entries and gives an Image named
        /// OverloadInfoSymbol_n the image of entry n-1; for example, entry 0 goes to
        /// OverloadInfoSymbol_1. Images with no matching entry keep their current source.
        /// </summary>
        public void CreateNewParameterFields()
        {
            foreach (FrameworkElement source in Page.Children)
            {
                for (int i = 0; i < VisuBuffer.overloadInfoImage.Count; i++)
                {
                    if (source is Image)
                    {
                        if (source.Name == "OverloadInfoSymbol_" + $"{(i + 1)}")
                        {
                            (source as Image).Source = VisuBuffer.overloadInfoImage[i].image;
                        }
                    }
                }

            }
        }

        /// <summary>
        /// Each checkbox label takes its text by calling the entry's labelText delegate, so the
        /// text comes from the active language at call time; a null delegate leaves the label
        /// content unchanged.
        /// </summary>
        public void UpdateNewLanguage()
        {
            foreach (FrameworkElement source in Page.Children)
            {
                for (int i = 0; i < VisuBuffer.overloadCheckBox.Count; i++)
                {
                    if (source is Label)
                    {
                        if (source.Name == "OverloadCheckBoxLabel_" + $"{(i + 1)}")
                        {
                            if (VisuBuffer.overloadCheckBox[i].labelText != null)
                            {
                                (source as Label).Content = VisuBuffer.overloadCheckBox[i].labelText();
                            }
                        }
                    }
                }
            }
            // The two titles are looked up by the active language index: the first shows the
            // overload entry and the second the restart entry.
            OverloadTitleLabel_1.Content = AppData.languageItem[Config.langaugeActive].overload;
            OverloadTitleLabel_2.Content = AppData.languageItem[Config.langaugeActive].restart;

        }

        /// <summary>
        /// Attached to PreviewMouseDown and PreviewKeyDown only for dimmed controls in
        /// UpdateValues.
        /// </summary>
        private void ClickEvent(object sender, RoutedEventArgs e)
        {
            // Marking the preview event handled stops the mouse-down or key from reaching the checkbox,
            // so a dimmed control never toggles.
            e.Handled = true;
        }

        /// <summary>
        /// update parameter values by event
        /// </summary>
        public void UpdateValues()
        {
            bool visible = false;
            Page.Visibility = VisuBuffer.overloadCheckBox.Count > 0 ? Visibility.Visible : Visibility.Hidden;
            Page.IsEnabled = true;// page is enable at all Times! - its only a buffer
            // With this array empty, the Contains test is never true and only the two mode flags
            // decide which branch runs.
            Control[] exceptionControls = { };
            // OfType<Control> skips Image elements, and labels are excluded below, so only
            // checkboxes and other controls get dimmed.
            foreach (var source in Page.Children.OfType<Control>())                                                                     //  enable / disable
            {
                if (!(source is Label))
                {
                    if (exceptionControls.Contains(source) || Config.specialistMode || Config.developMode)        //  set content enable if not system online
                    {
                        source.IsEnabled = true;
                        source.Opacity = 1;
                        // Removing the handler undoes an earlier dimmed state when the mode
                        // changes; removing a handler that was never attached does nothing.
                        source.PreviewMouseDown -= ClickEvent;
                        source.PreviewKeyDown -= ClickEvent;
                    }
                    else
                    {
                        // Controls stay enabled but are dimmed and their mouse-down and keys are swallowed,
                        // so other users see the current values without being able to change them.
                        // The handler is removed before it is added, so calling UpdateValues
                        // repeatedly attaches it only once.
                        source.IsEnabled = true;                                                                                    //  set content disable if system online
                        source.Opacity = 0.3;
                        source.PreviewMouseDown -= ClickEvent;
                        source.PreviewKeyDown -= ClickEvent;
                        source.PreviewMouseDown += ClickEvent;
                        source.PreviewKeyDown += ClickEvent;
                    }
                }
            }

            foreach (FrameworkElement source in Page.Children)
            {
                // checkbox
                for (int i = 0; i < VisuBuffer.overloadCheckBox.Count; i++)
                {
                    // An entry counts as visible only when it has a label text delegate and its
                    // visibility flag is set; this one value drives both its label and its
                    // checkbox.
                    visible = VisuBuffer.overloadCheckBox[i].labelText != null && VisuBuffer.overloadCheckBox[i].visibility;

                    // label
                    if (source is Label)
                    {
                        if (source.Name == "OverloadCheckBoxLabel_" + $"{(i + 1)}")
                        {
                            source.Visibility = visible ? Visibility.Visible : Visibility.Hidden;
                        }
                    }

                    // checkbox
                    if (source is CheckBox)
                    {
                        if (source.Name == "OverloadCheckBox_" + $"{(i + 1)}")
                        {
                            source.Visibility = visible ? Visibility.Visible : Visibility.Hidden;
                            (source as CheckBox).IsChecked = VisuBuffer.overloadCheckBox[i].isChecked;
                            // This runs after the dimming loop set every control enabled, so the
                            // entry's own isEnabled flag decides in the end.
                            source.IsEnabled = VisuBuffer.overloadCheckBox[i].isEnabled;
                        }
                    }
                }


                // image
                for (int i = 0; i < VisuBuffer.overloadImage.Count; i++)
                {
                    if (source is Image)
                    {
                        // Overload images are matched by the OverloadSymbol_n prefix, a different
                        // name set from the info symbols.
                        if (source.Name == "OverloadSymbol_" + $"{(i + 1)}")
                        {
                            (source as Image).Source = VisuBuffer.overloadImage[i].image;
                        }
                    }
                  
                }


                for (int i = 0; i < VisuBuffer.overloadInfoImage.Count; i++)       //  info symbol
                {
                    if (source is Image)
                    {
                        if (source.Name == "OverloadInfoSymbol_" + $"{(i + 1)}")
                        {
                            // The tooltip delegate is called on every update, so the text follows
                            // the active language; when the delegate is null, the earlier tooltip
                            // stays.
                            if (VisuBuffer.overloadInfoImage[i].toolTipsText != null)
                            {
                                (source as Image).ToolTip = VisuBuffer.overloadInfoImage[i].toolTipsText();
                            }
                        }
                    }
                }




            }
        }

        /// <summary>
        /// checkbox clicked
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OverloadCheckBox_Click(object sender, RoutedEventArgs e)
        {
            CheckBox self = sender as CheckBox;
            if (self != null)
            {
                // The Tag holds the zero-based index of the checkbox; for example, a Tag of 2 maps
                // to OverloadCheckBox_3 and to overloadCheckBox[2].
                var tagIndex = Convert.ToInt32(self.Tag);

                // A Tag beyond the buffer returns early, so nothing is stored or sent.
                if (tagIndex >= VisuBuffer.overloadCheckBox.Count)
                {
                    return;
                }

                foreach (FrameworkElement source in Page.Children)
                {
                    if (source is CheckBox)
                    {
                        if (source.Name == "OverloadCheckBox_" + $"{(tagIndex + 1)}")
                        {
                            // The new state is stored in the buffer before the call below, which
                            // is passed only the index.
                            VisuBuffer.overloadCheckBox[tagIndex].isChecked = (source as CheckBox).IsChecked.Value;
                            UpsControl.Communication.TxPrepare.SetDeviceControlOverload(tagIndex);
                        }
                    }
                }
            }
        }
    }
}
