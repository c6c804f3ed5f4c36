/*
 * Hosts a rights panel whose button finds the open main window and asks it to close the rights
 * popup, and a public delegate field lets a host receive a string passed to TransData.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace tts.UserComponent
{
    /// <summary>
    /// Equity.xaml 的交互逻辑
    /// </summary>
    public partial class Equity : UserControl
    {
        public delegate void CloseLogin(string value1);
        public CloseLogin closeLogin;
        public Equity()
        {
            InitializeComponent();
        }

        private void TransData(string u )
        {
            closeLogin(u);
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // The main window is looked up among the application's open windows each time the
            // button is clicked.
            MainWindow mainWindow = Application.Current.Windows.Cast<Window>().FirstOrDefault(window => window is MainWindow) as MainWindow;
            mainWindow.CloseRightsPopup();
        }
    }
}
