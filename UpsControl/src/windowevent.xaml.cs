/*
 * Keeps an on-screen log of device events in a DataGrid and mirrors it to a CSV file in the
 * working directory. The constructor styles the controls, binds the grid to the Ereignisse
 * collection and reloads the earlier log from that file. Each UpdateValues call compares the
 * current event text in VisuBuffer with the last one seen. When it has changed, it puts a new row
 * at the top, caps the list at 100 rows and rewrites the file. The export and delete buttons share
 * one click handler that picks the action from the button's Tag.
 */
using System.Collections.ObjectModel;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.IO;

namespace UpsControl
{
    public partial class WindowEvents : UserControl
    {
        /// <summary>
        /// Newest entries sit at index 0. The grid is bound to this same instance, so changes to it
        /// show in the grid at once.
        /// </summary>
        public ObservableCollection<Ereignis> Ereignisse { get; set; }
        /// <summary>
        /// Full path of eventexport.csv in the working directory at construction time. It is read
        /// at start-up and overwritten by every automatic export.
        /// </summary>
        string filePath;
        /// <summary>
        /// Last event text already logged. UpdateValues adds a row only when
        /// VisuBuffer.eventMessage differs from it.
        /// </summary>
        private string eventMessage = string.Empty;

        public WindowEvents()
        {
            this.InitializeComponent();

            Page.Background = Config.upsBackgroundParameterColor;
            // Here the page is enabled only in specialist or develop mode. UpdateValues later
            // enables the page unconditionally and restricts just the delete button.
            Page.IsEnabled = Config.specialistMode || Config.developMode;

            EventsLabel.FontFamily = Config.upsFontStandard;
            EventsLabel.Foreground = Config.upsTextColorStandard;
            EventsLabel.FontSize = Config.upsFontStandardSize;
            EventsLabel.FontWeight = Config.parameter_mainLabelFontWeight;

            Event1.FontFamily = Config.upsFontStandard;
            Event1.Foreground = Config.upsTextColorStandard;
            Event1.FontSize = Config.upsFontStandardSize;
            Event1.FontWeight = Config.parameter_labelFontWeight;

            Event2.FontFamily = Config.upsFontStandard;
            Event2.Foreground = Config.upsTextColorStandard;
            Event2.FontSize = Config.upsFontStandardSize;
            Event2.FontWeight = Config.parameter_labelFontWeight;

            EventsProtollLabel.FontFamily = Config.upsFontStandard;
            EventsProtollLabel.Foreground = Config.upsTextColorStandard;
            EventsProtollLabel.FontSize = Config.upsFontStandardSize;
            EventsProtollLabel.FontWeight = Config.parameter_mainLabelFontWeight;

            ExportButton.FontFamily = Config.upsFontStandard;
            ExportButton.Foreground = Config.upsTextColorStandard;
            ExportButton.FontSize = Config.upsFontStandardSize;
            ExportButton.FontWeight = Config.parameter_labelFontWeight;

            DeleteButton.FontFamily = Config.upsFontStandard;
            DeleteButton.Foreground = Config.upsTextColorStandard;
            DeleteButton.FontSize = Config.upsFontStandardSize;
            DeleteButton.FontWeight = Config.parameter_labelFontWeight;

            // CellStyle festlegen
            Style cellStyle = new Style(typeof(DataGridCell))
            {
                Setters =
                {
                    new Setter(DataGridCell.FontFamilyProperty, Config.upsFontStandard),
                    new Setter(DataGridCell.ForegroundProperty,Config.upsTextColorStandard),
                    new Setter(DataGridCell.FontSizeProperty, Config.upsFontStandardSize),
                    new Setter(DataGridCell.FontWeightProperty, Config.parameter_labelFontWeight)
                }
            };
            EreignisGrid.CellStyle = cellStyle;

            // Setze das ColumnHeaderStyle mit einer direkten Anweisung
            EreignisGrid.ColumnHeaderStyle = new Style(typeof(System.Windows.Controls.Primitives.DataGridColumnHeader))
            {
                            Setters = {
                            new Setter(System.Windows.Controls.Primitives.DataGridColumnHeader.ForegroundProperty, Config.upsBackgroundParameterColor)
                    }
            };

            Ereignisse = new ObservableCollection<Ereignis>();
            EreignisGrid.ItemsSource = Ereignisse;

            // Aktuelles Arbeitsverzeichnis abrufen
            filePath = System.IO.Path.Combine(Environment.CurrentDirectory, "eventexport.csv");

            // Runs after the grid is bound, so rows read from the file appear in the grid. If the
            // file does not exist, the list stays empty.
            ImportFromCsv(filePath, EreignisGrid);

            CreateNewParameterFields();
        }

