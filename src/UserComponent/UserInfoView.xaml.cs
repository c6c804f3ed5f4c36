/*
 * Code-behind for the user panel with three tabs: profile, orders and account. Each tab handler
 * calls ShowTab to make its panel the only visible one, then fills it: profile and account from
 * locally stored settings, orders from the server. The handlers are public, so MainWindow can open
 * a tab directly, and ShowTab's setting of IsChecked keeps the highlighted tab in step. Logging
 * out goes through MainWindow and then closes this panel.
 */
using Newtonsoft.Json.Linq;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using tts.Api;
using tts.Utils;

namespace tts.UserComponent
{
    /// <summary>
    /// UserInfoView.xaml 的交互逻辑：个人信息、我的订单、账号设置
    /// </summary>
    public partial class UserInfoView : UserControl
    {
        MainWindow _mainWindow = Application.Current.Windows.Cast<Window>().FirstOrDefault(window => window is MainWindow) as MainWindow;
        public UserInfoView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 切换到指定的页签（页签用 Click，MainWindow 直接调用时这里改 IsChecked 不会再触发一次）
        /// </summary>
        private void ShowTab(RadioButton tab, UIElement panel)
        {
            tab.IsChecked = true;
            // All three panels are collapsed before the chosen one is shown, so exactly one stays
            // visible whatever was open before.
            userInfoPanel.Visibility = Visibility.Collapsed;
            billList.Visibility = Visibility.Collapsed;
            accountPanel.Visibility = Visibility.Collapsed;
            panel.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// 个人信息
        /// </summary>
        public void RadioButton1_Checked(object sender, RoutedEventArgs e)
        {
            ShowTab(radioButton1, userInfoPanel);
            FlushUserInfo();
        }

        /// <summary>
        /// 刷新个人信息
        /// </summary>
        public void FlushUserInfo()
        {
            // Values are re-read from stored settings on every call, so calling this again after
            // the settings change refreshes the profile without reopening the tab.
            userNameText.Text = UserInfo.GetSettingString("userName");
            useridText.Text = UserInfo.GetSettingString("userid");
            // For example, vipStatus "1" shows "到期时间 " followed by vipendtime; any other value,
            // including an empty one, shows "未开通". The SVIP line below follows the same rule.
            vipText.Text = "1" == UserInfo.GetSettingString("vipStatus") ? "到期时间 " + UserInfo.GetSettingString("vipendtime") : "未开通";
            svipText.Text = "1" == UserInfo.GetSettingString("isinsvip") ? "到期时间 " + UserInfo.GetSettingString("svipendtime") : "未开通";
            // The two stored values are joined with " / " exactly as stored, for example "120 /
            // 5000".
            vipTextNum.Text = UserInfo.GetSettingString("viptextnum") + " / " + UserInfo.GetSettingString("viptextsize");
            freeTextNum.Text = UserInfo.GetSettingString("freetextnum") + " / " + UserInfo.GetSettingString("freetextsize");
        }

        /// <summary>
        /// 我的订单
        /// </summary>
        public async void RadioButton2_Checked(object sender, RoutedEventArgs e)
        {
            ShowTab(radioButton2, billList);
            // The list is cleared before the request, so old orders are not shown while loading
            // and the list stays empty if the status is not "0".
            billList.ItemsSource = null;
            JObject result = await RequestApi.getBills(null);
            if ("0" == result["status"].ToString())
            {
                // Each bill becomes a row of plain strings; payStatus "1" reads "已支付" and any
                // other value reads "未支付".
                billList.ItemsSource = result["bills"].Select(b => new { tradeNo = b["tradeNo"].ToString(), title = b["title"].ToString(), price = b["price"].ToString(), time = b["time"].ToString(), payStatus = "1" == b["payStatus"].ToString() ? "已支付" : "未支付" }).ToList();
            }
        }

        /// <summary>
        /// 账号设置
        /// </summary>
        public void RadioButton4_Checked(object sender, RoutedEventArgs e)
        {
            ShowTab(radioButton4, accountPanel);
            telephoneText.Text = UserInfo.GetSettingString("telephone");
        }

        private void ClickLoginOut(object sender, RoutedEventArgs e)
        {
            // Logout runs on MainWindow first, and only then is this panel closed.
            _mainWindow.LoginOut(null, null);
            _mainWindow.CloseUserInfo();
        }

        private void ClickClose(object sender, RoutedEventArgs e)
        {
            _mainWindow.CloseUserInfo();
        }
    }
}
