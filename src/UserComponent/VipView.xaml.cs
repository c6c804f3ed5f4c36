/*
 * Code-behind for the purchase panel. The three tabs switch which product ListBox is visible and
 * record it in productList. A pay button orders the selected product and shows a QR code. A
 * two-second timer then polls the payment state of the stored trade number until it is paid or the
 * QR popup is closed. Login, popups and completion are all routed through MainWindow.
 */
using Newtonsoft.Json.Linq;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using tts.Api;
using tts.Common;
using tts.Models;
using tts.Utils;

namespace tts.UserComponent
{
    /// <summary>
    /// VipView.xaml 的交互逻辑：会员、超级会员、字符包的购买
    /// </summary>
    public partial class VipView : UserControl
    {
        MainWindow _mainWindow = Application.Current.Windows.Cast<Window>().FirstOrDefault(window => window is MainWindow) as MainWindow;
        /// <summary>
        /// DispatcherTimer ticks on the UI thread, so the tick handler can close popups directly;
        /// it only runs between Start in ClickPay and one of the Stop calls.
        /// </summary>
        private DispatcherTimer payTimer = new DispatcherTimer { Interval = TimeSpan.FromSeconds(2) };
        /// <summary>
        /// 正在支付的订单号
        /// </summary>
        private string tradeNo = "";
        /// <summary>
        /// 当前显示的商品列表
        /// </summary>
        private ListBox productList;
        public VipView()
        {
            InitializeComponent();
            this.DataContext = new VipViewModel();
            // The VIP list is the one shown first, so it is the selection source until another tab
            // is clicked.
            productList = vipList;
            payTimer.Tick += PayTimer_Tick;
        }

        /// <summary>
        /// 切换显示的商品列表（页签用 Click，同 UserInfoView）
        /// </summary>
        private void ShowSection(RadioButton tab, ListBox list)
        {
            tab.IsChecked = true;
            vipList.Visibility = Visibility.Collapsed;
            svipList.Visibility = Visibility.Collapsed;
            characterList.Visibility = Visibility.Collapsed;
            list.Visibility = Visibility.Visible;
            // ClickPay reads the selection from this field, so only the product picked in the
            // visible list is ever ordered.
            productList = list;
        }

        public void ShowVip(object sender, RoutedEventArgs e)
        {
            ShowSection(vipTab, vipList);
        }

        public void ShowSvip(object sender, RoutedEventArgs e)
        {
            ShowSection(svipTab, svipList);
        }

        public void ShowCharacterPack(object sender, RoutedEventArgs e)
        {
            ShowSection(characterTab, characterList);
        }

        /// <summary>
        /// 下单并显示支付二维码，Tag "0" 微信，"1" 支付宝
        /// </summary>
        private async void ClickPay(object sender, RoutedEventArgs e)
        {
            //判断登录
            if (null == UserInfo.GetSettingString("userid") || "" == UserInfo.GetSettingString("userid"))
            {
                // A missing or empty stored user id opens the login popup instead of ordering.
                _mainWindow.ShowLoginPopup(null, null);
                return;
            }
            VipInfoModel product = productList.SelectedItem as VipInfoModel;
            if (null == product)
            {
                // With nothing selected in the visible list, the click does nothing and shows no
                // message.
                return;
            }
            string payWay = (sender as Button).Tag.ToString();
            _mainWindow.ShowPayRQCodeLoadingPopup(payWay, "0");
            JObject param = new JObject { ["productId"] = product.productId };
            // Only Tag "0" uses the WeChat request; every other tag value goes to the Alipay
            // request.
            JObject result = "0" == payWay ? await RequestApi.getWXPayBarcode(param) : await RequestApi.aliPayQRcode(param);
            if ("0" != result["status"].ToString())
            {
                // On failure the loading popup opened above is closed before the message, and no
                // polling starts.
                _mainWindow.ClosePayRQCodePopup();
                MessageBox.Show(result["message"].ToString());
                return;
            }
            // The trade number is stored before the timer starts, so every tick queries this
            // order.
            tradeNo = result["tradeNo"].ToString();
            _mainWindow.ShowPayRQCodePopup(LoginView.QrImage(result["codeUrl"].ToString()));
            payTimer.Start();
        }

        /// <summary>
        /// 查询支付结果，只有 payStatus "1" 算已支付；二维码弹框关闭后停止查询
        /// </summary>
        private async void PayTimer_Tick(object sender, EventArgs e)
        {
            // PayRQCodePopup.shown turning false means the user closed the QR popup, so polling
            // ends without a result.
            if (!PayRQCodePopup.shown)
            {
                payTimer.Stop();
                return;
            }
            JObject result = await RequestApi.getPaymentInfo(new JObject { ["tradeNo"] = tradeNo });
            // A missing payStatus casts to null and counts as unpaid, so polling continues until
            // the next tick.
            if ("1" == (string)result["payStatus"])
            {
                payTimer.Stop();
                _mainWindow.ClosePayRQCodePopup();
                // Completion is handed to MainWindow, which owns the popups; OrderFinish below
                // shows the success message and closes this panel.
                _mainWindow.vip_OrderFinish();
            }
        }

        /// <summary>
        /// 支付完成
        /// </summary>
        public void OrderFinish()
        {
            MessageBox.Show("支付成功");
            _mainWindow.CloseVip();
        }

        private void ClickRights(object sender, MouseButtonEventArgs e)
        {
            _mainWindow.ShowRightsPopup();
        }

        private void ClickClose(object sender, RoutedEventArgs e)
        {
            _mainWindow.CloseVip();
        }
    }
}
