/*
 * Sends the text in reportText to the server through RequestApi.SendAdvice. When the reply status
 * is "0", it thanks the user, clears the box and closes the popup through MainWindow.
 */
using Newtonsoft.Json.Linq;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using tts.Api;

namespace tts.UserComponent
{
    /// <summary>
    /// ReportPopup.xaml 的交互逻辑（举报文章）
    /// </summary>
    public partial class ReportPopup : UserControl
    {
        MainWindow _mainWindow = Application.Current.Windows.Cast<Window>().FirstOrDefault(window => window is MainWindow) as MainWindow;

        public ReportPopup()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 提交举报内容
        /// </summary>
        private async void SendReport(object sender, RoutedEventArgs e)
        {
            JObject json = await RequestApi.SendAdvice(new JObject { { "content", reportText.Text } });
            // Any other status shows the server's message and returns, leaving the popup open with
            // the text kept for another try.
            if ("0" != json["status"].ToString())
            {
                MessageBox.Show(json["message"].ToString());
                return;
            }
            MessageBox.Show("感谢您的举报，我们会尽快处理");
            reportText.Text = "";
            _mainWindow.CloseReportPopup();
        }

        private void Close(object sender, RoutedEventArgs e)
        {
            _mainWindow.CloseReportPopup();
        }
    }
}
