/*
 * Lets a signed-in user whose "isinsvip" setting is "1" upload an mp3, preview it with a seekable
 * progress slider, pick start and end seconds from the playback position, and ask the server to
 * trim it. Local preview uses NAudio: PrePlay opens a MediaFoundationReader on the uploaded URL
 * and a WaveOutEvent device, and starts a half-second DispatcherTimer that copies the reader
 * position into the slider and label. _sliderLock pauses those timer updates while the user drags;
 * mouse-up seeks the reader. StartWork sends the trim request with workType 4, then previews the
 * returned mp3Url through the shared AudioPlayer or downloads it.
 */
using NAudio.Wave;
using Newtonsoft.Json.Linq;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using tts.Api;
using tts.Common;
using tts.Utils;

namespace tts.UserComponent
{
    /// <summary>
    /// Interaction logic for CutAudio.xaml
    /// </summary>
    public partial class CutAudio : UserControl
    {
        /// <summary>
        /// The open MainWindow, looked up once when the control is built; it supplies the login and
        /// VIP popups and the loading overlay.
        /// </summary>
        MainWindow _mainWindow = Application.Current.Windows.Cast<Window>().FirstOrDefault(window => window is MainWindow) as MainWindow;
        /// <summary>
        /// URL returned by the upload; an empty string means no audio has been chosen, which
        /// ClickAution and ClickExport check.
        /// </summary>
        private string SelectAudioUrl = "";
        private string SelectAudioName = "";
        /// <summary>
        /// URL of the trimmed result from the last StartWork call.
        /// </summary>
        private string AudioUrl = "";
        /// <summary>
        /// _device and _reader are created by PrePlay and replaced on each press, with the previous
        /// pair disposed first.
        /// </summary>
        public IWavePlayer _device;
        public MediaFoundationReader _reader;
        public CancellationTokenSource _cts;
        private DispatcherTimer dt;
        /// <summary>
        /// True while the mouse is down on the slider, so timer ticks leave the dragged value and
        /// the label alone.
        /// </summary>
        public bool _sliderLock;
        public CutAudio()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Upload flow: returns early with a popup if the user is not logged in or lacks SVIP,
        /// otherwise stops any preview and uploads.
        /// </summary>
        private async void ClickSelect(object sender, MouseButtonEventArgs e)
        {
            //判断登录
            if (null == UserInfo.GetSettingString("userid") || "" == UserInfo.GetSettingString("userid"))
            {
                _mainWindow.ShowLoginPopup(null, null);
                return;
            }
            if(UserInfo.GetSettingString("isinsvip") != "1")
            {
                _mainWindow.ShowVipPopup_Svip();
                return;
            }

            _mainWindow.ShowLoading("");


            // Puts the controls back to idle and stops the local device, then calls DisPose on
            // NAudioPlayerUtil's shared instance before the new upload.
            ChangePlayStatus("-1");
            Playing(null, null);
            NAudioPlayerUtil.Instance.DisPose();


            // The upload runs on a worker thread so the UI thread can keep drawing the loading
            // overlay.
            var MyDictionary = await Task.Run(() =>
            {
                return UploadFile.UploadSingleType("mp3");
            });
            // A null result shows a failure message; a FileName of "FileNameIsNo" leaves the
            // current selection unchanged.
            if (MyDictionary == null)
            {
                MessageBox.Show("上传失败");
            }
            else if (MyDictionary["FileName"] != "FileNameIsNo")
            {
                SelectAudioUrl = MyDictionary["FileUrl"];
                SelectAudioName = MyDictionary["FileName"];
                audioMusic.Text = SelectAudioName;
                audioContent.Visibility = Visibility.Visible;
                ChangePlayStatus("-1");
            }
            // Reached in the null, sentinel and success cases alike, so the overlay is closed
            // after each upload attempt that returns.
            _mainWindow.CloseLoading();
        }
        private void PrePlay(object sender, RoutedEventArgs e)
        {
            // With no active output device the method stops here, before any reader or timer is
            // created.
            if (!CheckAudioDevice()) { return; }

            ChangePlayStatus("0");

            try
            {
                // Stops the old timer and disposes the old device and reader, so a second press
                // does not leave the earlier stream or timer running beside the new one.
                dt?.Stop();
                _device?.Dispose();
                _reader?.Dispose();
                _reader = new MediaFoundationReader(SelectAudioUrl);
                _device = new WaveOutEvent();
                _device.Init(_reader);

                #region DataBinding
                var total = _reader.TotalTime;

                // The slider works in milliseconds, e.g. a 3:25 track gives a maximum of 205000.
                sliderProgress.Maximum = (int)total.TotalMilliseconds;
                // Minutes come from the truncated TotalMinutes, so a 75-minute track shows "75:03"
                // instead of wrapping; seconds come from the "ss" format, e.g. 205 s gives
                // "03:25".
                lblDuration.Text = ((int)total.TotalMinutes).ToString("00") + total.ToString(@"\:ss");
                #endregion
                #region Events
                _cts = new CancellationTokenSource();

                dt = new DispatcherTimer();
                dt.Interval = TimeSpan.FromSeconds(0.5);
                dt.Tick += (s, ss) => { UpdateProgress(); };
                dt.Start();

                _device.PlaybackStopped += Device_OnPlaybackStopped;

                #endregion
            }
            catch (Exception exception)
            {
                // Any failure while opening or initialising stops the device if one exists, shows
                // the exception and returns before Play.
                Playing(null, null);
                MessageBox.Show(exception.ToString());
                return;
            }

            _device?.Play();

            ChangePlayStatus("1");
        }
        /// <summary>
        /// Stop handler despite its name: stops the device and returns the controls to idle; other
        /// methods also call it directly.
        /// </summary>
        public void Playing(object sender, RoutedEventArgs e)
        {
            _device?.Stop();
            ChangePlayStatus("-1");
        }
        /// <summary>
        /// "-1" shows the play button, "0" the loading indicator and "1" the playing indicator; any
        /// other value changes nothing.
        /// </summary>
        private void ChangePlayStatus(string status)
        {
            if (status == "-1")
            {
                prePlay_.Visibility = Visibility.Visible;
                playLoading_.Visibility = Visibility.Collapsed;
                playing_.Visibility = Visibility.Collapsed;
            }
            if (status == "0")
            {
                prePlay_.Visibility = Visibility.Collapsed;
                playLoading_.Visibility = Visibility.Visible;
                playing_.Visibility = Visibility.Collapsed;
            }
            if (status == "1")
            {
                prePlay_.Visibility = Visibility.Collapsed;
                playLoading_.Visibility = Visibility.Collapsed;
                playing_.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// Called on each timer tick and after a seek; with no reader the position counts as zero.
        /// </summary>
        private void UpdateProgress()
        {
            try
            {
                var current = _reader?.CurrentTime ?? TimeSpan.Zero;
                Console.WriteLine(current);

                if (!_sliderLock)
                {
                    sliderProgress.Value = (int)current.TotalMilliseconds;
                    lblPosition.Text = ((int)current.TotalMinutes).ToString("00") + current.ToString(@"\:ss");
                }
            }
            catch (Exception exception)
            {
                MessageBox.Show(exception.ToString());
            }
        }
        /// <summary>
        /// Raised when the device stops, whether at the end of the track or through Stop, and
        /// resets the controls to idle.
        /// </summary>
        private async void Device_OnPlaybackStopped(object sender, StoppedEventArgs e)
        {
            ChangePlayStatus("-1");

            _device?.Stop();
        }
        private void ClickAution(object sender, RoutedEventArgs e)
        {
            if (SelectAudioUrl == "")
            {
                MessageBox.Show("请先选择音频...");
                return;
            }
            StartWork(1);
        }
        private void ClickExport(object sender, RoutedEventArgs e)
        {
            if (SelectAudioUrl == "")
            {
                MessageBox.Show("请先选择音频...");
                return;
            }
            StartWork(2);
        }
        /// <summary>
        /// Shared by preview (Type 1) and export (Type 2); stops local playback, then reads both
        /// time boxes as whole seconds.
        /// </summary>
        private async void StartWork(int Type)
        {
            ChangePlayStatus("-1");

            Playing(null, null);
            NAudioPlayerUtil.Instance.DisPose();

            if (!int.TryParse(startTime.Text, out int start))
            {
                MessageBox.Show("请选择开始时间");
                return;
            }
            if (!int.TryParse(endTime.Text, out int end))
            {
                MessageBox.Show("请选择结束时间");
                return;
            }

            _mainWindow.ShowLoading("");

            // Seconds become milliseconds for the request, e.g. start "12" and end "45" send 12000
            // and 45000.
            var param = new JObject
            {
                { "startTime", start * 1000 },
                { "endTime", end * 1000 },
                { "mp3url", SelectAudioUrl},
                { "workType", 4 },
            };

            // A null result shows a failure message; otherwise mp3Url is the trimmed file.
            var resultDatas = await RequestApi.SmallTools(param);
            _mainWindow.CloseLoading();
            if (resultDatas != null)
            {
                AudioUrl = resultDatas["mp3Url"].ToString();
                if(Type == 1)
                {
                    PlayAudio(AudioUrl);
                }else
                {
                    // The download is named after the uploaded file with "1" appended.
                    DrarozoTools.DownloadSave(AudioUrl, "mp3", SelectAudioName + "1");
                }
                
            }
            else
            {
                MessageBox.Show("合成失败，请稍后重试或联系客服.");
                return;
            }

        }
        /// <summary>
        /// Toggles the shared AudioPlayer: a press while it is playing stops it, otherwise it plays
        /// the URL and the button text switches to its stop label.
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
                // OnPlaybackStopped restores the button label and clears _isPlaying when the audio
                // ends.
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
        /// Counts the active render endpoints; with zero it shows a message and returns false.
        /// </summary>
        public bool CheckAudioDevice()
        {
            var enumerator = new NAudio.CoreAudioApi.MMDeviceEnumerator();
            var coll = enumerator.EnumerateAudioEndPoints(NAudio.CoreAudioApi.DataFlow.Render,NAudio.CoreAudioApi.DeviceState.Active);

            if (coll.Count > 0)
            {
                return true;
            }
            else
            {
                System.Windows.MessageBox.Show("系统暂无可用音频设备导致本次播放失败，建议检查耳机等设备是否接入、检查声卡驱动、重启客户端或重启电脑");
                return false;
            }
        }

        /// <summary>
        /// While dragging, the label follows the slider; minutes are milliseconds divided by 60000,
        /// e.g. 125000 gives "02" + ":05" = "02:05".
        /// </summary>
        private void sliderProgress_ValueChanged(object sender, EventArgs e)
        {
            if (_sliderLock)
            {
                lblPosition.Text = ((int)sliderProgress.Value / 60000).ToString("00") + TimeSpan.FromMilliseconds(sliderProgress.Value).ToString(@"\:ss");
            }
        }
        private void sliderProgress_MouseDown(object sender, MouseButtonEventArgs e)
        {
            _sliderLock = true;
        }
        /// <summary>
        /// Seeks the reader to the slider position, refreshes the label, then releases the lock so
        /// timer updates resume.
        /// </summary>
        private void sliderProgress_MouseUp(object sender, MouseButtonEventArgs e)
        {

            if (_reader == null) return;
            _reader.CurrentTime = TimeSpan.FromMilliseconds(sliderProgress.Value);
            UpdateProgress();
            _sliderLock = false;
        }


        /// <summary>
        /// Turns the "mm:ss" position label into seconds, e.g. "02:05" becomes 5 + 2 × 60 = 125,
        /// and writes it as the start time.
        /// </summary>
        private void ClickStart(object sender, MouseButtonEventArgs e)
        {
            string position = lblPosition.Text;
            startTime.Text = ((Convert.ToInt32(position.Split(':')[0]) * 60) + Convert.ToInt32(position.Split(':')[1])).ToString();
        }
        /// <summary>
        /// Same conversion as ClickStart, written to the end time.
        /// </summary>
        private void ClickEnd(object sender, MouseButtonEventArgs e)
        {
            string position = lblPosition.Text;
            endTime.Text = ((Convert.ToInt32(position.Split(':')[0]) * 60) + Convert.ToInt32(position.Split(':')[1])).ToString();
        }
    }
}
