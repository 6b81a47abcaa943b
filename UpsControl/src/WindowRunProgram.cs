/*
 * Provides a WPF settings page for up to two external programs, each launched after a delay once a
 * trigger request arrives. The constructor styles the fixed controls and builds one row of
 * per-program checkboxes for each signal event of type "checkbox". UpdateValues copies delay, path
 * and event selections from Config into the page, rebuilds the event rows when initNewDevice is
 * set, and turns each program's trigger request into starting or stopping that program's timer.
 * The timer tick, the test buttons and the event handlers all use StartFile or write back into the
 * shared Config arrays. Each write-back also sets AppData.saveNewParameters, but only after
 * AppData.systemStarted is true.
 */
using System.Windows;
using System.Windows.Controls;
using System.IO;
using System.Security.Cryptography;
using System;
using WpfAnimatedGif;
using System.Windows.Threading;
using System.Windows.Media.Animation;
using System.Windows.Media;
using System.Collections.Generic;
using System.Diagnostics;
using Microsoft.Win32;
using System.Dynamic;
using System.Windows.Input;
using System.Linq;

namespace UpsControl
{
    public partial class WindowRunProgram : UserControl
    {
        /// <summary>
        /// Set from outside to make the next UpdateValues call remove and rebuild the event
        /// checkbox rows and refresh their texts; UpdateValues clears it again.
        /// </summary>
        public bool initNewDevice;

        /// <summary>
        /// One one-shot countdown per program, indexed like the Config.runProgram* arrays; the
        /// array holds two timers.
        /// </summary>
        private DispatcherTimer[] programStartTimer = new DispatcherTimer[2];

        /// <summary>
        /// First signal-event index that gets a checkbox row; lower indices are skipped by
        /// CreateNewParameterFields.
        /// </summary>
        int bitOffset = 1;

        /// <summary>
        /// Trigger state seen on the previous UpdateValues pass, per program; comparing it with
        /// Config.runProgram detects a new request or a withdrawn one.
        /// </summary>
        bool[] runProgram = { false, false };

