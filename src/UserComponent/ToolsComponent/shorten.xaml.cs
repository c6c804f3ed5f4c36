/*
 * Shortens long pauses in an uploaded MP3 through the service. The slider sets pauseLimit in
 * milliseconds, and ClickSelect records the uploaded file. Both buttons go through StartWork,
 * which sends the request and then either previews the result on the shared AudioPlayer or saves
 * it. Preview and save each send their own request, so every click processes the audio again.
 */
using NAudio.Wave;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using tts.Api;
using tts.Utils;

namespace tts.UserComponent.ToolsComponent
{
    /// <summary>
    /// Shorten.xaml 的交互逻辑
    /// </summary>
    public partial class Shorten : UserControl
    {

        MainWindow _mainWindow = System.Windows.Application.Current.Windows
            .Cast<Window>()
            .FirstOrDefault(window => window is MainWindow) as MainWindow;

        string SelectAudioUrl = "";
        string AudioUrl = "";

        /// <summary>
        /// Pause limit in milliseconds, kept in step with the slider; it is 120 until the slider
        /// moves.
        /// </summary>
        int pauseLimit = 120;
        public Shorten()
        {
            InitializeComponent();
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
        /// Type 1 previews the processed audio; any other value saves it as an MP3 named after the
        /// selection with "_缩短" appended.
        /// </summary>
        private async void StartWork(int Type)
        {
            _mainWindow.ShowLoading("");
            JObject param = new JObject();
            // The service takes the limit in seconds, so 120 ms is sent as 0.12; dividing by
            // 1000.0 keeps the fraction that integer division would drop.
            param.Add("delayThreshold", pauseLimit / 1000.0);
            // The volume threshold is fixed at 30; only the pause limit can be adjusted by the
            // user.
            param.Add("volumeThreshold",30);
            param.Add("mp3url", SelectAudioUrl);
            param.Add("workType", 11);
            JObject resultDatas = await RequestApi.SmallTools(param);
            _mainWindow.CloseLoading();
            if (resultDatas != null)
            {
                AudioUrl = resultDatas["mp3Url"].ToString();
                if (Type == 1)
                {
                    PlayAudio(AudioUrl);
                }
                else
                {
                    DrarozoTools.DownloadSave(AudioUrl, "mp3", OneAudio.Text + "_缩短");
                }
            }
        }

        // 播放合成后的音频文件
        private void PlayAudio(string Url)
        {
            // Acts as a toggle on the shared player: while something is playing, a click stops it
            // and resets the caption instead of starting the new result.
            if (tts.Utils.AudioPlayer.Instance._isPlaying)
            {
                tts.Utils.AudioPlayer.Instance.player.Stop();
                playbtn.Content = "试听效果";
                tts.Utils.AudioPlayer.Instance._isPlaying = false;
            }
            else
            {
                tts.Utils.AudioPlayer.Instance.Play(Url, false);
                // When playback ends on its own, OnPlaybackStopped restores the caption and clears
                // the playing flag.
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

        private void shortChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // The slider value is truncated to whole milliseconds, e.g. 250.7 becomes 250, and
            // that same number fills both the label and the description.
            pauseLimit = (int)shortSlider.Value;
            shortText.Text = pauseLimit.ToString() + "ms";
            shortDescText.Text = "注：将时长大于" + pauseLimit.ToString() + "毫秒的停顿缩短到" + pauseLimit.ToString() + "毫秒";
        }

        // 选择文件
        private void ClickSelect(object sender, MouseButtonEventArgs e)
        {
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
                    // Here the upload runs on the UI thread with no loading overlay; a
                    // "FileNameIsNo" result keeps the previous selection.
                    Dictionary<string, string> myDictionary = UploadFile.UploadSingleType("mp3");
                    if (myDictionary == null)
                    {
                        System.Windows.MessageBox.Show("上传失败");
                    }
                    else if (myDictionary["FileName"] != "FileNameIsNo")
                    {
                        SelectAudioUrl = myDictionary["FileUrl"];
                        OneAudio.Text = myDictionary["FileName"];
                    }
                }

            }
        }
    }
}
