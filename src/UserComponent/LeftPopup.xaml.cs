/*
 * Side panel code-behind that opens and closes hover popups for two QR codes and a settings menu,
 * opens the website, and forwards a settings click to the main window. Hover handlers set IsOpen
 * on popups declared in the markup. The settings click goes through a main-window reference
 * captured when the panel is built.
 */
using System.Diagnostics;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace tts.UserComponent
{
    /// <summary>
    /// LeftPopup.xaml 的交互逻辑
    /// </summary>
    public partial class LeftPopup : UserControl
    {
        /// <summary>
        /// Resolved once as the panel is constructed, so a MainWindow must already be among the
        /// open windows by then or ShowSetPopup has nothing to call.
        /// </summary>
        MainWindow _mainWindow = Application.Current.Windows.Cast<Window>().FirstOrDefault(window => window is MainWindow) as MainWindow;

        public LeftPopup() 
        {
            InitializeComponent();
        
            version.Text = "1.2.5";
        }

        //打开体验版二维码
        private void ShowAppletPopup(object sender, MouseEventArgs e)
        {
            // Closing first makes the popup reopen even when it is already open; assigning true
            // alone to an open popup changes nothing.
            showAppletPopup.IsOpen = false;
            showAppletPopup.IsOpen = true;
        }
        //隐藏体验版二维码
        private void CloseShowAppletPopup(object sender, MouseEventArgs e)
        {
            showAppletPopup.IsOpen = false;
        }

        //打开手机版二维码
        private void ShowPhonePopup(object sender, MouseEventArgs e)
        {
            showPhonePopup.IsOpen = true;
        }
        //隐藏手机版二维码
        private void CloseShowPhonePopup(object sender, MouseEventArgs e)
        {
            showPhonePopup.IsOpen = false;
        }

        //打开设置
        private void ShowSetPopup(object sender, MouseEventArgs e)
        {
            showSetPopup.IsOpen = true;
        }

        //关闭设置
        private void CloseShowSetAppletPopup(object sender, MouseEventArgs e)
        {
            showSetPopup.IsOpen = false;
        }

        private void set_MouseDown(object sender, MouseButtonEventArgs e)
        {
        }
        //官网地址
        private void Website(object sender, MouseButtonEventArgs e)
        {
            Process.Start("http://www.dubbing-app.example/");
        }
        //显示设置弹出
        private void ShowSetPopup(object sender, MouseButtonEventArgs e)
        {
            // Takes MouseButtonEventArgs, which separates it from the hover overload that opens
            // the local settings popup.
            _mainWindow.ShowSetPopup();
        }
    }
}