        public WindowRunProgram()
        {
            InitializeComponent();

            // Every timer shares one Tick handler, which finds its program number by comparing the
            // sender against this array.
            for( int i = 0; i < Config.maxRunProgram; i++ )
            { 
                programStartTimer[i] = new DispatcherTimer();
                programStartTimer[i].Tick += new EventHandler( ProgramStartTimerEvent );
            }

            // desing entry 
            Page.Background = Config.upsBackgroundParameterColor;
            // Only a starting value: UpdateValues later sets IsEnabled to true and shows
            // restricted mode through dimming and swallowed input instead.
            Page.IsEnabled = Config.specialistMode | Config.developMode;

            runProg0_Label.FontFamily = Config.upsFontStandard;
            runProg0_Label.Foreground = Config.upsTextColorStandard;
            runProg0_Label.FontSize = Config.upsFontStandardSize;
            runProg0_Label.FontWeight = Config.parameter_mainLabelFontWeight;

            runProgDelay0_Label.FontFamily = Config.upsFontStandard;
            runProgDelay0_Label.Foreground = Config.upsTextColorStandard;
            runProgDelay0_Label.FontSize = Config.upsFontStandardSize;
            runProgDelay0_Label.FontWeight = Config.parameter_labelFontWeight;

            runProgDelay0_TextBox.FontFamily = Config.upsFontStandard;
            runProgDelay0_TextBox.Foreground = Config.upsTextColorStandard;
            runProgDelay0_TextBox.FontSize = Config.upsFontStandardSize;
            runProgDelay0_TextBox.FontWeight = Config.parameter_labelFontWeight;

            runProg0_subLabel.FontFamily = Config.upsFontStandard;
            runProg0_subLabel.Foreground = Config.upsTextColorStandard;
            runProg0_subLabel.FontSize = Config.upsFontStandardSize;
            runProg0_subLabel.FontWeight = Config.parameter_labelFontWeight;

            runProgPath0_Label.FontFamily = Config.upsFontStandard;
            runProgPath0_Label.Foreground = Config.upsTextColorStandard;
            runProgPath0_Label.FontSize = Config.upsFontStandardSize;
            runProgPath0_Label.FontWeight = Config.parameter_labelFontWeight;

            runProgPath0_TextBox.FontFamily = Config.upsFontStandard;
            runProgPath0_TextBox.Foreground = Config.upsTextColorStandard;
            runProgPath0_TextBox.FontSize = Config.upsFontStandardSize;
            runProgPath0_TextBox.FontWeight = Config.parameter_labelFontWeight;

            ButtonBrowse0.FontFamily = Config.upsFontStandard;
            ButtonBrowse0.Foreground = Config.upsTextColorStandard;
            ButtonBrowse0.FontSize = Config.upsFontStandardSize;
            ButtonBrowse0.FontWeight = Config.parameter_labelFontWeight;

            ButtonProgramTest0.FontFamily = Config.upsFontStandard;
            ButtonProgramTest0.Foreground = Config.upsTextColorStandard;
            ButtonProgramTest0.FontSize = Config.upsFontStandardSize;
            ButtonProgramTest0.FontWeight = Config.parameter_labelFontWeight;

            runProg1_Label.FontFamily = Config.upsFontStandard;
            runProg1_Label.Foreground = Config.upsTextColorStandard;
            runProg1_Label.FontSize = Config.upsFontStandardSize;
            runProg1_Label.FontWeight = Config.parameter_mainLabelFontWeight;

            runProg1_subLabel.FontFamily = Config.upsFontStandard;
            runProg1_subLabel.Foreground = Config.upsTextColorStandard;
            runProg1_subLabel.FontSize = Config.upsFontStandardSize;
            runProg1_subLabel.FontWeight = Config.parameter_labelFontWeight;

            runProgDelay1_Label.FontFamily = Config.upsFontStandard;
            runProgDelay1_Label.Foreground = Config.upsTextColorStandard;
            runProgDelay1_Label.FontSize = Config.upsFontStandardSize;
            runProgDelay1_Label.FontWeight = Config.parameter_labelFontWeight;

            runProgDelay1_TextBox.FontFamily = Config.upsFontStandard;
            runProgDelay1_TextBox.Foreground = Config.upsTextColorStandard;
            runProgDelay1_TextBox.FontSize = Config.upsFontStandardSize;
            runProgDelay1_TextBox.FontWeight = Config.parameter_labelFontWeight;

            runProgPath1_Label.FontFamily = Config.upsFontStandard;
            runProgPath1_Label.Foreground = Config.upsTextColorStandard;
            runProgPath1_Label.FontSize = Config.upsFontStandardSize;
            runProgPath1_Label.FontWeight = Config.parameter_labelFontWeight;

            runProgPath1_TextBox.FontFamily = Config.upsFontStandard;
            runProgPath1_TextBox.Foreground = Config.upsTextColorStandard;
            runProgPath1_TextBox.FontSize = Config.upsFontStandardSize;
            runProgPath1_TextBox.FontWeight = Config.parameter_labelFontWeight;

            ButtonBrowse1.FontFamily = Config.upsFontStandard;
            ButtonBrowse1.Foreground = Config.upsTextColorStandard;
            ButtonBrowse1.FontSize = Config.upsFontStandardSize;
            ButtonBrowse1.FontWeight = Config.parameter_labelFontWeight;

            ButtonProgramTest1.FontFamily = Config.upsFontStandard;
            ButtonProgramTest1.Foreground = Config.upsTextColorStandard;
            ButtonProgramTest1.FontSize = Config.upsFontStandardSize;
            ButtonProgramTest1.FontWeight = Config.parameter_labelFontWeight;

            // Language runs before the event rows exist, so the event labels built here stay empty
            // until UpdateNewLanguage runs again, for example through the initNewDevice path.
            UpdateNewLanguage();
            CreateNewParameterFields();
        }


