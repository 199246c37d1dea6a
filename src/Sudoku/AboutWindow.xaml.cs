/*
 * Shows an about dialog whose version line comes from this assembly's version, and closes it when
 * OK is clicked.
 */
using System.Windows;

namespace Sudoku
{
    /// <summary>
    /// Interaction logic for AboutWindow.xaml
    /// </summary>
    public partial class AboutWindow : Window
    {
        public AboutWindow()
        {
            InitializeComponent();
            versionText.Text = "Version " + typeof(AboutWindow).Assembly.GetName().Version.ToString();
        }

        private void okButton_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
