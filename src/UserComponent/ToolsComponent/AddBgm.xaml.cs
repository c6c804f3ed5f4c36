/*
 * Mixes a voice track with background music on the server. Two pickers upload files and keep their
 * returned locations; the first also records the voice length in whole seconds. Sliders hold the
 * two volumes, the music lead-in before the voice and the music tail after it. Preview and export
 * both call StartWork, which sends these values with workType 6 and then plays or saves the
 * returned mp3. Picking a file needs a signed-in user whose isinsvip setting is "1".
 */
using Newtonsoft.Json.Linq;
using System.Linq;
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
    /// AddBgm.xaml 的交互逻辑
    /// </summary>
    public partial class AddBgm : UserControl
    {
        private string SelectAudioUrl = "";
        private string SelectAudioUrl2 = ""; 
        private string AudioUrl = "";
        private string AudioVolume = "1";
        private string BgmVolume = "1";
        //延后
        private int Delay = 0;
        //延续
        private int Continuation = 0;
        /// <summary>
        /// Voice length in whole seconds, set only when the first file is picked, and 0 until then.
        /// </summary>
        private int TotalTime = 0; 
        private MainWindow _mainWindow = Application.Current.Windows.Cast<Window>().FirstOrDefault(window => window is MainWindow) as MainWindow;
        public AddBgm()
        {
            InitializeComponent();
        }
        //播放试用
        private void ClickAution(object sender, RoutedEventArgs e)
        { 
            if ("" == SelectAudioUrl)
            {
                MessageBox.Show("请先选择音频...");
                return;
            }
            if ("" == SelectAudioUrl2)
            {
                MessageBox.Show("请选择背景音乐...");
                return;
            }

            StartWork(1);
 
        }
        //立即合成
        private void ClickExport(object sender, RoutedEventArgs e)
        {

            if ("" == SelectAudioUrl)
            {
                MessageBox.Show("请先选择音频...");
                return;
            }
            if ("" == SelectAudioUrl2)
            {
                MessageBox.Show("请选择背景音乐...");
                return;
            }

            StartWork(2);
        }

        /// <summary>
        /// Type 1 previews the result and any other value downloads it. The music length is the
        /// lead-in plus the voice plus the tail, sent in milliseconds. For example, a 2 s delay, a
        /// 60 s voice and a 3 s tail give musicSeconds 65000 and beforeTextTime 2000.
        /// </summary>
        private async void StartWork(int Type)
        {
            _mainWindow.ShowLoading("");
            int musicSeconds = Delay + Continuation + TotalTime;
            JObject param = new JObject();
            param.Add("bgmurl",SelectAudioUrl2);
            param.Add("volume",AudioVolume);
            param.Add("bgmVolume",BgmVolume);
            param.Add("musicSeconds",musicSeconds*1000);
            param.Add("beforeTextTime",Delay*1000);
            param.Add("mp3url",SelectAudioUrl);
            param.Add("workType",6);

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
                    DrarozoTools.DownloadSave(AudioUrl, "mp3", OneAudio.Text + "_3");
                }
            }
        }
        /// <summary>
        /// Toggles the shared AudioPlayer. If it is playing, it stops; otherwise the url plays and
        /// the button shows its stop label. StartWork runs before this, so a click that only stops
        /// playback still sends one server request.
        /// </summary>
        private void PlayAudio(string Url)
        {

            if (AudioPlayer.Instance._isPlaying)
            {
                AudioPlayer.Instance.player.Stop();
                playbtn.Content = "试听效果";
                AudioPlayer.Instance._isPlaying = false;
            }
            else
            {
                AudioPlayer.Instance.Play(Url, false);
                AudioPlayer.Instance.player.PlaybackStopped += OnPlaybackStopped;
                playbtn.Content = "停止播放";
                AudioPlayer.Instance._isPlaying = true;
            }
        }
        /// <summary>
        /// Runs whenever the player stops, whether the track ended or Stop was called, and puts the
        /// button and the shared flag back to idle.
        /// </summary>
        private void OnPlaybackStopped(object sender, NAudio.Wave.StoppedEventArgs e)
        {
            playbtn.Content = "试听效果";
            AudioPlayer.Instance._isPlaying = false;
        }
   
        //文件选择1
        private async void ClickSelect(object sender, MouseButtonEventArgs e)
        {
            // The upload is reached only by a member. A missing or empty userid opens the sign-in
            // popup, and any isinsvip other than "1" opens the membership popup.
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
          
            _mainWindow.ShowLoading("");
            var myDictionary = new System.Collections.Generic.Dictionary<string, string>();
            await Task.Run(() =>
            {
                myDictionary = UploadFile.UploadSingleType("mp3");
            });
            // "FileNameIsNo" marks a cancelled pick, and the earlier selection then stays.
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
                // The duration is truncated to whole seconds, so a 59.8 s voice counts as 59 in
                // musicSeconds. A voice whose length cannot be read is dropped.
                try
                {
                    using (var audioFile = new NAudio.Wave.MediaFoundationReader(SelectAudioUrl))
                    {
                        TotalTime = (int)audioFile.TotalTime.TotalSeconds;
                    }
                }
                catch (System.Exception)
                {
                    SelectAudioUrl = "";
                    OneAudio.Text = "点击选择音频";
                    MessageBox.Show("读取音频失败，请重新选择");
                }
            }
        }
        //文件选择2
        private async void ClickSelect2(object sender, MouseButtonEventArgs e)
        {
            if (UserInfo.GetSettingString("userid") == null || "" == UserInfo.GetSettingString("userid"))
            {
                _mainWindow.ShowLoginPopup(null, null);
                return;
            }

            if (UserInfo.GetSettingString("isinsvip") != "1")
            {
                _mainWindow.ShowVipPopup_Svip();
                return;
            }
            _mainWindow.ShowLoading("");
            var myDictionary = new System.Collections.Generic.Dictionary<string, string>();
            await Task.Run(() =>
            {
                myDictionary = UploadFile.UploadSingleType("mp3");
            });
            if (myDictionary == null)
            {
                MessageBox.Show("上传失败");
            }
            else if (myDictionary["FileName"] != "FileNameIsNo")
            {
                SelectAudioUrl2 = myDictionary["FileUrl"];
                TwoAudio.Text = myDictionary["FileName"];
            }
            _mainWindow.CloseLoading();
        }
        //原声音量
        private void PauseOriVoiumChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // The slider runs from 1 to 5 and its value is truncated, so 2.7 is sent as the string
            // "2".
            AudioVolume = ((int)audioSlider.Value).ToString();
            oriText.Text = AudioVolume + "倍";
        }
        //背景音量
        private void PauseBgmVoiumChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            BgmVolume = ((int)bgmSlider.Value).ToString();
            bgmText.Text = BgmVolume + "倍";
        } 
        //延后
        private void DelayChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // Whole seconds of music before the voice starts. The value is sent as beforeTextTime
            // and also lengthens musicSeconds.
            Delay = (int)delaySlider.Value;
            delayText.Text =Delay.ToString()+ "秒";
            delayDesc.Text = "原声播放延迟（背景音乐播放" + Delay + "秒后开始播放原声）";
        } 
        //延续
        private void ContinuationChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // Whole seconds the music keeps playing after the voice ends. The value only lengthens
            // musicSeconds.
            Continuation = (int)continuationSlider.Value;
            continuationText.Text = Continuation.ToString() + "秒";
            continuationSliderDesc.Text = "背景音乐续播（原声播放结束" + Continuation + "秒后背景音乐停止）";
        }

    }
}
