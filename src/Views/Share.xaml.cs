/*
 * Closes the share popup by asking the main window to do it when its image is pressed.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace tts.Views
{
    /// <summary>
    /// Share.xaml 的交互逻辑
    /// </summary>
    public partial class Share : UserControl
    {
        /// <summary>
        /// Found once, when the control is built, as the first open MainWindow; if none is open yet
        /// this stays null and closing the popup throws.
        /// </summary>
        MainWindow _mainWindow = (System.Windows.Application.Current.Windows.Cast<Window>().FirstOrDefault(window => window is MainWindow) as MainWindow);
        #region 构造函数
        public Share()
        {
            InitializeComponent();
        }
        #endregion

        #region  分享页面关闭
        /// <summary>
        /// 关闭分享弹窗
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CloseSharePopup(object sender, MouseButtonEventArgs e)
        {
            this._mainWindow.CloseShare();
        }
        #endregion
    }
}