        /// <summary>
        /// Builds the controls for signal event nr: one checkbox and one text label per program,
        /// all in that event's grid row. Other limit types get no controls.
        /// </summary>
        private void Init_object( int nr )
        {
            // Column layout per program: program 0 uses checkbox column 1 and label column 2, then
            // colNr jumps by two to 4, so program 1 uses columns 4 and 5.
            int colNr = 1;
            int rowOffs = 2;

            if( VisuBuffer.signalEvents[nr].limitType == "checkbox" )
            {
                for( int i = 0; i < Config.maxRunProgram; i++ )
                { 
                    CheckBox checkBox = new CheckBox();
                    // The name holds both indices, e.g. "checkbox1_Event3". EventCheckBox_Click
                    // parses the program number back out of it, and UpdateValues finds the box
                    // again by it.
                    checkBox.Name = $"checkbox{ i }_Event{ nr }";
                    checkBox.IsChecked = false;
                    checkBox.Width = 30;
                    checkBox.Height = 30;
                    // The pivot is set before scaling to 1.5, so the enlarged box grows from its
                    // left edge and shifts slightly upward.
                    checkBox.RenderTransformOrigin = new Point(0.0, -0.25);
                    // The event index is stored as a boxed int, which EventCheckBox_Click casts
                    // back directly.
                    checkBox.Tag = nr;

                    // Registration is what lets CreateNewParameterFields find and unregister this
                    // name before a rebuild.
                    Page.RegisterName( checkBox.Name, checkBox );
                    ScaleTransform st = new ScaleTransform();
                    st.ScaleX = 1.5;
                    st.ScaleY = 1.5;
                    checkBox.RenderTransform = st;

                    checkBox.Checked += new RoutedEventHandler( EventCheckBox_Click );
                    checkBox.Unchecked += new RoutedEventHandler( EventCheckBox_Click );

                    Grid.SetRow( checkBox, VisuBuffer.signalEvents[nr].guiRowNm + rowOffs );
                    Grid.SetColumn( checkBox, colNr );

                    this.Page.Children.Add( checkBox );

                    Label guiLabel = new Label();
                    // Both programs' labels for an event get the same name and are not registered.
                    // The "checkbox" prefix still makes them removable by
                    // CreateNewParameterFields, and UpdateNewLanguage matches them by this name.
                    guiLabel.Name = $"checkboxSignalLabel_Event{ nr }";
                    guiLabel.HorizontalContentAlignment = HorizontalAlignment.Left;
                    guiLabel.VerticalContentAlignment = VerticalAlignment.Center;
                    guiLabel.FontFamily = Config.upsFontStandard;
                    guiLabel.Foreground = Config.upsTextColorStandard;
                    guiLabel.FontSize =  Config.upsFontStandardSize;
                    guiLabel.FontWeight = Config.parameter_labelFontWeight;

                    ToolTipService.SetInitialShowDelay( guiLabel, 100 );
                    ToolTipService.SetShowDuration( guiLabel, 5000 );
                    ToolTipService.SetBetweenShowDelay( guiLabel, 100 );


                    colNr++;

                    Grid.SetRow( guiLabel, VisuBuffer.signalEvents[nr].guiRowNm + rowOffs );
                    Grid.SetColumn( guiLabel, colNr );

                    this.Page.Children.Add( guiLabel );

                    colNr++;
                    colNr++;
                }
            }
        }


