/*
 * The export dialog. The page that synthesized the audio sends the result through
 * Delegate_TransferData before the dialog is shown; the dialog offers to download the audio or to
 * save it to My Works.
 */
using Newtonsoft.Json.Linq;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using tts.Api;
using tts.Common;
using tts.Models;
using tts.Utils;

namespace tts.UserComponent
{
    /// <summary>
    /// Synth.xaml 的交互逻辑
    /// </summary>
    public partial class Synth : UserControl
    {
        /// <summary>
        /// 最近一次合成的结果
        /// </summary>
        private TransferData transferData;
        /// <summary>
        /// Found once, when the control is built, among the application's open windows; every later
        /// call in this dialog goes through this reference.
        /// </summary>
        MainWindow _mainWindow = Application.Current.Windows.Cast<Window>().FirstOrDefault(window => window is MainWindow) as MainWindow;

        public Synth()
        {
            InitializeComponent();
            // Subscribed in the constructor, so each Send replaces the stored result and refreshes
            // the fields; each Synth instance built adds its own handler.
            Delegate_TransferData.Get += delegate (TransferData transferData_)
            {
                transferData = transferData_;
                anchorName.Text = transferData_.anchorName;
                text.Text = transferData_.text;
                // 作品名称默认取文本前 10 个字
                title.Text = new string(transferData_.text.Take(10).ToArray());
            };
        }

        private void Download(object sender, RoutedEventArgs e)
        {
            // The editable title becomes the file name, and the address comes from the most recent
            // transfer, so a Send must have happened first.
            DrarozoTools.DownloadSave(transferData.url, "mp3", title.Text);
        }

        private async void SaveWorks(object sender, RoutedEventArgs e)
        {
            // Only the title is read from the dialog's text box; every other field is copied
            // unchanged from the stored transfer.
            JObject param = new JObject();
            param.Add("title", title.Text);
            param.Add("text", transferData.text);
            param.Add("url", transferData.url);
            param.Add("anchorId", transferData.anchorId);
            param.Add("anchorName", transferData.anchorName);
            param.Add("speed", transferData.speed);
            param.Add("type", transferData.type);
            // The loading overlay is closed right after the await and before the status check, so
            // it also closes when the save fails.
            _mainWindow.ShowLoadingSave();
            JObject result = await RequestApi.managerUserWorks(param);
            _mainWindow.CloseLoadingSave();
            // Status "0" means saved; any other status shows the server message and leaves the
            // dialog open so the user can retry.
            if ("0" != result["status"].ToString())
            {
                MessageBox.Show(result["message"].ToString());
                return;
            }
            // After a successful save, the dialog closes first and the main window then switches
            // via checkedMenu_7.
            _mainWindow.CloseSynth();
            _mainWindow.checkedMenu_7();
        }

        private void Close(object sender, RoutedEventArgs e)
        {
            _mainWindow.CloseSynth();
        }
    }
}
