/*
 * Password prompt window whose title and button texts come from the active language entry. OK
 * stores the typed password and sets DialogResult to true, Cancel sets it to false, and both then
 * close the window.
 */
using System.Windows;
using System.Windows.Controls;


namespace PasswordWindow
{
    public partial class PasswordDialog : Window
    {
        /// <summary>
        /// Set only in Ok_Click, so it stays null after Cancel or after the window is closed any
        /// other way.
        /// </summary>
        public string EnteredPassword { get; private set; }

        public PasswordDialog()
        {
            InitializeComponent();
            UpdateNewLanguage();
      }

        /// <summary>
        /// Chains to the parameterless constructor, so the texts are set before Owner is assigned.
        /// </summary>
        public PasswordDialog(Window owner) : this()
        {
            Owner = owner;
        }

        public void UpdateNewLanguage()
        {
            Title = UpsControl.AppData.languageItem[UpsControl.Config.langaugeActive].enterPasspord;
            btnOk.Content = UpsControl.AppData.languageItem[UpsControl.Config.langaugeActive].okButton;
            btnCancel.Content = UpsControl.AppData.languageItem[UpsControl.Config.langaugeActive].cancelButton;
        }

        private void Ok_Click(object sender, RoutedEventArgs e)
        {
            EnteredPassword = txtPassword.Password;
            // WPF throws InvalidOperationException here unless the window was opened with
            // ShowDialog.
            DialogResult = true;
            Close();
        }

        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            Close();
        }
    }
}