        public void UpdateNewLanguage()
        {
            // Run Porgram
            runProg0_Label.Content      =   "1. " + AppData.languageItem[Config.langaugeActive].programstart_activ;

            runProg0_subLabel.Content   =   AppData.languageItem[Config.langaugeActive].startProgramIfEventsOccurs;
            runProgDelay0_Label.Content =   AppData.languageItem[Config.langaugeActive].programstartDelay_label + " [s]";
            runProgPath0_Label.Content  =   AppData.languageItem[Config.langaugeActive].programstartPath_label;

            ButtonBrowse0.Content       =   AppData.languageItem[Config.langaugeActive].programstartButtonBrowser_label;
            ButtonProgramTest0.Content  =   AppData.languageItem[Config.langaugeActive].programstartButtonTest_label;


            runProg1_Label.Content      =   "2. " + AppData.languageItem[Config.langaugeActive].programstart_activ;

            runProg1_subLabel.Content   =   AppData.languageItem[Config.langaugeActive].startProgramIfEventsOccurs;
            runProgDelay1_Label.Content =   AppData.languageItem[Config.langaugeActive].programstartDelay_label + " [s]";
            runProgPath1_Label.Content  =   AppData.languageItem[Config.langaugeActive].programstartPath_label;

            ButtonBrowse1.Content       =   AppData.languageItem[Config.langaugeActive].programstartButtonBrowser_label;
            ButtonProgramTest1.Content  =   AppData.languageItem[Config.langaugeActive].programstartButtonTest_label;

            string sToolTips    =   string.Empty; 
            
            // Dynamic labels are found by name. "label_Left{j}" labels take text from
            // parameterGeneralPageLeft[j], and "checkboxSignalLabel_Event{t}" labels take text
            // from signalEvents[t].
            foreach ( var item in this.Page.Children )
            {
                for( int j = 0; j < VisuBuffer.parameterGeneralPageLeft.Count; j++ )
                {
                    if( item is Label label )
                    {
                        if( label.Name == $"label_Left{ j }" )
                        {
                            label.Content = VisuBuffer.parameterGeneralPageLeft[j].labelText?.Invoke();

                            sToolTips   =   string.Empty;
                            if( VisuBuffer.parameterGeneralPageLeft[j].toolTipsText != null )
                            {
                                sToolTips   =   VisuBuffer.parameterGeneralPageLeft[j].toolTipsText?.Invoke();
                            }

                            // An empty tooltip string becomes null, so no empty tooltip pops up. A
                            // null delegate result also ends as null.
                            label.ToolTip = sToolTips != string.Empty ? sToolTips : null;
                        }
                    }
                }

                for( int t = 0; t < VisuBuffer.signalEvents.Count; t++ )
                {
                    if( item is Label label )
                    {
                        if( label.Name == $"checkboxSignalLabel_Event{ t }" )
                        {
                            label.Content = VisuBuffer.signalEvents[t].labelText?.Invoke();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Starts at bitOffset (1), so event 0 never gets a checkbox and its bit is never set from
        /// this page. The previous device's event rows are removed and their names released first.
        /// </summary>
        public void CreateNewParameterFields()
        {
            // ToList takes a snapshot, because removing from Children while enumerating it
            // directly would throw.
            foreach( FrameworkElement item in Page.Children.OfType<FrameworkElement>().Where( c => c.Name.StartsWith( "checkbox" ) ).ToList() )
            {
                // The check is needed because the event labels were never registered, and
                // UnregisterName throws for an unknown name.
                if( Page.FindName( item.Name ) != null )
                {
                    Page.UnregisterName( item.Name );
                }
                Page.Children.Remove( item );
            }

            for( int i = bitOffset; i < VisuBuffer.signalEvents.Count; i++ )
            {
                Init_object( i );
            }
        }

        // Select
        private void ClickEvent(object sender, RoutedEventArgs e)
        {
            // Swallows the click or key so that a dimmed control cannot be changed while it still looks
            // enabled.
            e.Handled = true;
        }



        public void UpdateValues()
        {
            // The page is hidden while no device position is selected (upsDevicePos of 0 or less).
            Page.Visibility = VisuBuffer.upsDevicePos > 0 ? Visibility.Visible : Visibility.Hidden;
            Page.IsEnabled = true;

            // A control in this list stays fully usable even outside specialist and develop mode.
            // With the list empty, the mode flags alone decide.
            Control[] exceptionControls = new Control[] { };

            // Select
            foreach ( var item in Page.Children.OfType<Control>() )
            {
                if ( item is not Label )
                {
                    // The | binds before ||, so this reads Contains(item) || (specialistMode |
                    // developMode).
                    if ( exceptionControls.Contains (item) || Config.specialistMode | Config.developMode )
                    {
                        item.IsEnabled = true;
                        item.Opacity = 1;

                        // Removing before any adding keeps at most one ClickEvent subscription per
                        // control, however many times UpdateValues runs.
                        item.PreviewMouseDown -= ClickEvent;
                        item.PreviewKeyDown -= ClickEvent;
                    }
                    else
                    {
                        item.IsEnabled = true;
                        // In restricted mode the control stays enabled but dimmed to 30 %, and
                        // ClickEvent swallows mouse and key input before it reaches the control.
                        item.Opacity = 0.3;

                        item.PreviewMouseDown -= ClickEvent;
                        item.PreviewKeyDown -= ClickEvent;
                        item.PreviewMouseDown += ClickEvent;
                        item.PreviewKeyDown += ClickEvent;
                    }
                }
            }


            // UpdateNewLanguage
            if( initNewDevice )
            {
                initNewDevice = false;

                // Rebuild first, then translate, so the newly created event labels receive their
                // texts in this same pass.
                CreateNewParameterFields();
                UpdateNewLanguage();
            }


            for( int i = 0; i < Config.maxRunProgram; i++ )
            {
                // Checkbox 
                string name = $"runProg{ i }_CheckBox";
                CheckBox checkBox = AppData.FindChild<CheckBox>( Page, name );
                if ( checkBox != null )
                {
                    checkBox.IsChecked = Config.runProgramActiv[i];
                }

                // Delay 
                name = $"runProgDelay{ i }_TextBox";
                TextBox textBox = AppData.FindChild<TextBox>( Page, name );
                if ( textBox != null )
                {
                    textBox.Text            =   Convert.ToString( Config.runProgramDelay[i] );
                    // Text turns to the slider colour when the program is switched off, showing
                    // its settings as inactive.
                    textBox.Foreground        =   Config.runProgramActiv[i] ? Config.upsTextColorStandard : Config.sliderBackground;
                }

                // Path 
                name = $"runProgPath{ i }_TextBox";
                textBox = AppData.FindChild<TextBox>( Page, name );
                if ( textBox != null )
                {
                    textBox.Text            =   Config.runProgramPath[i];
                    textBox.Foreground        =   Config.runProgramActiv[i] ? Config.upsTextColorStandard : Config.sliderBackground;
                }

                // trigger
                if ( runProgram[i] != Config.runProgram[i] )
                {
                    // A request for a program that is switched off is dropped, so the following
                    // branch stops its timer instead.
                    if ( Config.runProgramActiv[i] == false )
                    {
                        Config.runProgram[i] = false;
                    }

                    if ( Config.runProgram[i] == true )
                    {
                        // A countdown already running is not restarted, so repeated requests do
                        // not push the launch further back.
                        if( !programStartTimer[i].IsEnabled )
                        {
                            programStartTimer[i].Interval = TimeSpan.FromSeconds( Config.runProgramDelay[i] );
                            programStartTimer[i].Start();
                        }
                    }
                    else
                    {
                        programStartTimer[i].Stop();
                    }
                }

                runProgram[i] = Config.runProgram[i];

                Config.runProgram[i] = false;
            }

            for ( int i = 0; i < VisuBuffer.signalEvents.Count; i++)
            {
                for( int j = 0; j < Config.maxRunProgram; j++ )
                {
                    string name     =   $"checkbox{ j }_Event{ i }";
                    CheckBox checkbox = AppData.FindChild<CheckBox>( Page, name );

                    if( checkbox != null )
                    {
                        // Bit i of runProgramEvents[j] selects event i for program j. Example:
                        // runProgramEvents[1] = 6 (binary 110) checks events 1 and 2 in the second
                        // program's column. Any resulting Checked/Unchecked event writes the same
                        // bit back.
                        checkbox.IsChecked = ( ( Config.runProgramEvents[j] & (1 << i) ) != 0 );
                        checkbox.Background = Config.runProgramActiv[j] ? Config.upsTextColorStandard : Config.sliderBackground;
                    }
                }
            }
        }

        // Timer event -> start program after xx sec
        private void ProgramStartTimerEvent(object sender, EventArgs e)
        {
            DispatcherTimer timer = sender as DispatcherTimer;

            // Finds which program's timer fired. Stopping it first makes each countdown launch the
            // program once.
            for( int i = 0; i < Config.maxRunProgram; i++ )
            {
                if( timer == programStartTimer[i] )
                {
                    programStartTimer[i].Stop();
                    StartFile( Config.runProgramPath[i] );

                    return;
                }
            }
        }

        // Activ on/off
        private void RunProgCheckBox_Click( object sender, RoutedEventArgs e )
        {
            CheckBox cb = ( sender as CheckBox );
            if( cb != null )
            {
                // The Tag comes in as a string holding the program number. A missing or
                // non-numeric tag, or a number beyond maxRunProgram, changes nothing.
                if ( cb.Tag is string tagText && int.TryParse( tagText, out int progNr ) )
                {
                    if ( progNr >= Config.maxRunProgram )
                    {
                        return;
                    }

                    Config.runProgramActiv[progNr] = cb.IsChecked.GetValueOrDefault();

                    // The save flag takes the value of systemStarted, so changes made before
                    // startup finishes are not marked for saving.
                    AppData.saveNewParameters = AppData.systemStarted;
                }
            }
        }

        // Event on/off
        private void EventCheckBox_Click( object sender, RoutedEventArgs e )
        {
            CheckBox cb = ( sender as CheckBox );
            if( cb != null )
            {
                // Relies on the int Tag set in Init_object.
                int nr = (int)cb.Tag;
                // Strips the fixed parts of the name to recover the program number. Example:
                // "checkbox1_Event3" → "1_Event3" → "1".
                int progNr = Convert.ToInt32( cb.Name.Replace( "checkbox", "" ).Replace( $"_Event{ nr }", "" ) );

                if ( progNr >= Config.maxRunProgram )
                {
                    return;
                }

                if ( cb.IsChecked.GetValueOrDefault() == true )
                {
                    // Example for nr = 3: the mask is 1 << 3 = 8, which is OR-ed in to select
                    // event 3, or cleared with AND ~8 to deselect it.
                    Config.runProgramEvents[progNr] |= (uint)(1 << nr);

                }
                else
                {
                    Config.runProgramEvents[progNr] &= ~(uint)(1 << nr);
                }

                AppData.saveNewParameters = AppData.systemStarted;
            }
        }

        // Buttons
        private void ButtonRunProgram( object sender, RoutedEventArgs e )
        {
            Button btn = sender as Button;

            if ( btn != null )
            {
                // Button tags pair with actions: 0 and 2 browse for program 1 and program 2, and 1
                // and 3 test-launch program 1 and program 2. Tags of 4 or more do nothing.
                int number = Convert.ToInt32( btn.Tag );
                int progNr = 0;

                if ( number == 0 || number == 2 )
                {
                    OpenFileDialog fileDialog = new ();

                    fileDialog.Title = AppData.languageItem[Config.langaugeActive].programstartPath_label;
                    fileDialog.Filter = "(*.*)|*.*";

                    // Cancelling the dialog leaves both the stored path and the text box
                    // unchanged.
                    if ( fileDialog.ShowDialog().GetValueOrDefault() )
                    {
                        TextBox[] textBoxArray = new TextBox[] { runProgPath0_TextBox, runProgPath1_TextBox };

                        if ( number == 0 ) progNr = 0;
                        else if ( number == 2 ) progNr = 1;

                        Config.runProgramPath[progNr] = fileDialog.FileName;
                        textBoxArray[progNr].Text = Config.runProgramPath[progNr];
                        AppData.saveNewParameters = AppData.systemStarted;
                    }
                }
                else
                {
                    if ( number < 4 )
                    {
                        // Tag 1 tests program 1 and tag 3 tests program 2. The tag is mapped
                        // straight to a path index, with no check of the program's active flag.
                        progNr = number == 1 ? 0 : 1;

                        StartFile( Config.runProgramPath[progNr] );
                    }

                }
            }
        }

        private void StartFile( string filePath )
        {
            // A missing file, or an empty or null path, makes the launch a silent no-op.
            if ( File.Exists( filePath ) )
            {
                try
                {
                    // UseShellExecute lets the shell open any file with its associated
                    // application, not only executables.
                    Process.Start( new ProcessStartInfo {
                        FileName     =   filePath,
                        UseShellExecute  =   true

                    } );
                }
                catch (Exception)
                {

                }
            }
        }

        // Delay 
        private void RunProgDelay_ValueChanged( object sender, TextChangedEventArgs e )
        {
            TextBox tb = ( sender as TextBox );
            if ( tb != null )
            {
                // The delay box's Tag holds its program number. Text assigned by UpdateValues also
                // raises this event and writes the same value back.
                int nr      =   Convert.ToInt32( tb.Tag );

                if ( nr >= Config.maxRunProgram )
                {
                    return;
                }

                // Empty text, or a number larger than uint.MaxValue, fails to parse and leaves the
                // stored delay unchanged.
                if ( uint.TryParse( tb.Text, out uint delay ) )
                {
                    Config.runProgramDelay[ nr ] = delay;

                    AppData.saveNewParameters = AppData.systemStarted;
                }
            }
        }

        // only number
        private void OnlyNumbers_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            // Non-digit keystrokes are marked handled, so they never reach the text box.
            e.Handled   =   !IsTextNumeric(e.Text);
        }

        private void OnlyNumbers_Pasting(object sender, DataObjectPastingEventArgs e) 
        {
            // Pastes that carry no text are cancelled, as are texts with any non-digit character.
            if ( e.DataObject.GetDataPresent( DataFormats.Text ) ) 
            {
                string textData =   (string)e.DataObject.GetData( DataFormats.Text );
                
                if ( !IsTextNumeric( textData ) ) 
                { 
                    e.CancelCommand();
                
                    return;
                }
            } 
            else 
            {
                e.CancelCommand();
            }
        }

        private bool IsTextNumeric( string text ) 
        {

            // char.IsDigit accepts any Unicode decimal digit, not only 0–9, and an empty string
            // counts as numeric because All returns true on an empty sequence.
            return text.All( char.IsDigit );
        }
    }
}
