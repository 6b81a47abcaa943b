/*
 * Builds a WPF parameter page at run time from the shared lists in VisuBuffer and keeps it in step
 * with them. CreateNewParameterFields clears the Page grid and places the controls: left rows from
 * parameterGeneralPageLeft (a label plus a button, combobox, textbox, checkbox or slider), left
 * and right section titles, and relay checkbox rows for signalEvents entries of type checkbox.
 * Each input control carries its list index in Tag and a name built from its kind and index, and
 * later lookups, removal and translation find controls by that name. UpdateValues shows the page
 * and pulls current values in through each entry's Get delegates, while the change handlers push
 * user edits out through SetParameterFunction or the TxPrepare relay calls. Access depends on
 * Config.specialistMode and Config.developMode: outside them, controls are dimmed and their input
 * is swallowed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using UpsControl.Communication;
using System.Runtime.CompilerServices;

namespace UpsControl
{
    /// <summary>
    /// Interaktionslogik für WindowParameterGeneral.xaml
    /// </summary>
    public partial class WindowParameterGeneral : UserControl
    {

        /// <summary>
        /// parametercontrol screen
        /// </summary>
        public WindowParameterGeneral()
        {
            // InitializeComponent has to run first so that Page and the Flat* styles read from
            // this.Resources exist before any field is built.
            InitializeComponent();
            this.Page.Background = Config.upsBackgroundParameterColor;
            // This is only the initial enablement. UpdateValues later sets Page.IsEnabled to true
            // in every mode and applies the mode restriction per control.
            this.Page.IsEnabled = Config.specialistMode || Config.developMode;

            // get actual language
            UpdateNewLanguage();

            // dynamic gui
            CreateNewParameterFields();
            // The UpdateNewLanguage call above runs before CreateNewParameterFields, which clears
            // the grid and adds labels and buttons without content, so those controls show no text
            // until UpdateNewLanguage runs again. UpdateValues later reads VisuBuffer.relaySignal
            // per relay and signal row to set the right-side checkboxes.
            VisuBuffer.InitializeRelaySignals();


            // hidden until values are updated
            this.Page.Visibility = System.Windows.Visibility.Hidden;

        }


        /// <summary>
        /// Places a left section title at the row stored in parameterGeneralPageTitleLeft[nr]. The
        /// label stays empty here; UpdateNewLanguage fills it by matching the name
        /// titleLabel_Left{nr}. Unlike the other builders it neither rejects a negative nr nor
        /// removes an element of the same name first, so it depends on ClearPage having emptied the
        /// grid.
        /// </summary>
        private void Init_titleObjectLeft(int nr)
        {
            Label titleLabel = new Label
            {
                Name = $"titleLabel_Left{nr}",
                HorizontalContentAlignment = HorizontalAlignment.Left,
                VerticalContentAlignment = VerticalAlignment.Center,
                FontFamily = Config.upsFontStandard,
                Foreground = Config.upsTextColorStandard,
                FontSize = Config.upsFontStandardSize,
                FontWeight = Config.parameter_mainLabelFontWeight
            };

            // A Border 1 unit high, aligned to the bottom of the cell, draws a gray underline
            // beneath the title text.
            Border titleBorder = new Border
            {
                Name = $"titleBorder_Left{nr}",
                Height = 1,
                Background = new SolidColorBrush(Colors.Gray),
                HorizontalAlignment = System.Windows.HorizontalAlignment.Stretch,
                VerticalAlignment = System.Windows.VerticalAlignment.Bottom,
                Margin = new Thickness(5, 0, 5, 0) // Etwas Abstand auf beiden Seiten
            };


            // Label and underline share the same cell and both span columns 0 and 1, so the line
            // runs under the whole title.
            Grid.SetRow(titleLabel, VisuBuffer.parameterGeneralPageTitleLeft[nr].guiRowNm);
            Grid.SetColumn(titleLabel, 0);
            Grid.SetColumnSpan(titleLabel, 2);

            Grid.SetRow(titleBorder, VisuBuffer.parameterGeneralPageTitleLeft[nr].guiRowNm);
            Grid.SetColumn(titleBorder, 0);
            Grid.SetColumnSpan(titleBorder, 2);


            // anchor
            Page.Children.Add(titleLabel);
            Page.Children.Add(titleBorder);
        }



        /// <summary>
        /// Builds the controls for parameterGeneralPageLeft[nr]: an optional label in column 0 and,
        /// depending on limitType, a button, combobox, textbox or checkbox in column 1, or a slider
        /// group spanning both columns. Any other limitType adds only the label. Input controls
        /// store nr in Tag so the shared handlers can find their entry, and their names (kind plus
        /// _Left{nr}) are what UpdateValues and UpdateNewLanguage search for. Calling
        /// RemoveElementsByName before adding keeps a rebuild from leaving two controls under one
        /// name.
        /// </summary>
        private void Init_objectLeft(int nr)
        {
            // Negative indexes are ignored. Indexes at or beyond the list count are not checked
            // here, so callers pass 0 to Count-1, as CreateNewParameterFields does.
            if(nr < 0)
            {
                return;
            }

            // no label, no object
            if (VisuBuffer.parameterGeneralPageLeft.Count > 0 && VisuBuffer.parameterGeneralPageLeft[nr].labelText != null)
            {
                // Label erstellen und dem Grid hinzufügen
                Label label = new Label()
                {
                    Name = $"label_Left{nr}",
                    Margin = new System.Windows.Thickness(20, 0, 0, 0),
                };
                RemoveElementsByName(label.Name);

                label.FontFamily = Config.upsFontStandard;
                label.Foreground = Config.upsTextColorStandard;
                label.FontSize = Config.upsFontStandardSize;
                label.FontWeight = Config.parameter_labelFontWeight;
                // The label moves to the right edge of column 0 only when textRightAligned is
                // true; otherwise the default alignment applies.
                if (VisuBuffer.parameterGeneralPageLeft[nr].textRightAligned == true)
                {
                    label.HorizontalAlignment = HorizontalAlignment.Right;
                }

                // The label spans rowCount rows starting at guiRowNm. The left checkbox uses the
                // same span, so both stay vertically aligned.
                Grid.SetRow(label, VisuBuffer.parameterGeneralPageLeft[nr].guiRowNm);
                Grid.SetColumn(label, 0);
                Grid.SetRowSpan(label, VisuBuffer.parameterGeneralPageLeft[nr].rowCount);
                Page.Children.Add(label);
            }


            // write fields
            if (VisuBuffer.parameterGeneralPageLeft.Count > 0)
            {
                // button (exec)
                if (VisuBuffer.parameterGeneralPageLeft[nr].limitType == "button")
                {
                    // The name becomes button_Left{nr}, which UpdateNewLanguage matches to set the
                    // caption from buttonText.
                    Button button = new Button()
                    {
                        Name = $"{VisuBuffer.parameterGeneralPageLeft[nr].limitType}_Left{nr}",
                    };
                    RemoveElementsByName(button.Name);

                    // With no actual-value reader, the control fills the cell. Otherwise the
                    // 80-unit right margin leaves room for the read-only actual-value box, which
                    // starts 120 units from the left edge of the same cell. The combobox and
                    // textbox below follow the same rule.
                    if (VisuBuffer.parameterGeneralPageLeft[nr].GetActualValueFunction == null)
                    {
                        button.Margin = new System.Windows.Thickness(20, 0, 0, 0);
                    }
                    else
                    {
                        button.Margin = new System.Windows.Thickness(20, 0, 80, 0);
                    }

                    // The style is taken from this control's own Resources indexer, so the key
                    // FlatButton has to be defined in this control's XAML resources.
                    button.Style = (Style)this.Resources["FlatButton"];

                    button.FontFamily = Config.upsFontStandard;
                    button.Foreground = Config.upsTextColorStandard;
                    button.FontSize = Config.upsFontStandardSize;
                    button.FontWeight = Config.parameter_labelFontWeight;

                    // Tag carries the list index. ButtonSettings reads it back to pick the entry
                    // whose SetParameterFunction runs.
                    button.Tag = nr;
                    button.Click += ButtonSettings;

                    Grid.SetRow(button, VisuBuffer.parameterGeneralPageLeft[nr].guiRowNm);
                    Grid.SetColumn(button, 1);
                    Page.Children.Add(button);
                }

                // combobox
                else if (VisuBuffer.parameterGeneralPageLeft[nr].limitType == "combobox")
                {
                    // A combobox entry with an empty limitValues list gets no control at all.
                    // limitValues has to be non-null here, because Count is read directly.
                    if (VisuBuffer.parameterGeneralPageLeft[nr].limitValues.Count > 0)
                    {
                        ComboBox comboBox = new ComboBox()
                        {
                            Name = $"{VisuBuffer.parameterGeneralPageLeft[nr].limitType}_Left{nr}",
                        };
                        RemoveElementsByName(comboBox.Name);

                        if (VisuBuffer.parameterGeneralPageLeft[nr].GetActualValueFunction == null)
                        {
                            comboBox.Margin = new System.Windows.Thickness(20, 3, 0, 3); // Oberer und unterer Abstand
                        }
                        else
                        {
                            comboBox.Margin = new System.Windows.Thickness(20, 3, 80, 3); // Oberer und unterer Abstand
                        }

                        comboBox.Style = (Style)this.Resources["FlatComboBox"];

                        comboBox.FontFamily = Config.upsFontStandard;
                        // The text brush is supplied through the local resource key
                        // UpsTextColorStandard, not through Foreground as on the label.
                        comboBox.Resources["UpsTextColorStandard"] = Config.upsTextColorStandard;
                        comboBox.FontSize = Config.upsFontStandardSize;
                        comboBox.FontWeight = Config.parameter_valueFontWeight;

                        // The items are the entry's own limitValues list. The ToString() text of
                        // the selected item is what LimitBox_SelectionChanged passes to
                        // SetParameterFunction.
                        comboBox.ItemsSource = VisuBuffer.parameterGeneralPageLeft[nr].limitValues;
                        comboBox.Tag = nr;
                        // SelectionChanged also fires when code changes the selection, so a
                        // selection set from code reaches SetParameterFunction as well.
                        comboBox.SelectionChanged += LimitBox_SelectionChanged;

                        Grid.SetRow(comboBox, VisuBuffer.parameterGeneralPageLeft[nr].guiRowNm);
                        Grid.SetColumn(comboBox, 1);
                        Page.Children.Add(comboBox);

                        // send actual value
                        if (VisuBuffer.parameterGeneralPageLeft[nr].GetActualValueFunction != null)
                        {
                            // This read-only twin, named textboxactualValue_Left{nr}, shares the
                            // cell with the combobox. UpdateValues hands it to
                            // GetActualValueFunction instead of GetParameterFunction.
                            TextBox textBox = new TextBox
                            {
                                Name = $"textbox" + $"actualValue_Left{nr}",
                                Margin = new System.Windows.Thickness(120, 3, 0, 3),
                            };
                            RemoveElementsByName(textBox.Name);

                            textBox.Style = (Style)this.Resources["FlatTextBox"];

                            textBox.FontFamily = Config.upsFontStandard;
                            textBox.Foreground = Config.upsSubTabColorStandard;
                            textBox.FontSize = Config.upsFontStandardSize;
                            textBox.FontWeight = Config.parameter_valueFontWeight;

                            // UpdateValues later sets IsEnabled back to true on every direct
                            // non-Label child of Page, this box included.
                            textBox.IsEnabled = false;
                            textBox.Tag = nr;
                            Grid.SetRow(textBox, VisuBuffer.parameterGeneralPageLeft[nr].guiRowNm);
                            Grid.SetColumn(textBox, 1);
                            Page.Children.Add(textBox);
                        }
                    }
                }

                // text
                else if (VisuBuffer.parameterGeneralPageLeft[nr].limitType == "textbox")
                {
                    // Editable entry field named textbox_Left{nr}. UpdateValues passes it to
                    // GetParameterFunction, and user edits go out through
                    // LimitTextBox_TextChanged.
                    TextBox textBox = new TextBox
                    {
                        Name = $"{VisuBuffer.parameterGeneralPageLeft[nr].limitType}_Left{nr}",
                    };
                    RemoveElementsByName(textBox.Name);

                    if (VisuBuffer.parameterGeneralPageLeft[nr].GetActualValueFunction == null)
                    {
                        textBox.Margin = new System.Windows.Thickness(20, 3, 0, 3);
                    }
                    else
                    {
                        textBox.Margin = new System.Windows.Thickness(20, 3, 80, 3);
                    }

                    textBox.Style = (Style)this.Resources["FlatTextBox"];

                    textBox.FontFamily = Config.upsFontStandard;
                    textBox.Resources["UpsTextColorStandard"] = Config.upsTextColorStandard;
                    textBox.FontSize = Config.upsFontStandardSize;
                    textBox.FontWeight = Config.parameter_valueFontWeight;

                    textBox.Tag = nr;
                    // TextChanged fires on every keystroke, and each intermediate text that parses
                    // is forwarded. Typing 250 can therefore send 2, then 25, then 250.
                    textBox.TextChanged += LimitTextBox_TextChanged;

                    Grid.SetRow(textBox, VisuBuffer.parameterGeneralPageLeft[nr].guiRowNm);
                    Grid.SetColumn(textBox, 1);
                    Page.Children.Add(textBox);

                    // send actual value
                    if (VisuBuffer.parameterGeneralPageLeft[nr].GetActualValueFunction != null)
                    {
                        // This is the same read-only actual-value box as in the combobox branch,
                        // with the same name pattern, margin and font setup.
                        TextBox textBox2 = new TextBox
                        {
                            Name = $"textbox" + $"actualValue_Left{nr}",
                            Margin = new System.Windows.Thickness(120, 3, 0, 3),
                        };
                        RemoveElementsByName(textBox2.Name);

                        textBox2.Style = (Style)this.Resources["FlatTextBox"];

                        textBox2.FontFamily = Config.upsFontStandard;
                        textBox2.Foreground = Config.upsSubTabColorStandard;
                        textBox2.FontSize = Config.upsFontStandardSize;
                        textBox2.FontWeight = Config.parameter_valueFontWeight;

                        textBox2.IsEnabled = false;
                        textBox2.Tag = nr;
                        Grid.SetRow(textBox2, VisuBuffer.parameterGeneralPageLeft[nr].guiRowNm);
                        Grid.SetColumn(textBox2, 1);
                        Page.Children.Add(textBox2);
                    }
                }

                // checkbox
                else if (VisuBuffer.parameterGeneralPageLeft[nr].limitType == "checkbox")
                {
                    // Left checkboxes carry the tuple (nr, eventNm) as Tag.
                    // LimitBox_SelectionChanged unpacks it and tells these boxes apart from the
                    // right-side relay boxes by the name part checkbox_Left.
                    CheckBox checkBox = new CheckBox
                    {
                        Name = $"checkbox" + $"_Left{nr}"
                    };

                    checkBox.IsChecked = false;
                    // The box starts unchecked and disabled. UpdateValues enables it, then passes
                    // it to GetParameterFunction and narrows IsEnabled to the privileged modes.
                    checkBox.IsEnabled = false;
                    checkBox.Visibility = System.Windows.Visibility.Visible;
                    checkBox.Tag = (nr, VisuBuffer.parameterGeneralPageLeft[nr].eventNm);
                    // The 1.5 scale is applied around a point a quarter of the box height above
                    // its top-left corner, so the box grows to the right and downward. A box 20
                    // high ends up spanning 2.5 to 32.5 vertically. RenderTransform does not
                    // change the space reserved in the layout.
                    checkBox.RenderTransformOrigin = new System.Windows.Point(0.0, -0.25);
                    
                    RemoveElementsByName(checkBox.Name);

                    checkBox.Margin = new System.Windows.Thickness(20, 3, 0, 3);

                    var scaleTransform = new ScaleTransform
                    {
                        ScaleX = 1.5, // Horizontale Vergrößerung um 50%
                        ScaleY = 1.5  // Vertikale Vergrößerung um 50%
                    };
                    checkBox.RenderTransform = scaleTransform;

                    // Event-Handler für das geänderte Verhalten
                    checkBox.Checked += LimitBox_SelectionChanged;
                    // Both state changes go to the shared LimitBox_SelectionChanged handler, which
                    // sends the checked state together with eventNm.
                    checkBox.Unchecked += LimitBox_SelectionChanged;

                    Grid.SetRow(checkBox, VisuBuffer.parameterGeneralPageLeft[nr].guiRowNm);
                    Grid.SetColumn(checkBox, 1);
                    Grid.SetRowSpan(checkBox, VisuBuffer.parameterGeneralPageLeft[nr].rowCount);
                    Page.Children.Add(checkBox);
                }

                // slider
                else if (VisuBuffer.parameterGeneralPageLeft[nr].limitType == "slider")
                {
                    // The slider group is a vertical stack holding the value caption, the slider,
                    // and an inner grid with the end captions and the optional actual value. The
                    // stack is placed across both left columns.
                    StackPanel stackPanel = new StackPanel
                    {
                        VerticalAlignment = VerticalAlignment.Center,
                        HorizontalAlignment = HorizontalAlignment.Stretch,
                    };

                    // The caption above the slider is named sliderTextValueName_Left{nr}.
                    // UpdateNewLanguage and UpdateValues fill it from sliderTextValue.
                    if (VisuBuffer.parameterGeneralPageLeft[nr].limitDoubleValues.Count > 0)
                    {
                        TextBlock sliderText = new TextBlock
                        {
                            Name = $"{VisuBuffer.parameterGeneralPageLeft[nr].limitType}" + $"TextValueName" + $"_Left{nr}",
                            FontFamily = Config.upsFontStandard,
                            FontSize = Config.upsFontStandardSize,
                            FontWeight = Config.parameter_valueFontWeight,
                            HorizontalAlignment = HorizontalAlignment.Center,
                            VerticalAlignment = VerticalAlignment.Bottom,
                            Margin = new System.Windows.Thickness(0, 0, 0, 0),
                            Style = (Style)this.Resources["FlatTextBlock"]
                        };

                        sliderText.Resources["UpsTextColorStandard"] = Config.upsTextColorStandard;    
                        RemoveElementsByName(sliderText.Name);
                        stackPanel.Children.Add(sliderText);
                    }

                    if (VisuBuffer.parameterGeneralPageLeft[nr].limitDoubleValues.Count > 0) {
                        // The slider moves over list indexes, not values. With five
                        // limitDoubleValues it runs from 0 to 4 in steps of 1 and snaps to whole
                        // positions, and LimitBox_SelectionChanged turns position 2 into
                        // limitDoubleValues[2]. ValueChanged also fires for values set from code.
                        Slider slider = new Slider
                        {
                            Name = $"{VisuBuffer.parameterGeneralPageLeft[nr].limitType}" + $"Name" + $"_Left{nr}",
                            Minimum = 0, // Minimum-Wert des Schiebereglers
                            Maximum = VisuBuffer.parameterGeneralPageLeft[nr].limitDoubleValues.Count - 1, // Maximum-Wert des Schiebereglers
                            TickFrequency = 1, // Schrittweite der Schiebereglerwerte
                            IsSnapToTickEnabled = true, // Aktiviert die Einrastung an den Schrittweiten
                            HorizontalAlignment = HorizontalAlignment.Stretch,
                            Margin = new System.Windows.Thickness(20, 0, 0, 0),
                            Tag = nr,
                            Background = Config.sliderBackground
                        };

                        slider.ValueChanged += LimitBox_SelectionChanged;
                        stackPanel.Children.Add(slider);
                    }

                    // grid for left and right text
                    Grid grid = new Grid()
                    {
                        HorizontalAlignment = HorizontalAlignment.Stretch
                    };

                    // The end captions are optional; the left one goes in column 0 and the right
                    // one in column 1 of the inner grid. UpdateNewLanguage sets their text from
                    // sliderTextLeft and sliderTextRight by the names sliderTextNameLeft_Left{nr}
                    // and sliderTextNameRight_Left{nr}.
                    if (VisuBuffer.parameterGeneralPageLeft[nr].sliderTextLeft != null)
                    {
                        TextBlock sliderTextNameLeft = new TextBlock
                        {
                            Name = $"{VisuBuffer.parameterGeneralPageLeft[nr].limitType}" + $"TextNameLeft" + $"_Left{nr}",
                            FontFamily = Config.upsFontStandard,
                            FontSize = Config.upsFontStandardSize,
                            FontWeight = Config.parameter_labelFontWeight,
                            HorizontalAlignment = HorizontalAlignment.Left,
                            VerticalAlignment = VerticalAlignment.Top,
                            Margin = new System.Windows.Thickness(20, 0, 0, 0),
                            Style = (Style)this.Resources["FlatTextBlock"]
                        };

                        sliderTextNameLeft.Resources["UpsTextColorStandard"] = Config.upsTextColorStandard;
                        RemoveElementsByName(sliderTextNameLeft.Name);

                        Grid.SetColumn(sliderTextNameLeft, 0);
                        grid.Children.Add(sliderTextNameLeft);
                    }

                    if (VisuBuffer.parameterGeneralPageLeft[nr].sliderTextRight!= null)
                    {
                        TextBlock sliderTextNameRight = new TextBlock
                        {
                            Name = $"{VisuBuffer.parameterGeneralPageLeft[nr].limitType}" + $"TextNameRight" + $"_Left{nr}",
                            FontFamily = Config.upsFontStandard,
                            FontSize = Config.upsFontStandardSize,
                            FontWeight = Config.parameter_labelFontWeight,
                            HorizontalAlignment = HorizontalAlignment.Right,
                            VerticalAlignment = VerticalAlignment.Top,
                            Margin = new System.Windows.Thickness(20, 0, 0, 0),
                            Style = (Style)this.Resources["FlatTextBlock"]
                        };

                        sliderTextNameRight.Resources["UpsTextColorStandard"] = Config.upsTextColorStandard;
                        RemoveElementsByName(sliderTextNameRight.Name);

                        Grid.SetColumn(sliderTextNameRight, 1);
                        grid.Children.Add(sliderTextNameRight);
                    }

                    // send actual value
                    if (VisuBuffer.parameterGeneralPageLeft[nr].GetActualValueFunction != null)
                    {
                        // The slider's actual-value box is named slideractualSliderValue{nr},
                        // without the _Left part used elsewhere. UpdateValues matches exactly this
                        // spelling.
                        TextBox textBox2 = new TextBox
                        {
                            Name = $"{VisuBuffer.parameterGeneralPageLeft[nr].limitType}" + $"actualSliderValue{nr}",
                            Margin = new System.Windows.Thickness(140, 0, 0, 0),
                        };
                        RemoveElementsByName(textBox2.Name);

                        textBox2.Style = (Style)this.Resources["FlatTextBox2"];

                        textBox2.FontFamily = Config.upsFontStandard;
                        textBox2.Foreground = Config.upsSubTabColorStandard;
                        textBox2.FontSize = Config.upsFontStandardSize;
                        textBox2.FontWeight = Config.parameter_valueFontWeight;

                        textBox2.IsEnabled = false;
                        textBox2.Tag = nr;
                        Grid.SetRow(textBox2, VisuBuffer.parameterGeneralPageLeft[nr].guiRowNm);
                        Grid.SetColumn(textBox2, 1);
                        grid.Children.Add(textBox2);
                    }


                    stackPanel.Children.Add(grid);

                    // The group takes columns 0 and 1 and the rows guiRowNm and guiRowNm+1, so the
                    // next left entry has to leave that second row free or the two will overlap.
                    Grid.SetRow(stackPanel, VisuBuffer.parameterGeneralPageLeft[nr].guiRowNm);
                    Grid.SetColumn(stackPanel, 0);
                    Grid.SetColumnSpan(stackPanel, 2);
                    Grid.SetRowSpan(stackPanel, 2);
                    Page.Children.Add(stackPanel);
                }
            }
        }


        /// <summary>
        /// Places a right-hand section header for parameterGeneralPageTitleRight[nr]. The title and
        /// underline span columns 3 to 7, and on the row below, one sub-label per non-null
        /// subLabelText goes in column 4 + x. Init_objectRight puts relay checkbox x in the same
        /// column, so sub-label x heads relay column x.
        /// </summary>
        private void Init_titleObjectRight(int nr)
        {
            if (nr < 0)
            {
                return;
            }

            // Column 3 starts the right half of the grid; the left side uses columns 0 and 1.
            int firstRightColumn = 3;

            // titel
            if (VisuBuffer.parameterGeneralPageTitleRight[nr].labelText != null)
            {

                Label titleLabel = new Label
                {
                    Name = $"titleLabel_Right{nr}",
                    HorizontalContentAlignment = HorizontalAlignment.Left,
                    VerticalContentAlignment = VerticalAlignment.Center,
                    FontFamily = Config.upsFontStandard,
                    Foreground = Config.upsTextColorStandard,
                    FontSize = Config.upsFontStandardSize,
                    FontWeight = Config.parameter_mainLabelFontWeight
                };

                RemoveElementsByName(titleLabel.Name);

                Grid.SetRow(titleLabel, VisuBuffer.parameterGeneralPageTitleLeft[nr].guiRowNm);
                Grid.SetColumn(titleLabel, firstRightColumn);
                Grid.SetColumnSpan(titleLabel, 5);


                // anchor
                Page.Children.Add(titleLabel);
            }


            // This uses the same null test as the title, so the underline appears only together
            // with a title.
            if (VisuBuffer.parameterGeneralPageTitleRight[nr].labelText != null)
            {
                Border titleBorder = new Border
                {
                    Name = $"titleBorder_Right{nr}",
                    Height = 1,
                    Background = new SolidColorBrush(Colors.Gray),
                    HorizontalAlignment = System.Windows.HorizontalAlignment.Stretch,
                    VerticalAlignment = System.Windows.VerticalAlignment.Bottom,
                    Margin = new Thickness(5, 0, 5, 0) // Etwas Abstand auf beiden Seiten
                };

                RemoveElementsByName(titleBorder.Name);

                Grid.SetRow(titleBorder, VisuBuffer.parameterGeneralPageTitleLeft[nr].guiRowNm);
                Grid.SetColumn(titleBorder, firstRightColumn);
                Grid.SetColumnSpan(titleBorder, 5);

                // anchor
                Page.Children.Add(titleBorder);
            }

            // subtitle
            if (VisuBuffer.parameterGeneralPageTitleRight[nr].subLabelText.Count > 0)
            {
                // Each sub-label's name encodes x and nr (checkboxTitleLabel{x}_Right{nr}), which
                // UpdateNewLanguage uses to look up subLabelText[x]. A null entry leaves its
                // column empty but still counts, so the labels after it keep their columns.
                for (int x = 0; x < VisuBuffer.parameterGeneralPageTitleRight[nr].subLabelText.Count; x++)
                {
                    if (VisuBuffer.parameterGeneralPageTitleRight[nr].subLabelText[x] != null)
                    {
                        Label subTitleLabel = new Label
                        {
                            Name = $"checkbox" + $"TitleLabel{x}" + $"_Right{nr}",
                            HorizontalContentAlignment = HorizontalAlignment.Left,
                            VerticalContentAlignment = VerticalAlignment.Center,
                            FontFamily = Config.upsFontStandard,
                            Foreground = Config.upsTextColorStandard,
                            FontSize = Config.upsFontStandardSize,
                            FontWeight = Config.parameter_labelFontWeight,
                            Padding = new Thickness(0)  // Verringert den Abstand zwischen Rahmen und Text
                        };

                        RemoveElementsByName(subTitleLabel.Name);

                        Grid.SetRow(subTitleLabel, VisuBuffer.parameterGeneralPageTitleLeft[nr].guiRowNm + 1);
                        Grid.SetColumn(subTitleLabel, firstRightColumn + 1 + x);

                        // anchor
                        Page.Children.Add(subTitleLabel);
                    }
                }
            }
        }

        /// <summary>
        /// Builds one row of relay checkboxes for signalEvents[nr] when its limitType is checkbox:
        /// relayNm boxes in columns 4, 5 and onward, then a label after one skipped column. With
        /// relayNm 3 the boxes go in columns 4 to 6 and the label in column 8; with relayNm 2 the
        /// boxes go in 4 and 5 and the label in 7, spanning two columns. Box names
        /// checkbox{i}_Right_Signal{nr} carry the relay index i, which LimitBox_SelectionChanged
        /// parses back out; Tag holds the signal row nr.
        /// </summary>
        private void Init_objectRight(int nr)
        {
            if (nr < 0)
            {
                return;
            }


            int newColumn = 4;

            if (VisuBuffer.signalEvents[nr].limitType == "checkbox")
            {
                for (int i = 0; i < VisuBuffer.signalEvents[nr].relayNm; i++)
                {
                    CheckBox checkBox = new CheckBox
                    {
                        Name = $"checkbox" + $"{i}" + $"_Right_Signal{nr}",
                    };

                    checkBox.IsChecked = false;
                    checkBox.Width = 30;
                    checkBox.Height = 30;
                    checkBox.RenderTransformOrigin = new System.Windows.Point(0.0, -0.25);
                    checkBox.Tag = nr;
                    RemoveElementsByName(checkBox.Name);

                    var scaleTransform = new ScaleTransform
                    {
                        ScaleX = 1.5, // Horizontale Vergrößerung um 50%
                        ScaleY = 1.5  // Vertikale Vergrößerung um 50%
                    };
                    checkBox.RenderTransform = scaleTransform;
                    // UpdateValues assigns IsChecked on these boxes on every call. When that
                    // changes the state, Checked or Unchecked fires and the handler sends the
                    // relay configuration for the row.
                    checkBox.Checked += LimitBox_SelectionChanged;
                    checkBox.Unchecked += LimitBox_SelectionChanged;

                    Grid.SetRow(checkBox, VisuBuffer.signalEvents[nr].guiRowNm);
                    Grid.SetColumn(checkBox, newColumn);
                    Page.Children.Add(checkBox);

                    newColumn++;
                }

                Label subTitleLabel = new Label
                {
                    Name = $"checkbox" + $"SignalLabel" + $"_Right{nr}",
                    HorizontalContentAlignment = HorizontalAlignment.Left,
                    VerticalContentAlignment = VerticalAlignment.Center,
                    FontFamily = Config.upsFontStandard,
                    Foreground = Config.upsTextColorStandard,
                    FontSize = Config.upsFontStandardSize,
                    FontWeight = Config.parameter_labelFontWeight,
                };

                RemoveElementsByName(subTitleLabel.Name);
                ToolTipService.SetInitialShowDelay(subTitleLabel, 100);  // Tooltipp schneller einblenden (in ms)
                ToolTipService.SetShowDuration(subTitleLabel, 5000);      // Wie lange der Tooltipp angezeigt werden soll
                ToolTipService.SetBetweenShowDelay(subTitleLabel, 100);  // Verkürzte Wartezeit zwischen Tooltipps

                // This extra increment leaves one empty column between the last relay box and the
                // label.
                newColumn++;

                Grid.SetRow(subTitleLabel, VisuBuffer.signalEvents[nr].guiRowNm);
                Grid.SetColumn(subTitleLabel, newColumn);
                // With fewer than three relays, the label extends over two columns.
                if(VisuBuffer.signalEvents[nr].relayNm < 3)
                {
                    Grid.SetColumnSpan(subTitleLabel, 2);
                }
                Page.Children.Add(subTitleLabel);
            }
        }


        /// <summary>
        /// translate gui
        /// </summary>
        public void UpdateNewLanguage()
        {
            // Re-reads every text delegate for the current language. For each direct child of
            // Page, it walks the left entries, left titles, right titles and signal events, and
            // where the child's name matches the pattern for an index, it replaces the content.
            // The delegates are invoked at this moment, so they return text for whatever language
            // Config selects now. An empty tooltip text sets ToolTip to null, so no empty tooltip
            // is shown.
            string toolTipText = string.Empty;
            foreach (var child in this.Page.Children)
            {
                // left page
                for (int i = 0; i < VisuBuffer.parameterGeneralPageLeft.Count; i++)
                {

                    // label
                    if (child is Label label)
                    {
                        if (label.Name == $"label" + $"_Left{i}")
                        {
                            label.Content = VisuBuffer.parameterGeneralPageLeft[i].labelText?.Invoke();

                            toolTipText = string.Empty;
                            if (VisuBuffer.parameterGeneralPageLeft[i].toolTipsText != null)
                            {
                                toolTipText = VisuBuffer.parameterGeneralPageLeft[i].toolTipsText?.Invoke();
                            }
                            label.ToolTip = (toolTipText != string.Empty ? toolTipText : null);
                            // continue moves on to the next index i for this child, skipping the
                            // slider lookups below for that index.
                            continue;
                        }
                    }

                    // button
                    if (child is Button button)
                    {
                        // The button caption comes from buttonText. The label in the same row is
                        // set from labelText in the branch above.
                        if (button.Name == $"button" + $"_Left{i}")
                        {
                            button.Content = VisuBuffer.parameterGeneralPageLeft[i].buttonText?.Invoke();

                            if (VisuBuffer.parameterGeneralPageLeft[i].toolTipsText != null)
                            {
                                toolTipText = VisuBuffer.parameterGeneralPageLeft[i].toolTipsText?.Invoke();
                            }
                            button.ToolTip = (toolTipText != string.Empty ? toolTipText : null);
                            continue;
                        }
                    }

                    // slider
                    string sliderName = "sliderTextNameLeft_Left" + $"{i}";
                    // Slider captions are found by name through AppData.FindChild on Page rather
                    // than by testing child. These three lookups repeat for every direct child of
                    // Page.
                    var sliderText = AppData.FindChild<TextBlock>(Page, sliderName);
                    if (sliderText != null)
                    {
                        sliderText.Text = VisuBuffer.parameterGeneralPageLeft[i].sliderTextLeft?.Invoke();
                    }

                    sliderName = "sliderTextNameRight_Left" + $"{i}";
                    sliderText = AppData.FindChild<TextBlock>(Page, sliderName);
                    if (sliderText != null)
                    {
                        sliderText.Text = VisuBuffer.parameterGeneralPageLeft[i].sliderTextRight?.Invoke();
                    }

                    sliderName = "sliderTextValueName_Left" + $"{i}";
                    sliderText = AppData.FindChild<TextBlock>(Page, sliderName);
                    if (sliderText != null)
                    {
                        // The value caption is refreshed only when the slider itself is found
                        // under limitType + Name + _Left{i}.
                        string sliderControlName = $"{VisuBuffer.parameterGeneralPageLeft[i].limitType}" + "Name" + $"_Left{i}";
                        var slider = AppData.FindChild<Slider>(Page, sliderControlName);
                        if (slider != null)
                        {
                            sliderText.Text = VisuBuffer.parameterGeneralPageLeft[i].sliderTextValue?.Invoke();
                            // This only ever narrows: a disabled slider stays disabled, and an
                            // enabled one becomes disabled outside specialist and develop mode.
                            slider.IsEnabled = slider.IsEnabled && (Config.specialistMode || Config.developMode);
                        }
                    }
                }

                // titel
                for (int i = 0; i < VisuBuffer.parameterGeneralPageTitleLeft.Count; i++)
                {
                    // Left section titles are matched by the name titleLabel_Left{i}. Their
                    // underline Border is not a Label and is skipped.
                    if (child is Label label)
                    {
                        if (label.Name == $"titleLabel" + $"_Left{i}")
                        {
                            label.Content = VisuBuffer.parameterGeneralPageTitleLeft[i].labelText?.Invoke();
                        }
                    }
                }


                // right side
                // titel
                for (int i = 0; i < VisuBuffer.parameterGeneralPageTitleRight.Count; i++)
                {
                    if (child is Label label)
                    {
                        if (label.Name == $"titleLabel" + $"_Right{i}")
                        {
                            label.Content = VisuBuffer.parameterGeneralPageTitleRight[i].labelText?.Invoke();
                        }

                        // subtitle
                        for (int j = 0; j < VisuBuffer.parameterGeneralPageTitleRight[i].subLabelText.Count; j++)
                        {
                            // Sub-labels are matched by both indexes, so subLabelText[j] of title
                            // i lands in checkboxTitleLabel{j}_Right{i}.
                            if (label.Name == $"checkbox" + $"TitleLabel{j}" + $"_Right{i}")
                            {
                                label.Content = VisuBuffer.parameterGeneralPageTitleRight[i].subLabelText[j]?.Invoke();
                            }
                        }
                    }
                }

                for (int i = 0; i < VisuBuffer.signalEvents.Count; i++)
                {                 
                    // label
                    if (child is Label label)
                    {
                        // Signal row labels take labelText, and take their tooltip from
                        // toolTipsText when it is set.
                        if (label.Name == "checkbox" + "SignalLabel" + $"_Right{i}")
                        {
                            // formatted output
                            label.Content = VisuBuffer.signalEvents[i].labelText?.Invoke();
                            if (VisuBuffer.signalEvents[i].toolTipsText != null)
                            {
                                toolTipText = VisuBuffer.signalEvents[i].toolTipsText?.Invoke();
                            }
                            label.ToolTip = (toolTipText != string.Empty ? toolTipText : null);
                        }
                    }
                }
            }
        }


        /// <summary>
        /// remove elementc within current grid
        /// </summary>
        private void RemoveElementsByName(string namePattern)
        {
            // Suchen von allen Elementen im Grid
            var elementsToRemove = Page.Children
                .OfType<FrameworkElement>()
                .Where(e => !string.IsNullOrEmpty(e.Name) && e.Name.Contains(namePattern))
                .ToList();  // .ToList() um die Kollektion zu materialisieren

            // Entfernen aller gefundenen Elemente
            foreach (var element in elementsToRemove)
            {
                // The match is a substring test on direct children of Page: the pattern
                // label_Left1 would also remove label_Left12. The matches are copied with ToList
                // first, because changing Children while enumerating it is not allowed.
                Page.Children.Remove(element);
            }
        }

        private void ClearPage()
        {
            // Kopiere die Kinder des Grids in eine separate Liste, um ungültige Vorgänge zu vermeiden
            var children = Page.Children.OfType<UIElement>().ToList();

            // Entferne jedes Kind einzeln
            foreach (var child in children)
            {
                // Removes every child, including any declared in the XAML, so afterwards Page
                // holds only what the builders add. The copy made above lets the loop remove items
                // from the live collection.
                Page.Children.Remove(child);
            }
        }


        private string SetMainInitButtonFactorySettings()
        {
            // The text is read at call time. Passing these methods as delegates lets
            // UpdateNewLanguage pick up a language switch. Config.langaugeActive must be a valid
            // index into AppData.languageItem.
            return AppData.languageItem[Config.langaugeActive].upsParameterExtra_Label;
        }


        private string ButtonFactorySettingsLabel()
        {
            return AppData.languageItem[Config.langaugeActive].setFactorySettings_MainLabel;
        }

        private string ButtonFactorySettingsText()
        {
            return AppData.languageItem[Config.langaugeActive].setFactorySettings_Label;
        }


        /// <summary>
        /// Appends the factory-settings button entry one row below row and returns that row. Its
        /// SetParameterFunction is TxPrepare.SetFactorySettings, which ButtonSettings calls with an
        /// empty string. GetParameterFunction is null, so UpdateValues fills nothing for this
        /// entry, and with no GetActualValueFunction the button takes the full cell width.
        /// </summary>
        private int InitButtonFactorySettings(int row)
        {
            // factory settings 
            row = row + 1;
            VisuBuffer.parameterGeneralPageLeft.Add(new Parameters
            {
                guiRowNm = row,
                labelText = ButtonFactorySettingsLabel,
                buttonText = ButtonFactorySettingsText,
                limitType = "button",
                limitValues = null,
                SetParameterFunction = TxPrepare.SetFactorySettings,
                GetParameterFunction = null
            });


            return row;
        }



        /// <summary>
        /// clear gui
        /// </summary>
        public void CreateNewParameterFields()
        {
            // Rebuilds in this order: clear the grid, append the factory-settings title and button
            // to the shared VisuBuffer lists, then build left entries, left titles, right titles
            // and signal rows. The appended entries become part of the lists that UpdateValues and
            // the handlers iterate.
            ClearPage();


            // Factory settings are added only when at least one left entry exists.
            if (VisuBuffer.parameterGeneralPageLeft.Count > 0)
            {
                // The title goes three rows below the last left entry and the button one row below
                // the title: last row 10 gives title row 13 and button row 14. The last entry is
                // taken as the lowest row, so parameterGeneralPageLeft has to be ordered by
                // guiRowNm.
                int localRowCount = VisuBuffer.parameterGeneralPageLeft[VisuBuffer.parameterGeneralPageLeft.Count - 1].guiRowNm;
                localRowCount++;
                localRowCount++;
                localRowCount++;
                // The title entry carries only a row and a label delegate, which is all
                // Init_titleObjectLeft reads.
                VisuBuffer.parameterGeneralPageTitleLeft.Add(new Parameters
                {
                    guiRowNm = localRowCount,
                    labelText = SetMainInitButtonFactorySettings,
                });

                // buttons without actual value, spanned row
                localRowCount = InitButtonFactorySettings(localRowCount);
            }





            // left side config setup
            for (int z = 0; z < VisuBuffer.parameterGeneralPageLeft.Count; z++)
            {
                // new fields
                Init_objectLeft(z);
            }
            for (int z = 0; z < VisuBuffer.parameterGeneralPageTitleLeft.Count; z++)
            {
                // new fields
                Init_titleObjectLeft(z);
            }


            // right side config setup
            for (int z = 0; z < VisuBuffer.parameterGeneralPageTitleRight.Count; z++)
            {
                // new fields
                Init_titleObjectRight(z);
            }
            // Signal rows come last; their checkboxes line up under the sub-labels placed by
            // Init_titleObjectRight.
            for (int z = 0; z < VisuBuffer.signalEvents.Count; z++)
            {
                // new fields
                Init_objectRight(z);
            }
        }

        /// <summary>
        /// do nothing and stop event (dead man switch)
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ClickEvent(object sender, RoutedEventArgs e)
        {
            // Verhindere weitere Ereignisse
            e.Handled = true;
        }

        /// <summary>
        /// update field values
        /// </summary>
        public void UpdateValues()
        {
            // Makes the page visible and enabled, applies the mode rules to every direct non-Label
            // control, then pulls values into the left controls through the entries' Get delegates
            // and refreshes the relay checkboxes from VisuBuffer.relaySignal.
            this.Page.Visibility = System.Windows.Visibility.Visible;
            this.Page.IsEnabled = true;


            // there maybe exceptions for elements inside grid
            Control[] exceptionsArray = new Control[] { };

            // check all controls inside grid
            foreach (var child in this.Page.Children.OfType<Control>())
            {
                if (!(child is Label))
                {
                    // exceptionsArray is empty, so this branch is taken exactly when specialist or
                    // develop mode is on.
                    if (exceptionsArray.Contains(child) || Config.specialistMode || Config.developMode)
                    {
                        child.IsEnabled = true;
                        child.Opacity = 1.0;
                        // Removing ClickEvent here undoes a block added by an earlier call made
                        // outside those modes.
                        child.PreviewMouseDown -= ClickEvent;
                        child.PreviewKeyDown -= ClickEvent;
                    }
                    else
                    {
                        // Outside the privileged modes controls stay enabled so that tooltips and
                        // values remain visible, but they are dimmed and ClickEvent swallows the
                        // mouse presses and keys.
                        child.IsEnabled = true;
                        child.Opacity = 0.3;
                        child.PreviewMouseDown -= ClickEvent;
                        child.PreviewKeyDown -= ClickEvent;
                        // Unsubscribing before subscribing keeps exactly one ClickEvent handler
                        // however often UpdateValues runs. ClickEvent marks PreviewMouseDown and
                        // PreviewKeyDown as handled, so the control never receives the click or
                        // key.
                        child.PreviewMouseDown += ClickEvent;
                        child.PreviewKeyDown += ClickEvent;
                    }
                }
            }

            // For each left entry i, every direct child of Page is tested against that entry's
            // name patterns, so the work grows with entries times children.
            for (int i = 0; i < VisuBuffer.parameterGeneralPageLeft.Count; i++)
            {


                foreach (var child in this.Page.Children)
                {
                    // combobox
                    if (child is ComboBox comboBox)
                    {
                        // Only the combobox named combobox_Left{i} receives entry i's
                        // GetParameterFunction.
                        if (comboBox.Name == $"combobox" + $"_Left{i}")
                        {
                            // cyclic transmit
                            VisuBuffer.parameterGeneralPageLeft[i].GetParameterFunction?.Invoke(comboBox);
                            continue;
                        }
                    }


                    // textbox
                    if (child is TextBox textBox)
                    {
                        if (textBox.Name == $"textbox" + $"_Left{i}")
                        {
                            // cyclic transmit
                            VisuBuffer.parameterGeneralPageLeft[i].GetParameterFunction?.Invoke(textBox);
                        }

                        else if (textBox.Name == $"textbox" + $"actualValue_Left{i}")
                        {
                            // The read-only twin box receives GetActualValueFunction, not
                            // GetParameterFunction.
                            VisuBuffer.parameterGeneralPageLeft[i].GetActualValueFunction?.Invoke(textBox);
                        }

                        else if (textBox.Name == $"slider" + $"actualSliderValue{i}")
                        {
                            // Aufrufen der gespeicherten Funktion, die den Wert setzt
                            VisuBuffer.parameterGeneralPageLeft[i].GetActualValueFunction?.Invoke(textBox);
                        }
                    }

                    // checkbox
                    else if (child is CheckBox checkBox)
                    {
                        // There is no name test here: each CheckBox child is passed to entry i's
                        // GetParameterFunction if one is set. Its IsEnabled is then narrowed to
                        // the privileged modes, and opacity 0.3 marks a disabled box.
                        VisuBuffer.parameterGeneralPageLeft[i].GetParameterFunction?.Invoke(checkBox);
                        checkBox.IsEnabled = checkBox.IsEnabled && (Config.specialistMode || Config.developMode);
                        checkBox.Opacity = (checkBox.IsEnabled == true) ? 1 : 0.3;
                    }

                    else
                    {
                        // slider
                        string sliderName = "sliderName" + $"_Left{i}";
                        // Any other child, such as a Button, Label or StackPanel, triggers a
                        // by-name search for entry i's slider, sliderName_Left{i}.
                        var slider = AppData.FindChild<Slider>(Page, sliderName);
                        if (slider != null)
                        {
                            VisuBuffer.parameterGeneralPageLeft[i].GetParameterFunction?.Invoke(slider);


                            var valueTextName = $"{VisuBuffer.parameterGeneralPageLeft[i].limitType}" + "TextValueName" + $"_Left{i}";
                            var sliderValueText = AppData.FindChild<TextBlock>(Page, valueTextName);
                            if (sliderValueText != null)
                            {
                                sliderValueText.Text = VisuBuffer.parameterGeneralPageLeft[i].sliderTextValue?.Invoke();
                                slider.IsEnabled = slider.IsEnabled && (Config.specialistMode || Config.developMode);
                                sliderValueText.IsEnabled = slider.IsEnabled;
                            }
                        }
                    }
                }
            }


            // visu display
            for (int i = 0; i < VisuBuffer.signalEvents.Count; i++)
            {
                for (int j = 0; j < VisuBuffer.signalEvents[i].relayNm; j++)
                {
                    // relaySignal is indexed as [relay j][signal row i]; the checkbox named
                    // checkbox{j}_Right_Signal{i} shows that cell.
                    string signalName = "checkbox" + $"{j}" + $"_Right_Signal{i}";
                    var signal = AppData.FindChild<CheckBox>(Page, signalName);
                    if (signal != null)
                    {
                        // An empty list for relay j leaves its boxes untouched.
                        if(VisuBuffer.relaySignal[j].Count > 0)
                        {
                            // relaySignalIpcPos marks one signal row. That row shows a relay box
                            // only while it is checked, and the box is never editable. On every
                            // other row, relay j is visible only while relay j on the IpcPos row
                            // is unchecked. For example, if the IpcPos row has relay 1 checked,
                            // relay 1's box is hidden on all other rows.
                            if(VisuBuffer.relaySignalIpcPos < VisuBuffer.signalEvents.Count && VisuBuffer.relaySignalIpcPos >= 0)
                            {
                                if(i == VisuBuffer.relaySignalIpcPos)
                                {
                                    // ipc
                                    VisuBuffer.relaySignal[j][i].visibility = VisuBuffer.relaySignal[j][i].isChecked;
                                    VisuBuffer.relaySignal[j][i].isEnabled = false;
                                }
                                else
                                {
                                    VisuBuffer.relaySignal[j][i].visibility = !VisuBuffer.relaySignal[j][VisuBuffer.relaySignalIpcPos].isChecked;
                                }
                            }
                            // The row at invertedLogicPos gets the sub-tab color as background.
                            // Nothing in this code resets it.
                            if (VisuBuffer.invertedLogicPos < VisuBuffer.signalEvents.Count && VisuBuffer.invertedLogicPos >= 0)
                            {
                                if(i == VisuBuffer.invertedLogicPos)
                                {
                                    // inverted
                                    signal.Background = Config.upsSubTabColorStandard;
                                }
                            }

                            // Assigning IsChecked raises Checked or Unchecked when the state
                            // changes. That runs LimitBox_SelectionChanged, which stores the state
                            // and sends the relay configuration unless this is the IpcPos row.
                            signal.IsChecked = VisuBuffer.relaySignal[j][i].isChecked;
                            signal.IsEnabled = VisuBuffer.relaySignal[j][i].isEnabled && (Config.specialistMode || Config.developMode);
                            signal.Opacity = (signal.IsEnabled == true) ? 1 : 0.3;
                            // Hidden rather than Collapsed, so a hidden box keeps its grid column
                            // and the other boxes do not shift.
                            signal.Visibility = (VisuBuffer.relaySignal[j][i].visibility) ? System.Windows.Visibility.Visible : System.Windows.Visibility.Hidden;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// select text box event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void LimitTextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            // reset complete gui
            if (VisuBuffer.footerDevicename == string.Empty)
            {
                // With footerDevicename empty, edits are not forwarded; the loop only clears any
                // textbox that FindName resolves under textbox0, textbox1 and so on.
                for (int i = 0; i < VisuBuffer.parameterGeneralPageLeft.Count; i++)
                {
                    var textBox = this.FindName("textbox" + $"{i}") as TextBox;
                    if (textBox != null)
                    {
                        textBox.Text = string.Empty;
                    }
                }
                return;
            }

            // new content setup
            if (sender is TextBox textBox1)
            {
                // tag check
                var tag = Convert.ToInt32(textBox1.Tag);
                // Tag holds the entry index set in Init_objectLeft; negative tags are rejected.
                if (tag < 0 || tag > VisuBuffer.parameterGeneralPageLeft.Count)
                {
                    return;
                }
                var selectedItem = textBox1.Text;
                // Only non-empty text that parses as an unsigned 16-bit number, 0 to 65535, is
                // forwarded, and it is passed on as the original string. 300 is sent, while -1,
                // 70000 or 12a are dropped silently.
                if (string.IsNullOrEmpty(selectedItem) == false)
                {
                    // check
                    if (UInt16.TryParse(selectedItem, out _) == false)
                    {
                        return;
                    }
                    else
                    {
                        // call
                        VisuBuffer.parameterGeneralPageLeft[tag].SetParameterFunction?.Invoke(selectedItem);
                    }
                }
            }
        }

        /// <summary>
        /// checkbone event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void LimitBox_SelectionChanged(object sender, RoutedEventArgs e)
        {
            // reset complete gui
            if (VisuBuffer.footerDevicename == string.Empty)
            {
                // With footerDevicename empty, no change is forwarded; comboboxes that FindName
                // resolves as combobox0, combobox1 and so on are reset to no selection. This also
                // happens for checkbox and slider events, since they share this handler.
                for (int i = 0; i < VisuBuffer.parameterGeneralPageLeft.Count; i++)
                {
                    var comboBox = this.FindName("combobox" + $"{i}") as ComboBox;
                    if (comboBox != null)
                    {
                        comboBox.SelectedIndex = -1;
                    }
                }
                return;
            }


            // new content setup
            if (sender is ComboBox comboBox1)
            {
                // tag check
                var tag = Convert.ToInt32(comboBox1.Tag);
                if (tag < 0 || tag > VisuBuffer.parameterGeneralPageLeft.Count)
                {
                    return;
                }

                // An empty selection, SelectedIndex -1 as after a reset, gives a null item and is
                // ignored, so clearing a box sends nothing.
                var selectedItem = comboBox1.SelectedItem?.ToString();
                if (string.IsNullOrEmpty(selectedItem) == false)
                {
                    // call
                    VisuBuffer.parameterGeneralPageLeft[tag].SetParameterFunction?.Invoke(selectedItem);
                }
            }

            // slider
            if (sender is Slider slider)
            {
                // tag check
                var tag = Convert.ToInt32(slider.Tag);
                if (tag < 0 || tag > VisuBuffer.parameterGeneralPageLeft.Count)
                {
                    return;
                }
                // custom value range
                int value = (int)Math.Round(slider.Value);
                // Rounding turns Value into a whole index; with snapping on, it already is one.
                // The index is range-checked against limitDoubleValues and the value at that index
                // is sent as text: index 3 of {0.5, 1, 2, 5} sends 5.
                if (value >= 0 && value < VisuBuffer.parameterGeneralPageLeft[tag].limitDoubleValues.Count)
                {
                    // call
                    VisuBuffer.parameterGeneralPageLeft[tag].SetParameterFunction?.Invoke(VisuBuffer.parameterGeneralPageLeft[tag].limitDoubleValues[value].ToString());
                }
            }

            if (sender is CheckBox checkBox)
            {
                // Right-side relay boxes carry an int Tag (the signal row) and left boxes a tuple
                // (entry index, eventNm). Any other Tag falls back to 0.
                int tag = 0;
                if (checkBox.Tag is int localNr)
                {
                    tag = localNr;
                }
                else if (checkBox.Tag is (int rowNr, int eventNr))
                {
                    tag = rowNr;
                }
                // checkbox names
                if ((checkBox.Name).Contains("checkbox") && (checkBox.Name).Contains("_Right_Signal"))
                {
                    // Recovers the relay index from the name: checkbox2_Right_Signal5 with tag 5
                    // loses checkbox and _Right_Signal5, leaving 2.
                    int index = Convert.ToInt32(checkBox.Name.Replace("checkbox", "").Replace($"_Right_Signal{tag}", ""));
                    // Changes on the IpcPos row are ignored here; UpdateValues also keeps that row
                    // disabled.
                    if (index >= 0 && index < VisuBuffer.relaySignal.Length && tag != VisuBuffer.relaySignalIpcPos)
                    {
                        if (tag >= 0 && tag < VisuBuffer.relaySignal[index].Count)
                        {
                            // The new state is stored in relaySignal first. Relay 0, 1 or 2 then
                            // triggers TxPrepare.SetSignalRelayConfig14, 24 or 34 with the signal
                            // row; higher relay indexes are stored but send nothing.
                            VisuBuffer.relaySignal[index][tag].isChecked = checkBox.IsChecked.GetValueOrDefault();

                            switch (index)
                            {
                                case 0: TxPrepare.SetSignalRelayConfig14((uint)tag); break;
                                case 1: TxPrepare.SetSignalRelayConfig24((uint)tag); break;
                                case 2: TxPrepare.SetSignalRelayConfig34((uint)tag); break;
                            }
                        }
                    }
                }

                // default names
                else if ((checkBox.Name).Contains("checkbox_Left"))
                {
                    // Left checkboxes send their checked state and eventNm, for example True, 7
                    // for eventNm 7. A null IsChecked gives an empty state part, as in , 7.
                    string localContent = checkBox.IsChecked.ToString();
                    localContent = localContent + ", " + VisuBuffer.parameterGeneralPageLeft[tag].eventNm.ToString();
                    VisuBuffer.parameterGeneralPageLeft[tag].SetParameterFunction?.Invoke(localContent);
                }
            }
        }

        /// <summary>
        /// fit popup window, opened
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ComboBox_Popup_Opened(object sender, EventArgs e)
        {
            // Caps the dropdown at half the page's current height, for example 300 for a page 600
            // high.
            if (sender is Popup popup && Page != null)
            {
                // Setzt die maximale Höhe des Popups
                popup.MaxHeight = Page.ActualHeight * 0.5; // 50% der UserControl-Höhe
            }
        }


        /// <summary>
        /// hanlde button
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ButtonSettings(object sender, RoutedEventArgs e)
        {
            if (sender is Button button)
            {
                // Tag holds the entry index from Init_objectLeft. The button passes no value, so
                // SetParameterFunction receives an empty string, as the factory-settings entry
                // expects.
                var nr = Convert.ToInt32(button.Tag);
                if (nr < 0 || nr > VisuBuffer.parameterGeneralPageLeft.Count)
                {
                    return;
                }
                if (VisuBuffer.parameterGeneralPageLeft[nr].SetParameterFunction != null)
                {
                    VisuBuffer.parameterGeneralPageLeft[nr].SetParameterFunction?.Invoke(string.Empty);
                }
            }
        }
    }
}
