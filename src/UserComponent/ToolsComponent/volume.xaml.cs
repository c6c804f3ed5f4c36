/*
 * Boosts the loudness of an uploaded MP3 through the service by a whole-number factor chosen on a
 * slider. ClickSelect uploads the file on a worker thread and stores its URL. The preview and save
 * buttons both call StartWork, which sends the factor and URL as workType 1 and then either plays
 * the returned audio on the shared AudioPlayer or downloads it. The factor is kept in the volume
 * field as a string, and only the slider handler changes it.
 */
using NAudio.Wave;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Remoting.Contexts;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using tts.Api;
using tts.Utils;

namespace tts.UserComponent.ToolsComponent
{
    /// <summary>
    /// Volume.xaml 的交互逻辑
    /// </summary>
    public partial class Volume : UserControl
    {
        /// <summary>
        /// Boost factor as text, sent to the service as it is; the constructor sets it to "1".
        /// </summary>
        string volume = "";
        string SelectAudioUrl = "";
        string AudioUrl = "";

        MainWindow _mainWindow = System.Windows.Application.Current.Windows
            .Cast<Window>()
            .FirstOrDefault(window => window is MainWindow) as MainWindow;

        public Volume()
        {
            volume = "1";
            InitializeComponent();
        }

        private async void ClickSelect(object sender, MouseButtonEventArgs e)
        {
            if (UserInfo.GetSettingString("userid") == null || "" == UserInfo.GetSettingString("userid"))
            {
                _mainWindow.ShowLoginPopup(null, null);
            }
            else
            {
                // Only an isinsvip setting of exactly "1" passes; the video tools also accept
                // vipStatus.
                if (UserInfo.GetSettingString("isinsvip") != "1")
                {
                    _mainWindow.ShowVipPopup_Svip();
                }
                else
                {
                    _mainWindow.ShowLoading("");
                    Dictionary<string, string> myDictionary = null;
                    // Uploading on a worker thread keeps the UI alive behind the loading overlay;
                    // the dictionary is read only after the await completes.
                    await Task.Run(() =>
                    {
                        myDictionary = UploadFile.UploadSingleType("mp3");
                    });

                    // The "FileNameIsNo" marker means no file was chosen, so any earlier selection
                    // stays.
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
        private void ClickAution(object sender, RoutedEventArgs e)
        {
            if (SelectAudioUrl == "")
            {
                System.Windows.MessageBox.Show("请先选择音频...");
            }
            else
                StartWork(1);
        }
        private void ClickExport(object sender, RoutedEventArgs e)
        {
            if (SelectAudioUrl == "")
            {
                System.Windows.MessageBox.Show("请先选择音频...");
            }
            else
                StartWork(2);
        }

        /// <summary>
        /// Every call sends a new request, so previewing and then saving processes the audio twice.
        /// Type 1 previews; anything else saves the result with "_放大" appended to the name.
        /// </summary>
        private async void StartWork(int Type)
        {
            _mainWindow.ShowLoading("");
            JObject param = new JObject();
            param.Add("volume",volume);
            param.Add("mp3url", SelectAudioUrl);
            param.Add("workType", 1);
            JObject resultDatas = await RequestApi.SmallTools(param);
            _mainWindow.CloseLoading();
            if (resultDatas!= null)
            {
                AudioUrl = resultDatas["mp3Url"].ToString();
                if (Type == 1)
                {
                    PlayAudio(AudioUrl);
                }
                else
                {
                    DrarozoTools.DownloadSave(AudioUrl,"mp3", OneAudio.Text + "_放大");
                }
            }
        }

        // 播放合成后的音频文件
        private void PlayAudio(string Url)
        {
            // Toggles the shared player: a click during playback only stops it and restores the
            // caption, and the next click plays the latest result.
            if (tts.Utils.AudioPlayer.Instance._isPlaying)
            {
                tts.Utils.AudioPlayer.Instance.player.Stop();
                playbtn.Content = "试听效果";
                tts.Utils.AudioPlayer.Instance._isPlaying = false;
            }
            else
            {
                tts.Utils.AudioPlayer.Instance.Play(Url, false);
                tts.Utils.AudioPlayer.Instance.player.PlaybackStopped += OnPlaybackStopped;
                playbtn.Content = "停止播放";
                tts.Utils.AudioPlayer.Instance._isPlaying = true;
            }


        }
        private void OnPlaybackStopped(object sender, StoppedEventArgs e)
        {
            playbtn.Content = "试听效果";
            tts.Utils.AudioPlayer.Instance._isPlaying = false;
        }
        private void PauseValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
           
            // Slider values are truncated, e.g. 2.9 gives "2", and the same string is both sent to
            // the service and shown in the description.
            volume= ((int)bsSlider.Value).ToString();
            bsDesc.Text = "放大"+volume+"倍";
        }
    }
}
