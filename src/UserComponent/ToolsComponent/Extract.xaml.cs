/*
 * Re-encodes a chosen audio file on the server by channel mode, sample rate and bitrate. Sliders
 * pick indexes into fixed rate lists, and radio buttons set a channel code. Preview and export
 * both call StartWork, which sends the choices with workType 2. It then plays the result through
 * the shared AudioPlayer or saves it with "_修改" appended to the shown name. Picking a file needs a
 * signed-in member.
 */
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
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
    /// Extract.xaml 的交互逻辑
    /// </summary>
    public partial class Extract : UserControl
    {
        private string SelectAudioUrl = "";
        private string AudioUrl = "";
        /// <summary>
        /// These are starting values only. The constructor moves both sliders to index 2, and their
        /// change handlers replace these values with 16000 and 96 while also setting the labels.
        /// </summary>
        private int sampleRate = 8000;
        private int bitRate = 32;
        /// <summary>
        /// Channel code from the radio buttons: 0 keeps the source channels, 1 is mono and 2 is
        /// stereo, matching their labels.
        /// </summary>
        private int channels = 0;
        private MainWindow _mainWindow = Application.Current.Windows.Cast<Window>().FirstOrDefault(window => window is MainWindow) as MainWindow;
        public Extract()
        {
            InitializeComponent();
            // Each Maximum comes from its list length, so the sliders cover exactly the list
            // indexes: 0–7 for sample rates and 0–6 for bitrates.
            cySlider.Maximum = GetSampleRates().Count - 1;
            btSlider.Maximum = GetBitRates().Count - 1;
            cySlider.Value = 2;
            btSlider.Value = 2;
            cyText.Text= GetSampleRates()[2]+"hz";
            btText.Text = GetBitRates()[2]+"k";

        }
        //播放试用
        private void ClickAution(object sender, RoutedEventArgs e)
        {
             
            if ("" == SelectAudioUrl)
            {
                MessageBox.Show("请先选择音频...");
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

            StartWork(2);
        }

        /// <summary>
        /// Type 1 previews the result and any other value downloads it. The loading overlay closes
        /// as soon as the server answers. A null answer keeps the earlier result and does nothing
        /// more.
        /// </summary>
        private async void StartWork(int Type)
        {
            _mainWindow.ShowLoading("");

            JObject param = new JObject();
            param.Add("channels",channels);
            param.Add("samplingRate",sampleRate);
            param.Add("bitRate",bitRate);
            param.Add("mp3url",SelectAudioUrl);
            param.Add("workType",2);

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
                    DrarozoTools.DownloadSave(AudioUrl, "mp3", OneAudio.Text + "_修改");
                }
            }
        }
        /// <summary>
        /// Toggles the shared AudioPlayer. If it is playing, it stops; otherwise the url plays and
        /// the button shows its stop label. The server request in StartWork runs first, even when
        /// the click only stops playback.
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
        /// Fires whenever the player stops, by itself or through Stop, and resets the button and
        /// the shared flag.
        /// </summary>
        private void OnPlaybackStopped(object sender, NAudio.Wave.StoppedEventArgs e)
        {
            playbtn.Content = "试听效果";
            AudioPlayer.Instance._isPlaying = false;
        }
   
        //文件选择
        private async void ClickSelect(object sender, MouseButtonEventArgs e)
        {
            // A missing or empty userid opens sign-in, and any isinsvip other than "1" opens the
            // membership popup, before any upload.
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
            // "FileNameIsNo" marks a cancelled pick and keeps the earlier file.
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
        }
        //声道选择
        private void ClickType1(object sender, RoutedEventArgs e)
        {
            channels = 0;
        }

        private void ClickType2(object sender, RoutedEventArgs e)
        {
            channels = 1;
        }
        private void ClickType3(object sender, RoutedEventArgs e)
        {
            channels = 2;
        }

        // 采样率
        private void cyChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {

            // The slider can rest between ticks, so its value is truncated to an index; 3.6
            // becomes 3, which gives 22050. The bound check stops a value at or above the count
            // from indexing past the list.
            int value = (int)cySlider.Value;
            if (value < GetSampleRates().Count)
            {
                sampleRate = GetSampleRates()[value];
                cyText.Text = sampleRate+"hz";
            }
        }

        // 比特
        private  void btChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            int value = (int)btSlider.Value;
            if (value < GetBitRates().Count)
            {
                bitRate = GetBitRates()[value];
                btText.Text = bitRate+ "k";
            }
        }

        // 采样率
        private List<int> GetSampleRates()
        {
            // Builds a fresh list on every call. Slider indexes refer to its order, and the slider
            // range follows its length.
            List<int> sampleRates = new List<int>();
            sampleRates.Add(8000);
            sampleRates.Add(11025);
            sampleRates.Add(16000);
            sampleRates.Add(22050);
            sampleRates.Add(24000);
            sampleRates.Add(32000);
            sampleRates.Add(44100);
            sampleRates.Add(48000);
           
            return sampleRates;
        }

        // 比特率
        private List<int> GetBitRates()
        {
            List<int> bitRates = new List<int>();
            bitRates.Add(32);
            bitRates.Add(64);
            bitRates.Add(96);
            bitRates.Add(128);
            bitRates.Add(160);
            bitRates.Add(192);
            bitRates.Add(320);
            return bitRates;
        }
    }
}
