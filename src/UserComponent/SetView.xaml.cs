/*
 * Code-behind for the settings panel: it finds the application's MainWindow once when built, and
 * its close button asks that window to close the settings popup.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace tts.UserComponent
{
    /// <summary>
    /// SetView.xaml 的交互逻辑（设置）
    /// </summary>
    public partial class SetView : UserControl
    {
        MainWindow _mainWindow = Application.Current.Windows.Cast<Window>().FirstOrDefault(window => window is MainWindow) as MainWindow;

        public SetView()
        {
            InitializeComponent();
        }

        private void Close(object sender, RoutedEventArgs e)
        {
            _mainWindow.CloseSetPopup();
        }
    }
}
