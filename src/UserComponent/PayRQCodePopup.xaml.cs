/*
 * Hosts the payment QR code popup and mirrors its visibility into the static shown flag; closing
 * goes through MainWindow.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace tts.UserComponent
{
    /// <summary>
    /// PayRQCodePopup.xaml 的交互逻辑：支付二维码
    /// </summary>
    public partial class PayRQCodePopup : UserControl
    {
        MainWindow _mainWindow = Application.Current.Windows.Cast<Window>().FirstOrDefault(window => window is MainWindow) as MainWindow;
        /// <summary>
        /// 弹框是否显示中，VipView 据此停止查询支付结果
        /// </summary>
        public static bool shown = false;
        public PayRQCodePopup()
        {
            InitializeComponent();
        }

        private void PayRQCodePopup_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // This runs on every visibility change, so shown is true exactly while the popup is
            // visible.
            shown = IsVisible;
        }

        private void ClickClose(object sender, RoutedEventArgs e)
        {
            _mainWindow.ClosePayRQCodePopup();
        }
    }
}