        public void CreateNewParameterFields()
        {
        }

        public void UpdateNewLanguage()
        {

            EventsLabel.Content = AppData.languageItem[Config.langaugeActive].currentStateIndicator;
            EventsProtollLabel.Content = AppData.languageItem[Config.langaugeActive].eventsProtocol;
            ExportButton.Content = AppData.languageItem[Config.langaugeActive].saveAsCsv;
            DeleteButton.Content = AppData.languageItem[Config.langaugeActive].clearEvents;

            // Indexes columns 0 to 3, so the grid needs at least four columns in the order device,
            // date, time, event, which is the same field order written to the CSV.
            EreignisGrid.Columns[0].Header = AppData.languageItem[Config.langaugeActive].tableViewColumnDevice;
            EreignisGrid.Columns[1].Header = AppData.languageItem[Config.langaugeActive].tableViewColumnDate;
            EreignisGrid.Columns[2].Header = AppData.languageItem[Config.langaugeActive].tableViewColumnTime;
            EreignisGrid.Columns[3].Header = AppData.languageItem[Config.langaugeActive].tableViewColumnEvent;


        }

        /// <summary>
        /// Walks the visual tree depth-first and yields each Control before its descendants.
        /// Elements that are not Controls are not yielded but are still searched through.
        /// </summary>
        private IEnumerable<Control> GetAllControls(DependencyObject parent)
        {
            int childCount = VisualTreeHelper.GetChildrenCount(parent);
            for (int i = 0; i < childCount; i++)
            {
                var child = VisualTreeHelper.GetChild(parent, i);
                if (child is Control c)
                {
                    yield return c;
                }

                foreach (Control descendant in GetAllControls(child))
                {
                    yield return descendant;
                }
            }
        }

        public void UpdateValues()
        {
            Page.IsEnabled = true;
            if (Config.specialistMode || Config.developMode)
            {
                DeleteButton.IsEnabled = true;
                DeleteButton.Opacity = 1.0;
            }
            else
            {
                DeleteButton.IsEnabled = false;
                DeleteButton.Opacity = 0.3;
            }

            // Nothing is logged without a selected device, an event text or a detected device. The
            // last-seen text is reset, so the same message is logged again once a device returns.
            if (VisuBuffer.upsSelectedName == string.Empty || VisuBuffer.eventMessage == string.Empty || VisuBuffer.deviceDetected == string.Empty ||  VisuBuffer.upsSelectedName == Block_UpsDevices.noDeviceString)
            {

                eventMessage = string.Empty;
                return;
            }


            Event1.Content = VisuBuffer.footerStatus1;
            Event2.Content = VisuBuffer.footerStatus2;

            // A message that repeats over several calls is logged once. A change back to an
            // earlier text counts as a new event.
            if (eventMessage != VisuBuffer.eventMessage)
            {
                // Date and time come from the local clock in the current culture's short formats
                // and are stored as text.
                var newEvent = new Ereignis
                {
                    Name = VisuBuffer.upsSelectedName,
                    Datum = DateTime.Today.ToShortDateString(),
                    Uhrzeit = DateTime.Now.ToShortTimeString(),
                    Bemerkung = VisuBuffer.eventMessage
                };

                // Removes the oldest rows from the end so there are at most 100 after the insert.
                // With 100 rows, one is removed, leaving 99, and the new row makes 100.
                while (Ereignisse.Count >= 100)
                {
                    Ereignisse.RemoveAt(Ereignisse.Count - 1);
                }

                Ereignisse.Insert(0, newEvent);

                // Exportieren in CSV
                ExportToCsv(EreignisGrid);
            }

            eventMessage = VisuBuffer.eventMessage;
        }

        




