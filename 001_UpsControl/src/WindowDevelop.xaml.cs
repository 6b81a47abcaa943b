using System.Collections.Generic;
using System.Linq;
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
        /// <summary>
        /// Adds the received data as a line only when it differs from the previous tick, keeping at
        /// most 60 lines by dropping the oldest.
        /// </summary>
        public void UpdateValues()
        {
            // Empfangene Parameter anzeigen
            string hexStr = string.Join(" ", DebugerValues.ewsDataRxValues.Select(s => s));
            if (inputText != hexStr)
            {
                if (this.lines.Count >= 60)
                {
                    this.lines.RemoveAt(0);
                }
                this.lines.Add(hexStr);
                LimitedTextBox.Text = string.Join("\n", this.lines);

                // Absolutwert Parameter anzeigen
                string hexStr2 = string.Join(" ", DebugerValues.absoluteDataValueRxValues.Select(s => s));
                // Compared against the previous receive line, not the previous absolute line, so
                // the absolute values are logged whenever new receive data arrives.
                if (inputText != hexStr2)
                {
                    if (this.lines.Count >= 60)
                    {
                        this.lines.RemoveAt(0);
                    }
                    this.lines.Add(hexStr2);
                    LimitedTextBox.Text = string.Join("\n", this.lines);
                }
            }
            inputText = hexStr;
        }
    }
}
