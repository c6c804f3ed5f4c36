/*
 * Resolves a shared video link through the service, then either copies the resolved video address
 * to the clipboard or downloads the video. Both buttons apply the same login, membership and
 * empty-link checks, then call Water with "0" to copy or "1" to download. Water sends the link to
 * RequestApi.videoParse and expects a code of 200 along with data.url and data.desc; any other
 * outcome is reported in a message box. The loading overlay it opens is closed on the failure
 * paths, on copy, or by DownloadSave.
 */
using Microsoft.Win32;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Windows;
using System.Windows.Controls;
using tts.Api;
using tts.Utils;

namespace tts.UserComponent.ToolsComponent
{
    /// <summary>
    /// watermarkc.xaml 的交互逻辑
    /// </summary>
    public partial class Watermarkc : UserControl
    {
        string VideoUrl = "";
        MainWindow _mainWindow = System.Windows.Application.Current.Windows
            .Cast<Window>()
            .FirstOrDefault(window => window is MainWindow) as MainWindow;

        public Watermarkc()
        {
            InitializeComponent();
        }

        private void ClickAution(object sender, RoutedEventArgs e)
        {
            if (UserInfo.GetSettingString("userid") == null || "" == UserInfo.GetSettingString("userid"))
            {
                _mainWindow.ShowLoginPopup(null, null);
            }
            else
            {
                // Either membership flag equal to "1" admits the user.
                if (UserInfo.GetSettingString("vipStatus") != "1" && UserInfo.GetSettingString("isinsvip") != "1")
                {
                    _mainWindow.ShowVipPopup(null, null);
                }
                else
                {
                    // The box is only checked for emptiness; whether the link is valid is left for
                    // the service to decide.
                    if ("" == text.Text)
                    {
                        System.Windows.MessageBox.Show("链接不能为空...");
                    }
                    else
                        Water("0");
                }
            }             
        }
        private void ClickExport(object sender, RoutedEventArgs e)
        {
            if (UserInfo.GetSettingString("userid") == null || "" == UserInfo.GetSettingString("userid"))
            {
                _mainWindow.ShowLoginPopup(null, null);
            }
            else
            {
                if (UserInfo.GetSettingString("vipStatus") != "1" && UserInfo.GetSettingString("isinsvip") != "1")
                {
                    _mainWindow.ShowVipPopup(null, null);
                }
                else
                {
                    if ("" == text.Text)
                    {
                        System.Windows.MessageBox.Show("链接不能为空...");
                    }
                    else
                        Water("1");
                }
            }                
        }
        private async void Water(string type)
        {
            _mainWindow.ShowLoading("");
            Newtonsoft.Json.Linq.JObject param = new Newtonsoft.Json.Linq.JObject();
            param.Add("url", text.Text);
            Newtonsoft.Json.Linq.JObject resultDatas = await RequestApi.videoParse(param);
            // The null-conditional chain lets this trace a null response or missing data without
            // throwing.
            Trace.WriteLine(resultDatas?["data"]?["url"]);
            if (resultDatas != null)
            {
                // A response without a code is treated as a failed parse.
                if (!resultDatas.ContainsKey("code"))
                {
                    _mainWindow.CloseLoading();
                    System.Windows.MessageBox.Show("解析失败");
                    return;
                }
                // Any code other than 200 is shown to the user after the failure message.
                int code = (int)resultDatas["code"];
                if (code == 200)
                {
                    if (type == "0")
                    {
                        _mainWindow.CloseLoading();
                        // A copy request needs only the resolved address, so the overlay closes
                        // before the clipboard is written.
                        Clipboard.SetText(resultDatas["data"]["url"].ToString());
                        System.Windows.MessageBox.Show("链接已经复制", "");
                    }
                    else
                    {
                        string desc = resultDatas["data"]["desc"].ToString().Trim();
                        // The trimmed description is cut to at most five characters for the file
                        // name, e.g. "My holiday clip" becomes "My ho" and the suggested name "My
                        // ho_去水印".
                        if (desc.Length > 5)
                        {
                            desc = desc.Substring(0, 5);
                        }
                        DownloadSave(resultDatas["data"]["url"].ToString(), "mp4", desc + "_去水印");
                    }
                }                   
                else
                {
                    _mainWindow.CloseLoading();
                    System.Windows.MessageBox.Show("解析失败" + code.ToString());
                }

            }             
            else
            {
                _mainWindow.CloseLoading();
                System.Windows.MessageBox.Show("解析失败，请稍后重试或联系客服.");
            }
        }

        private void clickClear(object sender, RoutedEventArgs e)
        {
            text.Text = "";
        }
        private void clickClose(object sender, RoutedEventArgs e)
        {
           
        }
        private async void DownloadSave(string url, string type, string title)
        {
            SaveFileDialog dialog = new SaveFileDialog();
            dialog.Title = "文字转语音-保存";
            dialog.RestoreDirectory = true;
            dialog.Filter = null;
            dialog.FileName = title;
            dialog.DefaultExt = "." + type;
            // Cancelling the dialog only closes the overlay; nothing is downloaded.
            if (dialog.ShowDialog().Value)
            {
                string filePaths = dialog.FileName;
                WebClient wc = new WebClient();
                try
                {
                    wc.DownloadFileCompleted += new AsyncCompletedEventHandler(webClient_DownloadFileCompleted);
                    // Because the download is awaited, a failure lands in the catch below, and the
                    // finished message appears only after the file has been written.
                    await wc.DownloadFileTaskAsync(url, filePaths);
                    
                }
                catch (Exception e)
                {
                    _mainWindow.CloseLoading();
                    System.Windows.MessageBox.Show("下载出错，请重新合成！错误原因：" + e.ToString());
                    return;
                }
                finally
                {
                    wc.Dispose();
                }
                System.Windows.MessageBox.Show("作品下载完成", "");
            }
            else
            {
                _mainWindow.CloseLoading();
            }

        }
        /// <summary>
        /// Closes the overlay once the download ends; the finished message is shown by DownloadSave
        /// after its await.
        /// </summary>
        private void webClient_DownloadFileCompleted(object sender, AsyncCompletedEventArgs e)
        {
            _mainWindow.CloseLoading();
        }
    }
}
