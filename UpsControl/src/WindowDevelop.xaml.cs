/*
 * Provides a develop view with a rolling log of received values, capped at 60 lines. Each
 * UpdateValues call joins DebugerValues.ewsDataRxValues with spaces. When that line differs from
 * the one seen on the previous call, it appends it together with the absolute-value line and
 * rewrites the text box.
 */
using System.Collections.Generic;
using System.Windows.Controls;

namespace UpsControl
{
    /// <summary>
    /// Interaction logic for WindowDevelop.xaml
    /// </summary>
    public partial class WindowDevelop : UserControl
    {
        private List<string> lines = new List<string>();
        private string inputText = string.Empty;

        public WindowDevelop()
        {
            InitializeComponent();
        }
        public void UpdateValues()
        {
            // Empfangene Parameter anzeigen
            string rxLine = string.Join(" ", DebugerValues.ewsDataRxValues);
            // inputText holds the previous call's rx line, so unchanged data adds nothing, and the
            // absolute-value line is only added together with a new rx line.
            if (inputText != rxLine)
            {
                // The cap is checked before adding: at 60 lines the oldest is removed first, so
                // the count stays at 60.
                if (this.lines.Count >= 60)
                {
                    this.lines.RemoveAt(0);
                }
                this.lines.Add(rxLine);
                LimitedTextBox.Text = string.Join("\n", this.lines);

                // Absolutwert Parameter anzeigen
                string absoluteLine = string.Join(" ", DebugerValues.absoluteDataValueRxValues);
                if (inputText != absoluteLine)
                {
                    if (this.lines.Count >= 60)
                    {
                        this.lines.RemoveAt(0);
                    }
                    this.lines.Add(absoluteLine);
                    LimitedTextBox.Text = string.Join("\n", this.lines);
                }
            }
            inputText = rxLine;
        }
    }
}
