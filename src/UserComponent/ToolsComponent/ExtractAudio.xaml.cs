/*
 * Extracts the audio track of a chosen video through the server. Picking uploads an mp4 and reads
 * its length in milliseconds. The extract button sends the file location with a range from 0 to
 * the full length and workType 5, then offers the returned mp3 for saving. The loading overlay
 * stays up from the request through the download. It closes on cancel, on a download error or when
 * the download completes.
 */
using Newtonsoft.Json.Linq;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using tts.Api;
using tts.root;
using tts.Utils;
using MessageBox = System.Windows.MessageBox;


namespace tts.UserComponent.ToolsComponent
{
    /// <summary>
    /// ExtractAudio.xaml 的交互逻辑
    /// </summary>
    public partial class ExtractAudio : UserControl
    {
        private string SelectAudioUrl = "";
        /// <summary>
        /// Whole milliseconds of the picked video, sent as endTime, and 0 until a file is picked.
        /// </summary>
        private int TotalMilliseconds =0;   
        private MainWindow _mainWindow = Application.Current.Windows.Cast<Window>().FirstOrDefault(window => window is MainWindow) as MainWindow;
        public ExtractAudio()
        {
            InitializeComponent();
        }
        //文件选择
        private async void ClickSelect(object sender, MouseButtonEventArgs e)
        {
            // Picking requires a member: a missing or empty userid opens sign-in, and any isinsvip
            // other than "1" opens the membership popup.
            if (UserInfo.GetSettingString("userid")==null ||""== UserInfo.GetSettingString("userid"))
            {
                _mainWindow.ShowLoginPopup(null, null);
                return;
            }

            if (UserInfo.GetSettingString("isinsvip") != "1")
            {
                _mainWindow.ShowVipPopup_Svip();
                return;
            }
          
            _mainWindow.ShowLoading("上传中");
            var myDictionary = new System.Collections.Generic.Dictionary<string, string>();
            await Task.Run(() =>
            {
                myDictionary = UploadFile.UploadSingleType("mp4");
            });
            // "FileNameIsNo" marks a cancelled pick, and the earlier video then stays selected.
            if (myDictionary == null)
            {
                MessageBox.Show("上传失败");
            }
            else if (myDictionary["FileName"] != "FileNameIsNo")
            {
                SelectAudioUrl = myDictionary["FileUrl"];
                OneAudio.Text = myDictionary["FileName"];
            }

            _mainWindow.CloseLoading();


            //获取音频信息
            if ("" != SelectAudioUrl)
            {
                // The duration is truncated to whole milliseconds, so a 90.5 s video gives 90500,
                // which is later sent as endTime. A video whose length cannot be read is dropped.
                try
                {
                    using (NAudio.Wave.AudioFileReader audioFile = new NAudio.Wave.AudioFileReader(SelectAudioUrl))
                    {
                        TotalMilliseconds = (int)audioFile.TotalTime.TotalMilliseconds;
                    }
                }
                catch (System.Exception)
                {
                    SelectAudioUrl = "";
                    OneAudio.Text = "点击选择视频";
                    MessageBox.Show("读取视频失败，请重新选择");
                }
            }
        }
        //提取
        private async void ClickExport(object sender, RoutedEventArgs e)
        {

            //判断是否登录
            if (UserInfo.GetSettingString("userid")==null ||""== UserInfo.GetSettingString("userid"))
            {
                _mainWindow.ShowLoginPopup(null, null);
                return;
            }

            //验证会员
            if (UserInfo.GetSettingString("isinsvip") != "1")
            {
                _mainWindow.ShowVipPopup_Svip();
                return;
            }
    
            if ("" == SelectAudioUrl)
            {
                MessageBox.Show("请先选择视频...");
                return;
            }
            JObject param = new JObject();
            param.Add("mp3url",SelectAudioUrl);
            param.Add("startTime",0);
            param.Add("endTime",TotalMilliseconds);
            param.Add("workType",5);
            _mainWindow.ShowLoading("提取中");
           JObject resultDatas = await RequestApi.SmallTools(param);
            // On a null result only the overlay closes; otherwise the overlay stays open into
            // DownloadSave.
            if (resultDatas == null)
            {
                _mainWindow.CloseLoading();
                return;
            }
            string  AudioUrl = resultDatas["mp3Url"].ToString();
            DownloadSave(AudioUrl, "mp3", OneAudio.Text + "_提取");
        }


        /// <summary>
        /// Asks for a target path, using title as the default name and type as the default
        /// extension, then downloads the url there. Cancelling or a failed download closes the
        /// overlay here. A finished download closes it through webClient_DownloadFileCompleted and
        /// then reports success.
        /// </summary>
        private  async void DownloadSave(string url, string type, string title)

        {

            var saveFileDialog = new Microsoft.Win32.SaveFileDialog();
            saveFileDialog.Title = "文字转语音-保存";
            saveFileDialog.RestoreDirectory = true;//第二次打开保存对话框回到上一次打开的目录  
            saveFileDialog.Filter = null;
            saveFileDialog.FileName = title;
            saveFileDialog.DefaultExt = "."+type;//扩展名 
            if (saveFileDialog.ShowDialog() == true)
            {
                var filePaths = saveFileDialog.FileName;
                System.Net.WebClient wc = new System.Net.WebClient();
                try
                {
                    wc.DownloadFileCompleted += webClient_DownloadFileCompleted;
                    // The completion handler is attached before the download starts so it cannot
                    // miss the finished event.
                    await wc.DownloadFileTaskAsync(url, filePaths);   
                }
                catch (System.Exception e)
                {
                    _mainWindow.CloseLoading();
                    MessageBox.Show("下载出错，请重新合成！"+"错误原因：" + e.ToString());
                    return;
                }
                finally
                {
                    wc.Dispose();
                }
                MessageBox.Show("作品下载完成", "");
            }
            else
            {
                _mainWindow.CloseLoading();
            }



        }

        void webClient_DownloadFileCompleted(object sender, System.ComponentModel.AsyncCompletedEventArgs e)
        {
            _mainWindow.CloseLoading();
        }
    }
}
