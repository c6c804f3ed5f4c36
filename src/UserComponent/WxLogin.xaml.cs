/*
 * Shows the WeChat QR sign-in page in an embedded browser and checks the current URL after every
 * completed page load for a code query parameter. Once a non-empty code appears, the window closes
 * and the code goes to Login.GetOpenid. Script errors are suppressed after each navigation so page
 * scripts raise no error dialogs.
 */
using System.Linq;
using System.Windows;
using tts.Utils;
using tts.root;
using System;

namespace tts.UserComponent
{
    /// <summary>
    /// WxLogin.xaml 的交互逻辑
    /// </summary>
    public partial class WxLogin : Window
    {
        private MainWindow _mainWindow = Application.Current.Windows.Cast<Window>().FirstOrDefault(window => window is MainWindow) as MainWindow;

        public WxLogin()
        {
            InitializeComponent();

            string url = "https://open.weixin.qq.com/connect/qrconnect?appid=YOUR_WECHAT_APP_ID&redirect_uri=http%3a%2f%2fwww.voice-studio.example&response_type=code&scope=snsapi_login&state=123456#wechat_redirect";
            webBrowser.Navigate(new Uri(url));
            webBrowser.Navigated += (s, e) =>
            {
                Login.SuppressScriptErrors(webBrowser, true);
            };
            webBrowser.LoadCompleted += (object sender, System.Windows.Navigation.NavigationEventArgs args) =>
            {
              
                string urlinfo = webBrowser.Source.ToString();
                string code = DrarozoTools.GetQueryString("code", urlinfo);
                if (code != string.Empty)
                {
                    Close();
                   Login.GetOpenid(code);
                }
            };

        }

    }
}
