/*
 * Runs WeChat QR login. When the control becomes visible it starts a two-second timer and, if no
 * ticket is held, requests a QR code and shows it. Each tick sends the ticket to the server, and a
 * "0" status completes the login. The ticket persists across hiding and showing until
 * Clear_wxLoginQrcode drops it.
 */
using Newtonsoft.Json.Linq;
using QRCoder;
using System;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using tts.Api;
using tts.root;

namespace tts.UserComponent
{
    /// <summary>
    /// LoginView.xaml 的交互逻辑：微信扫码登录
    /// </summary>
    public partial class LoginView : UserControl
    {
        MainWindow _mainWindow = Application.Current.Windows.Cast<Window>().FirstOrDefault(window => window is MainWindow) as MainWindow;
        /// <summary>
        /// The timer is created stopped; LoginView_IsVisibleChanged starts it and only Timer_Stop
        /// stops it.
        /// </summary>
        private DispatcherTimer timer = new DispatcherTimer { Interval = TimeSpan.FromSeconds(2) };
        /// <summary>
        /// 当前二维码的票据，为空时下次显示重新获取
        /// </summary>
        private string ticket = null;
        public LoginView()
        {
            InitializeComponent();
            timer.Tick += Timer_Tick;
        }

        /// <summary>
        /// 弹框显示时开始查询扫码结果，没有二维码时先获取
        /// </summary>
        private async void LoginView_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Only the change to visible matters here; hiding does nothing.
            if (!IsVisible)
            {
                return;
            }
            timer.Start();
            if (null == ticket)
            {
                JObject result = await RequestApi.WxLoginQrcode(null);
                // On any other status the ticket stays null, so ticks send nothing and the next
                // showing asks for a code again.
                if ("0" == result["status"].ToString())
                {
                    ticket = result["ticket"].ToString();
                    qrImage.Source = QrImage(result["qrcodeUrl"].ToString());
                }
            }
        }

        private async void Timer_Tick(object sender, EventArgs e)
        {
            if (null == ticket)
            {
                return;
            }
            JObject result = await RequestApi.GetWxLoginInfo(new JObject { ["ticket"] = ticket });
            // "0" 已扫码登录，"1" 尚未扫码
            if ("0" == result["status"].ToString())
            {
                // The user object is stored before MainWindow refreshes the login state and closes
                // this view.
                Login.StoreUser((JObject)result["user"]);
                _mainWindow.ChangeLoginStatus();
                _mainWindow.CloseLogin();
            }
        }

        public void Timer_Stop()
        {
            timer.Stop();
        }

        /// <summary>
        /// 清除二维码，下次登录重新获取
        /// </summary>
        public void Clear_wxLoginQrcode()
        {
            ticket = null;
            qrImage.Source = null;
        }

        private void ClickClose(object sender, RoutedEventArgs e)
        {
            _mainWindow.CloseLogin();
        }

        /// <summary>
        /// 把文本画成二维码图片（登录与支付共用）
        /// </summary>
        public static ImageSource QrImage(string text)
        {
            // ECC level Q lets about a quarter of the code be damaged and still read;
            // GetGraphic(10) draws each module 10 pixels wide.
            byte[] png = new PngByteQRCode(new QRCodeGenerator().CreateQrCode(text, QRCodeGenerator.ECCLevel.Q)).GetGraphic(10);
            BitmapImage image = new BitmapImage();
            image.BeginInit();
            // OnLoad decodes the whole PNG during EndInit, so the image no longer needs the stream
            // afterwards.
            image.CacheOption = BitmapCacheOption.OnLoad;
            image.StreamSource = new MemoryStream(png);
            image.EndInit();
            return image;
        }
    }
}
