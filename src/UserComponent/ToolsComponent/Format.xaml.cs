/*
 * Lets a logged-in member with the right membership upload an MP3, pick one of five target formats
 * and have the service convert it. ClickSelect stores the uploaded file's URL in SelectAudioUrl
 * and its name in OneAudio. The ClickType handlers set FormatType. ClickExport sends both to
 * RequestApi.SmallTools and saves the returned file, and it refuses to run until a selection has
 * set SelectAudioUrl.
 */
using Microsoft.Win32;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using tts.Api;
using tts.Models;
using tts.Utils;

namespace tts.UserComponent.ToolsComponent
{
    /// <summary>
    /// 格式转换类
    /// </summary>
    public partial class Format : UserControl
    {

        /// <summary>
        /// Found once, when the control is built, as the first open window of type MainWindow;
        /// every popup and the loading overlay go through it.
        /// </summary>
        MainWindow _mainWindow = System.Windows.Application.Current.Windows
            .Cast<Window>()
            .FirstOrDefault(window => window is MainWindow) as MainWindow;

        string SelectAudioUrl = "";
        /// <summary>
        /// Target format, sent as audioType and used as the saved file's extension; it starts as
        /// aac, the same value ClickType1 sets.
        /// </summary>
        string FormatType = "aac";
        string AudioUrl = "";
        public Format()
        {
            InitializeComponent();
            FormatType = "aac";
        }

        private async void ClickSelect(object sender, MouseButtonEventArgs e)
        {
            // Users without a stored user id get the login popup; only an isinsvip setting of
            // exactly "1" gets past the membership check.
            if (UserInfo.GetSettingString("userid") == null || "" == UserInfo.GetSettingString("userid"))
            {
                _mainWindow.ShowLoginPopup(null, null);
            }
            else
            {
                // 查看录音文件会员开通状态
                if (UserInfo.GetSettingString("isinsvip") != "1")
                {
                    _mainWindow.ShowVipPopup_Svip();
                }
                else
                {
                    _mainWindow.ShowLoading("");
                    Dictionary<string, string> myDictionary = null;
                    // The upload runs on a worker thread so the loading overlay stays responsive;
                    // the dictionary is read after the await, back on the UI thread.
                    await Task.Run(() =>
                    {
                        myDictionary = UploadFile.UploadSingleType("mp3");
                    });
                    // A FileName of "FileNameIsNo" means nothing was uploaded, so the previous
                    // selection is kept.
                    if (myDictionary == null)
                    {
                        System.Windows.MessageBox.Show("上传失败");
                    }
                    else if (myDictionary["FileName"] != "FileNameIsNo")
                    {
                        SelectAudioUrl = myDictionary["FileUrl"];
                        OneAudio.Text = myDictionary["FileName"];
                    }
                    _mainWindow.CloseLoading();
                }
            }                            
        }

        // 格式转换
        private async void ClickExport(object sender, RoutedEventArgs e)
        {
            if (""==SelectAudioUrl)
            {
                System.Windows.MessageBox.Show("请先选择音频...");
            }
            else
            {
                _mainWindow.ShowLoading("");
                JObject param = new JObject();
                param.Add("audioType", FormatType);
                param.Add("mp3url", SelectAudioUrl);
                // workType 3 picks format conversion on the shared SmallTools endpoint; the
                // Shorten and Volume tools send 11 and 1.
                param.Add("workType", 3);
                JObject resultDatas = await RequestApi.SmallTools(param);
                _mainWindow.CloseLoading();
                if (resultDatas != null)
                {
                    AudioUrl = resultDatas["mp3Url"].ToString();
                    // The result is saved with the chosen format as extension and "2" appended to
                    // the displayed name, e.g. "voice" becomes "voice2".
                    DrarozoTools.DownloadSave(AudioUrl, FormatType, OneAudio.Text+"2");
                }
            }
        }

        //格式类型转换
        private void ClickType1(object sender, RoutedEventArgs e)
        {
            FormatType = "aac";
        }

        private void ClickType2(object sender, RoutedEventArgs e)
        {
            FormatType = "mov";
        }
        private void ClickType3(object sender, RoutedEventArgs e)
        {
            FormatType = "wav";
        }
        private void ClickType4(object sender, RoutedEventArgs e)
        {
            FormatType = "flac";
        }
        private void ClickType5(object sender, RoutedEventArgs e)
        {
            FormatType = "m4a";
        }
    }
}