        private void ExportButton_Click(object sender, RoutedEventArgs e)
        {
            int tag = 0;
            if (sender is Button button)
            {
                // Convert.ToInt32 turns a null Tag into 0, so a button without a Tag does nothing.
                // A non-numeric string Tag throws.
                tag = Convert.ToInt32(button.Tag);
            }

            // Tag 1 saves a copy through a file dialog. Tag 2 clears the log and the automatic
            // file.
            if (tag == 1)
            { ExportToCsv_withFileDialog(EreignisGrid); }
            else if (tag == 2)
            { DeleteData(EreignisGrid); }

        }

        public void ExportToCsv(DataGrid dataGrid)
        {
            var csv = new StringBuilder();

            // CSV-Header hinzufügen
            foreach (DataGridColumn column in dataGrid.Columns)
            {
                // Each header is followed by a comma, so the header row ends with a trailing
                // comma. ImportFromCsv skips this row.
                csv.Append(column.Header.ToString() + ",");
            }
            csv.AppendLine();

            // CSV-Zeilen hinzufügen
            foreach (var item in dataGrid.Items)
            {

                if (item is Ereignis ereignis)
                {
                    // Fields are joined without quoting; the import keeps commas in the last
                    // field (the event text) only.
                    csv.AppendLine($"{ereignis.Name},{ereignis.Datum},{ereignis.Uhrzeit},{ereignis.Bemerkung}");
                }
            }

            // Rewrites the whole file on each call, so afterwards it holds exactly the rows the
            // grid holds.
            File.WriteAllText(filePath, csv.ToString());
        }
        /// <summary>
        /// Writes the same CSV layout as ExportToCsv to a path the user chooses. The default name
        /// adds the current time as year, month, day, underscore, hour and minute.
        /// </summary>
        public void ExportToCsv_withFileDialog(DataGrid dataGrid)
        {
            var saveFileDialog = new SaveFileDialog
            {
                Filter = "CSV Files (*.csv)|*.csv",
                DefaultExt = ".csv",
                FileName = "eventexport_"+((System.DateTime.Now).ToString("yyyyMMdd_HHmm"))+ ".csv"
            };

            // ShowDialog returns false or null when the dialog is cancelled, and then nothing is
            // written.
            if (saveFileDialog.ShowDialog() == true)
            {
                var csv = new StringBuilder();

                // CSV-Header hinzufügen
                foreach (DataGridColumn column in dataGrid.Columns)
                {
                    csv.Append(column.Header.ToString() + ",");
                }
                csv.AppendLine();

                // CSV-Zeilen hinzufügen
                foreach (var item in dataGrid.Items)
                {
                    
                    if (item is Ereignis ereignis)
                    {
                        csv.AppendLine($"{ereignis.Name},{ereignis.Datum},{ereignis.Uhrzeit},{ereignis.Bemerkung}");
                    }
                }

                File.WriteAllText(saveFileDialog.FileName, csv.ToString());
            }
        }


        /// <summary>
        /// The parameter shadows the field of the same name. The constructor passes the field's
        /// value.
        /// </summary>
        public void ImportFromCsv(string filePath, DataGrid dataGrid)
        {
            if (!File.Exists(filePath))
                return;

            // The list is cleared only after the file is found, so a missing file leaves the
            // existing rows untouched.
            Ereignisse.Clear();

            // Each line is split into four fields at its first three commas, so commas in the
            // event text stay in it; a line with fewer than four fields throws.
            foreach (var line in File.ReadLines(filePath).Skip(1)) // Skip header
            {
                // Example: the line "A,B,C,x,y" gives values[3] = "x,y".
                var values = line.Split(',', 4);
                Ereignisse.Add(new Ereignis
                {
                    Name = values[0],
                    Datum = values[1],
                    Uhrzeit = values[2],
                    Bemerkung = values[3]
                });
            }

            // Sets the grid's source to the same collection it was already bound to in the
            // constructor.
            dataGrid.ItemsSource = Ereignisse;
        }

        public void DeleteData(DataGrid dataGrid)
        {
            // Clears the grid's own source rather than Ereignisse directly. If the source is not
            // an ObservableCollection<Ereignis>, the cast yields null and nothing is cleared.
            var ereignisCollection = dataGrid.ItemsSource as ObservableCollection<Ereignis>;
            ereignisCollection?.Clear();
            // The file is rewritten with only the header row, so a restart reloads an empty log.
            ExportToCsv(EreignisGrid);
        }
    }
}
