/*
 * Lets an SVIP user upload two mp3 files and ask the server to join them with a pause between
 * them. The first upload is sent as mp3url and the second as bgmurl, and delay carries the pause
 * in whole seconds taken from pauseSlider. The login and SVIP checks in ClickSelect and
 * ClickSelect2 gate both uploads, and StartWork runs only once both URLs are set. The joined
 * result is either previewed through the shared AudioPlayer or downloaded.
 */
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using NAudio.Wave;
using Newtonsoft.Json.Linq;
using tts.Api;
using tts.Common;
using tts.Utils;

namespace tts.UserComponent
{
    /// <summary>
    /// Interaction logic for Splicing.xaml
    /// </summary>
    public partial class Splicing : UserControl
    {
        /// <summary>
        /// URL of the first uploaded file; it is sent as mp3url.
        /// </summary>
        private string SelectAudioUrl = "";
        /// <summary>
        /// URL of the second uploaded file; it is sent as bgmurl.
        /// </summary>
        private string SelectAudioUrl2 = "";
        private string AudioUrl = "";
        /// <summary>
        /// Pause length in seconds, kept as a string because it goes into the request as-is.
        /// </summary>
        private string delay = "";
        MainWindow _mainWindow = Application.Current.Windows.Cast<Window>().FirstOrDefault(window => window is MainWindow) as MainWindow;
        public Splicing()
        {
            // Gives the default one-second pause before the slider has been moved.
            delay = "1";
            InitializeComponent();
        }

        /// <summary>
        /// Uploads the first file after the same login and SVIP checks as ClickSelect2; a null
        /// result shows a failure message and the "FileNameIsNo" sentinel keeps the previous
        /// choice.
        /// </summary>
        private async void ClickSelect(object sender, MouseButtonEventArgs e)
        {
            //判断登录
            if (null == UserInfo.GetSettingString("userid") || "" == UserInfo.GetSettingString("userid"))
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
            var MyDictionary = await Task.Run(() =>
            {
                return UploadFile.UploadSingleType("mp3");
            });
            if (MyDictionary == null)
            {
                MessageBox.Show("上传失败");
            }
            else if (MyDictionary["FileName"] != "FileNameIsNo")
            {
                SelectAudioUrl = MyDictionary["FileUrl"];
                OneAudio.Text = MyDictionary["FileName"];
            }
            _mainWindow.CloseLoading();
        }
        /// <summary>
        /// Same as ClickSelect, but the result fills the second slot and TwoAudio.
        /// </summary>
        private async void ClickSelect2(object sender, MouseButtonEventArgs e)
        {
            //判断登录
            if (null == UserInfo.GetSettingString("userid") || "" == UserInfo.GetSettingString("userid"))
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
            var MyDictionary = await Task.Run(() =>
            {
                return UploadFile.UploadSingleType("mp3");
            });
            if (MyDictionary == null)
            {
                MessageBox.Show("上传失败");
            }
            else if (MyDictionary["FileName"] != "FileNameIsNo")
            {
                SelectAudioUrl2 = MyDictionary["FileUrl"];
                TwoAudio.Text = MyDictionary["FileName"];
            }
            _mainWindow.CloseLoading();
        }

        /// <summary>
        /// Both files must be chosen before previewing (Type 1); ClickExport applies the same
        /// checks for download (Type 2).
        /// </summary>
        private void ClickAution(object sender, RoutedEventArgs e)
        {
            if (SelectAudioUrl == "")
            {
                MessageBox.Show("请先选择第一个音频...");
                return;
            }
            if (SelectAudioUrl2 == "")
            {
                MessageBox.Show("请选择第二个音频...");
                return;
            }
            StartWork(1);
        }
        private void ClickExport(object sender, RoutedEventArgs e)
        {
            if (SelectAudioUrl == "")
            {
                MessageBox.Show("请先选择第一个音频...");
                return;
            }
            if (SelectAudioUrl2 == "")
            {
                MessageBox.Show("请选择第二个音频...");
                return;
            }
            StartWork(2);
        }
        /// <summary>
        /// Sends workType 7 with both URLs and the delay; when the result is null the overlay
        /// closes and no message is shown.
        /// </summary>
        private async void StartWork(int Type)
        {

            _mainWindow.ShowLoading("");

            var param = new JObject
            {
                { "bgmurl", SelectAudioUrl2 },
                { "delay", delay },
                { "mp3url", SelectAudioUrl },
                { "workType", 7 }
            };

            var resultDatas = await RequestApi.SmallTools(param);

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
                    // The download is named after the first file's displayed name plus a suffix.
                    DrarozoTools.DownloadSave(AudioUrl, "mp3", OneAudio.Text + "_拼接");
                }
            }
        }
        /// <summary>
        /// Toggles the shared AudioPlayer: a press while it is playing stops it, otherwise it plays
        /// the result and changes the button text.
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
        private void OnPlaybackStopped(object sender, StoppedEventArgs e)
        {

            playbtn.Content = "试听效果";
            AudioPlayer.Instance._isPlaying = false;
        }

        /// <summary>
        /// Truncates the slider value to whole seconds, e.g. 2.7 gives "2", and updates the
        /// description text.
        /// </summary>
        private void PauseValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            delay = ((int)pauseSlider.Value).ToString();
            descText.Text = "插入" + delay + "秒停顿";
        }
    }
}
