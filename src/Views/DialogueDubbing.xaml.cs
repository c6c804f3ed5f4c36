/*
 * Builds a two-sided conversation one line at a time. Each line is stored with its side, filtered
 * text, speed and the voice chosen when it was added. It is synthesized online at once, so it can
 * be auditioned on its own. Voice and background music choices arrive through static delegate
 * events subscribed in the constructor, and they overwrite the shared anchorModel and
 * backgroundMusicModel fields. Preview and export both start a fresh server task, synthesize every
 * line again as numbered frames in list order, and then request the joined audio. Preview plays
 * that audio with the music; export hands it to the main window.
 */
using Microsoft.Win32;
using Newtonsoft.Json.Linq;
using NPOI.SS.Formula.Functions;
using QRCoder;
using System;
using System.Collections;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using tts.Api;
using tts.Common;
using tts.Libs;
using tts.Models;
using tts.Utils;

namespace tts.Views
{
    /// <summary>
    /// DialogueDubbing.xaml 的交互逻辑
    /// </summary>
    public partial class DialogueDubbing : UserControl
    {
        /// <summary>
        /// Last selection in the text box, updated by Text_SelectionChanged; PolyphonicWord acts
        /// only when it is exactly one character.
        /// </summary>
        private string selectedText = "";
        /// <summary>
        /// Set by either background music delegate and null until one fires; PrePlay plays no music
        /// while it is null or its url is empty.
        /// </summary>
        public BackgroundMusicModel backgroundMusicModel;
        /// <summary>
        /// Default voice shown until a voice delegate replaces it. The delegates assign a new
        /// object each time, so lines added earlier keep the voice object they captured.
        /// </summary>
        private AnchorModel anchorModel = new AnchorModel("tx_101018", "智靖", "https://cdn.example/app/anchor_icon1/man_153.png", "0", "0", "", "", "");
        /// <summary>
        /// Looked up once when the control is built; every login, membership, loading and
        /// navigation call on this page goes through it.
        /// </summary>
        MainWindow _mainWindow = Application.Current.Windows.Cast<Window>().FirstOrDefault(window => window is MainWindow) as MainWindow;
        /// <summary>
        /// The conversation itself; list order is the frame order sent to the server, and the
        /// ItemsControl follows adds, removes and moves through collection notifications.
        /// </summary>
        ObservableCollection<DialogueAnchor> dialogueAnchors = new ObservableCollection<DialogueAnchor>();

        public DialogueDubbing()
        {
            InitializeComponent();
            this.SizeChanged += DialogueDubbing_SizeChanged;
            dialogueAnchorList.ItemsSource = dialogueAnchors;
            this.Loaded += DialogueDubbing_Loaded;
            this.DataContext = new DialogueDubbingViewModel();

            // Ordinary voice choice: affects only lines added afterwards and updates the header;
            // the icon string must be an absolute URI or the Uri constructor throws.
            Delegate_DubbingAnchor.Get += delegate (DubbingAnchorModel dubbingAnchorModel_)
            {
                anchorModel = new AnchorModel(dubbingAnchorModel_.id, dubbingAnchorModel_.name, dubbingAnchorModel_.icon, dubbingAnchorModel_.issvip, "0", "","","");
                anchorIcon.ImageSource = new BitmapImage(new Uri(dubbingAnchorModel_.icon, UriKind.Absolute));
                anchorName.Text = dubbingAnchorModel_.name;
                anchorName.ToolTip = dubbingAnchorModel_.name;
            };

            Delegate_DubbingAnchorSample.Get += delegate (DubbingAnchorSampleModel dubbingAnchorSampleModel_)
            {
                // Voice sample choice: unlike the plain handler, it passes the sample name, degree
                // and style into the model, and the header shows the anchor name and sample name
                // joined by a dash.
                anchorModel = new AnchorModel(dubbingAnchorSampleModel_.id, dubbingAnchorSampleModel_.name, dubbingAnchorSampleModel_.icon, "1","1", dubbingAnchorSampleModel_.name, dubbingAnchorSampleModel_.degree, dubbingAnchorSampleModel_.style);
                anchorIcon.ImageSource = new BitmapImage(new Uri(dubbingAnchorSampleModel_.icon, UriKind.Absolute));
                anchorName.Text = dubbingAnchorSampleModel_.anchorName + "-" + dubbingAnchorSampleModel_.name;
                anchorName.ToolTip = dubbingAnchorSampleModel_.anchorName + "-" + dubbingAnchorSampleModel_.name;
            };

            // Two separate delegate sources write the same field and label, so whichever fired
            // last decides the music.
            Delegate_BackgroundMusic.Get += delegate (BackgroundMusicModel backgroundMusicModel_)
            {
                backgroundMusicModel = backgroundMusicModel_;
                backgroundMusicName.Text = backgroundMusicModel_.name;
            };

            Delegate_BackgroundMusic_.Get += delegate (BackgroundMusicModel backgroundMusicModel_)
            {
                backgroundMusicModel = backgroundMusicModel_;
                backgroundMusicName.Text = backgroundMusicModel_.name;
            };

            // When dialogue playback reports that it stopped, reuse the stop handler to dispose
            // all players and restore the play button.
            Delegate_DialoguePlayStopped.Get += delegate (string text)
            {
                Playing(null, null);
            };
        }

        private void DialogueDubbing_Loaded(object sender, RoutedEventArgs e)
        {
            ChangePlayStatus("-1");
            // Fill the header with the default voice only if no voice delegate filled it before
            // the page loaded.
            if (anchorName.Text == "")
            {
                anchorIcon.ImageSource = new BitmapImage(new Uri(anchorModel.icon, UriKind.Absolute));
                anchorName.Text = anchorModel.name;
                anchorName.ToolTip = anchorModel.name;
            }
        }
        private void DialogueDubbing_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            var width = this.ActualWidth;  //这里获取的是容器控件的宽
            var height = this.ActualHeight;
            // The input box takes 80% of the control width, so a width of 1000 gives 800.
            text.Width = width * 0.8;
        }
        private void ShowAnchor(object sender, RoutedEventArgs e)
        {
            // Also wired to the change-voice button inside the SVIP prompt, so the prompt is
            // closed first and single-clip playback is stopped before switching views.
            showSvipSavePopup.IsOpen = false;
            this._mainWindow.ShowDubbingAnchor();
            NAudioPlayerUtil.Instance.DisPose();
        }
        private void ShowBackground(object sender, RoutedEventArgs e)
        {
            this._mainWindow.ShowBackgroundMusic();
            NAudioPlayerUtil.Instance.DisPose();
        }
        private void DialogueAudition(object sender, RoutedEventArgs e)
        {
            // Plays the stored url of the clicked line, taken from the sender's DataContext;
            // AddDialogueAnchor filled that url when the line was synthesized.
            if (!CheckAudioDevice())
            {
                return;
            }
            ChangePlayStatus("0");
            DialogueAnchor dialogueAnchor = (sender as FrameworkElement).DataContext as DialogueAnchor;

            NAudioDialoguePlayerUtil.Instance.Play(dialogueAnchor.url);
            ChangePlayStatus("1");
        }
        private void DialogueUpMove(object sender, RoutedEventArgs e)
        {
            DialogueAnchor dialogueAnchor = (sender as FrameworkElement).DataContext as DialogueAnchor;
            // IndexOf gives -1 for a line not in the list, which the check rejects, and the first
            // line cannot move up; index 2 is removed and reinserted at 1.
            int index = dialogueAnchors.IndexOf(dialogueAnchor);
            if (index > 0 && index <= dialogueAnchors.Count - 1)
            {
                dialogueAnchors.RemoveAt(index);
                dialogueAnchors.Insert(index - 1, dialogueAnchor);
            }
        }
        private void DialogueDownMove(object sender, RoutedEventArgs e)
        {
            DialogueAnchor dialogueAnchor = (sender as FrameworkElement).DataContext as DialogueAnchor;
            int index = dialogueAnchors.IndexOf(dialogueAnchor);
            // The last line cannot move down; in a list of 3, index 1 is removed and reinserted at
            // 2.
            if (index >= 0 && index < dialogueAnchors.Count - 1)
            {
                dialogueAnchors.RemoveAt(index);
                dialogueAnchors.Insert(index + 1, dialogueAnchor);
            }
        }
        private void DialogueCopy(object sender, RoutedEventArgs e)
        {
            DialogueAnchor dialogueAnchor = (sender as FrameworkElement).DataContext as DialogueAnchor;
            // Copies only the text, not the voice or speed.
            Clipboard.SetDataObject(dialogueAnchor.text);
        }
        private void DialogueDelete(object sender, RoutedEventArgs e)
        {
            DialogueAnchor dialogueAnchor = (sender as FrameworkElement).DataContext as DialogueAnchor;
            int index = dialogueAnchors.IndexOf(dialogueAnchor);
            if (index >= 0 && index <= dialogueAnchors.Count - 1)
            {
                dialogueAnchors.RemoveAt(index);
            }
        }
        private void ClearDialogueAnchors(object sender, RoutedEventArgs e)
        {
            // Clears only after Yes; reassigning the same collection and forcing layout refreshes
            // the list at once.
            MessageBoxResult result = MessageBox.Show("是否确定清空文本？", "文字转语音", MessageBoxButton.YesNo);
            switch (result)
            {
                case MessageBoxResult.Yes:
                    dialogueAnchors.Clear();
                    dialogueAnchorList.ItemsSource = dialogueAnchors;
                    dialogueAnchorList.UpdateLayout();
                    break;
                case MessageBoxResult.No:
                    break;
            }
        }
        /// <summary>
        /// Text of up to 300 characters after filtering becomes one local frame with no task id.
        /// Longer text is sent to the server, which returns the pieces in serverUri, a frame count
        /// and a task id. Both results carry the music url or an empty string.
        /// </summary>
        private async Task<SplitDataModel> SplitText()
        {
            string dubbingText = FilterTextUtil.filterText(text.Text);
            if (dubbingText.Length <= 300)
            {
                return new SplitDataModel(1, 1, 1, new string[] { dubbingText }, new string[1], "", backgroundMusicModel == null ? "" : backgroundMusicModel.url, "");
            }
            JObject param = new JObject();
            param.Add("text", dubbingText);
            JObject splitText = await RequestApi.SplitText(param);
            int totalFrames = (int)splitText["totalFrames"];
            // OfType drops entries whose cast gave null, so the text array can be shorter than
            // totalFrames.
            string[] textArray = splitText["serverUri"].Select(j => (string)j).OfType<string>().ToArray();
            string[] urlArray = new string[totalFrames];
            string taskId = splitText["taskId"].ToString();
            Console.WriteLine(taskId);
            return new SplitDataModel(1, 1, totalFrames, textArray, urlArray, taskId, backgroundMusicModel == null ? "" : backgroundMusicModel.url, "");
        }
        /// <summary>
        /// Sends empty text only to get a new task id; each added line, preview and export start
        /// their own task this way.
        /// </summary>
        private async Task<string> NewTaskId()
        {
            JObject param = new JObject();
            param.Add("text", "");
            JObject splitText = await RequestApi.SplitText(param);
            return splitText["taskId"].ToString();
        }
        /// <summary>
        /// Checks run in order: login, non-empty input, SVIP-only voice, then length limits
        /// over textCount characters already taken plus the new text. The text page passes 0.
        /// </summary>
        internal static bool CheckText(MainWindow mainWindow, string text, int textCount, AnchorModel anchorModel, Popup showSvipSavePopup)
        {
            if (UserInfo.GetSettingString("userid") == null || UserInfo.GetSettingString("userid") == "")
            {
                mainWindow.ShowLoginPopup(null, null);
                return false;
            }
            if ("" == text)
            {
                MessageBox.Show("请输入配音内容");
                return false;
            }
            if (anchorModel.issvip == "1" && UserInfo.GetSettingString("isinsvip") != "1")
            {
                showSvipSavePopup.IsOpen = true;
                return false;
            }
            if (UserInfo.GetSettingString("isinsvip") != "1" && textCount + text.Length > 5000)
            {
                MessageBox.Show("非超级会员限制5000字");
                return false;
            }
            if (textCount + text.Length > 10000)
            {
                MessageBox.Show("超级会员限制10000字");
                return false;
            }
            return true;
        }
        private async void AddDialogueAnchor(object sender, RoutedEventArgs e)
        {
            // Existing lines are counted after filtering and the new text before. Example: lines
            // of 3000 and 1500 plus 600 new gives 5100, refused for non-SVIP users; 10000 is the
            // cap for everyone.
            int textCount = 0;
            for (var i = 0; i < dialogueAnchors.Count; i++)
            {
                textCount += dialogueAnchors[i].text.Length;
            }
            if (!CheckText(_mainWindow, text.Text, textCount, anchorModel, showSvipSavePopup))
            {
                return;
            }

            _mainWindow.ShowLoadingSynth();
            // The line is appended before synthesis because Synth reads the text of the last item
            // and writes its url back to that item.
            dialogueAnchors.Add(new DialogueAnchor()
            {
                way = leftWay.IsChecked == true ? "0" : "1",
                text = FilterTextUtil.filterText(text.Text),
                speed = Convert.ToInt32(speechSpeed.Value).ToString(),
                anchorModel = anchorModel,
            });

            string taskId = await NewTaskId();
            bool isSynthSuccess = await Synth(taskId);
            _mainWindow.CloseLoadingSynth();
            // On failure, the line just appended is removed so the list holds only lines that have
            // audio.
            if (!isSynthSuccess)
            {
                dialogueAnchors.RemoveAt(dialogueAnchors.Count - 1);
                return;
            }
            dialogueAnchorList.ItemsSource = dialogueAnchors;
            dialogueAnchorList.UpdateLayout();
            // Flip the side so the next line goes to the opposite bubble, then clear the input.
            if (leftWay.IsChecked == true) { leftWay.IsChecked = false; rightWay.IsChecked = true; }
            else { leftWay.IsChecked = true; rightWay.IsChecked = false; }
            text.Text = "";
        }
        private async void PrePlay(object sender, RoutedEventArgs e)
        {
            if (dialogueAnchors.Count == 0)
            {
                MessageBox.Show("请输入配音内容");
                return;
            }
            if (UserInfo.GetSettingString("userid") == null || UserInfo.GetSettingString("userid") == "")
            {
                _mainWindow.ShowLoginPopup(null, null);
                return;
            }
            if (!CheckAudioDevice())
            {
                return;
            }
            ChangePlayStatus("0");
            // One task id covers every frame of this preview.
            string taskId = await NewTaskId();
            // Lines are synthesized one after another, each awaited. Frames are zero-based and
            // totalFrame is the count, so three lines send 0/3, 1/3 and 2/3. The first failure
            // resets the button and stops.
            for (var i = 0; i < dialogueAnchors.Count; i++)
            {
                string currentFrame = i.ToString();
                string totalFrame = dialogueAnchors.Count.ToString();
                bool isSynth_out = await Synth_out(currentFrame, totalFrame, taskId, dialogueAnchors[i]);
                if (!isSynth_out)
                {
                    ChangePlayStatus("-1");
                    return;
                }
                // After the last frame, ask the server to join them; an empty url means the
                // request failed and a message was already shown.
                if (i == dialogueAnchors.Count - 1)
                {
                    string intactOssUrl = await getIntactUrl(dialogueAnchors.Count, taskId);
                    if (intactOssUrl == "")
                    {
                        ChangePlayStatus("-1");
                        return;
                    }
                    // Dialogue and music use separate player instances started together; stopping
                    // has to dispose both.
                    NAudioDialoguePlayerUtil.Instance.Play(intactOssUrl);
                    if (this.backgroundMusicModel != null && this.backgroundMusicModel.url != "")
                    {
                        NAudioBgmPlayerUtil.Instance.Play(this.backgroundMusicModel.url);
                    }
                    ChangePlayStatus("1");
                }
            }
        }
        /// <summary>
        /// Stop handler: disposes all three players and returns to idle. It is also run by the
        /// stopped delegate and before export.
        /// </summary>
        private void Playing(object sender, RoutedEventArgs e)
        {
            NAudioPlayerUtil.Instance.DisPose();
            NAudioBgmPlayerUtil.Instance.DisPose();
            NAudioDialoguePlayerUtil.Instance.DisPose();
            ChangePlayStatus("-1");
        }
        private async void PlayStopped()
        {

        }
        /// <summary>
        /// Asks for the joined audio of a task, sending the last zero-based frame index and the
        /// count, e.g. 4 lines send 3 and 4, with the same fixed advance block the synth calls use.
        /// Returns an empty string on a null response.
        /// </summary>
        internal static async Task<string> getIntactUrl(int totalFrames, string taskId)
        {
            JObject advance = new JObject();
            advance.Add("afterTextTime", "");
            advance.Add("beforeTextTime", "");
            advance.Add("loopTime", "-1");
            advance.Add("musicEndTime", -1);
            advance.Add("musicStartTime", 0);
            advance.Add("musicVolumeRatio", "1");
            advance.Add("textInterval", "1");
            advance.Add("textVolumeRatio", "1");
            JObject param = new JObject();
            param.Add("advance", advance);
            param.Add("currentFrame", totalFrames - 1);
            param.Add("totalFrame", totalFrames);
            param.Add("taskId", taskId);
            JObject result = await RequestApi.ConnectAudio(param);
            if (result == null)
            {
                System.Windows.MessageBox.Show("获取完整音频失败，请重试！");
                return "";
            }
            return result["intactOssUrl"].ToString();
        }
        /// <summary>
        /// Synthesizes only the most recently added line as frame 0 of 1 under its own task. It
        /// uses the page's current voice and slider speed, and stores the returned mp3 url on that
        /// item.
        /// </summary>
        private async Task<bool> Synth(string taskId)
        {
            JObject advance = new JObject();
            advance.Add("afterTextTime", "");
            advance.Add("beforeTextTime", "");
            advance.Add("loopTime", "-1");
            advance.Add("musicEndTime", -1);
            advance.Add("musicStartTime", 0);
            advance.Add("musicVolumeRatio", "1");
            advance.Add("textInterval", "1");
            advance.Add("textVolumeRatio", "1");
            JObject param = new JObject();
            param.Add("advance", advance);
            param.Add("anchor", anchorModel.id);
            param.Add("anchorVolume", 100);
            param.Add("speed", Convert.ToInt32(speechSpeed.Value));
            param.Add("bgMusic", "");
            param.Add("gender", "");
            // Degree and style are sent only when isEmotion is not "0"; otherwise both are empty
            // strings and isEmotion is sent as 0.
            param.Add("isEmotion", anchorModel.isEmotion == "0" ? 0 : 1);
            param.Add("degree", anchorModel.isEmotion == "0" ? "" : anchorModel.degree);
            param.Add("style", anchorModel.isEmotion == "0" ? "" : anchorModel.style);
            param.Add("currentFrame", 0);
            param.Add("totalFrame", 1);
            param.Add("text", dialogueAnchors.Last().text);
            param.Add("taskId", taskId);
            JObject result = await RequestApi.Synth(param);
            if (result == null)
            {
                return false;
            }
            // A code other than "200" is shown as a message and counts as failure; a response
            // without a code key counts as success.
            if (result.ContainsKey("code") && "200" != result["code"].ToString())
            {
                System.Windows.MessageBox.Show(result["message"].ToString());
                return false;
            }
            string ossMp3Url = result["ossMp3Url"].ToString();
            dialogueAnchors.Last().url = ossMp3Url;
            return true;
        }
        /// <summary>
        /// Synthesizes one line as a numbered frame of a shared task, using the voice and speed
        /// saved on that line rather than the page's current settings; frame numbers are sent as
        /// strings.
        /// </summary>
        internal static async Task<bool> Synth_out(string currentFrame, string totalFrame, string taskId, DialogueAnchor dialogueAnchor)
        {
            JObject advance = new JObject();
            advance.Add("afterTextTime", "");
            advance.Add("beforeTextTime", "");
            advance.Add("loopTime", "-1");
            advance.Add("musicEndTime", -1);
            advance.Add("musicStartTime", 0);
            advance.Add("musicVolumeRatio", "1");
            advance.Add("textInterval", "1");
            advance.Add("textVolumeRatio", "1");
            JObject param = new JObject();
            param.Add("advance", advance);
            param.Add("anchor", dialogueAnchor.anchorModel.id);
            param.Add("anchorVolume", 100);
            param.Add("speed", dialogueAnchor.speed);
            param.Add("bgMusic", "");
            param.Add("gender", "");
            param.Add("isEmotion", dialogueAnchor.anchorModel.isEmotion == "0" ? 0 : 1);
            param.Add("degree", dialogueAnchor.anchorModel.isEmotion == "0" ? "" : dialogueAnchor.anchorModel.degree);
            param.Add("style", dialogueAnchor.anchorModel.isEmotion == "0" ? "" : dialogueAnchor.anchorModel.style);
            param.Add("currentFrame", currentFrame);
            param.Add("totalFrame", totalFrame);
            param.Add("text", dialogueAnchor.text);
            param.Add("taskId", taskId);
            JObject result = await RequestApi.Synth(param);
            if (result == null)
            {
                return false;
            }
            if (result.ContainsKey("code") && "200" != result["code"].ToString())
            {
                System.Windows.MessageBox.Show(result["message"].ToString());
                return false;
            }
            string ossMp3Url = result["ossMp3Url"].ToString();
            return true;
        }
        /// <summary>
        /// Counts active output endpoints through Core Audio; with none it shows a message and
        /// returns false, so callers skip playback.
        /// </summary>
        public static bool CheckAudioDevice()
        {
            NAudio.CoreAudioApi.MMDeviceEnumerator enumerator = new NAudio.CoreAudioApi.MMDeviceEnumerator();
            NAudio.CoreAudioApi.MMDeviceCollection devices = enumerator.EnumerateAudioEndPoints(NAudio.CoreAudioApi.DataFlow.Render, NAudio.CoreAudioApi.DeviceState.Active);
            if (devices.Count > 0)
            {
                return true;
            }
            else
            {
                MessageBox.Show("系统暂无可用音频设备导致本次播放失败，建议检查耳机等设备是否接入、检查声卡驱动、重启客户端或重启电脑");
                return false;
            }
        }
        /// <summary>
        /// "-1" is idle and shows the play button, "0" is loading, "1" is playing and shows the
        /// stop button; any other string changes nothing.
        /// </summary>
        private void ChangePlayStatus(string status)
        {
            if (status == "-1")
            {
                prePlay.Visibility = Visibility.Visible;
                playLoading.Visibility = Visibility.Collapsed;
                playing.Visibility = Visibility.Collapsed;
            }
            if (status == "0")
            {
                prePlay.Visibility = Visibility.Collapsed;
                playLoading.Visibility = Visibility.Visible;
                playing.Visibility = Visibility.Collapsed;
            }
            if (status == "1")
            {
                prePlay.Visibility = Visibility.Collapsed;
                playLoading.Visibility = Visibility.Collapsed;
                playing.Visibility = Visibility.Visible;
            }
        }
        /// <summary>
        /// Login is checked first; membership passes when either vipStatus or isinsvip is "1".
        /// </summary>
        private bool CheckLoginAndVip()
        {
            if (UserInfo.GetSettingString("userid") == null || UserInfo.GetSettingString("userid") == "")
            {
                this._mainWindow.ShowLoginPopup(null, null);
                return false;
            }
            else if (UserInfo.GetSettingString("vipStatus") != "1" && UserInfo.GetSettingString("isinsvip") != "1")
            {
                this._mainWindow.ShowVipPopup(null, null);
                return false;
            }
            return true;
        }
        /// <summary>
        /// After login, blocks only when the voice's isEmotion is "0" and the user is not SVIP.
        /// </summary>
        private bool CheckLoginAndSVip()
        {
            if (UserInfo.GetSettingString("userid") == null || UserInfo.GetSettingString("userid") == "")
            {
                this._mainWindow.ShowLoginPopup(null, null);
                return false;
            }
            else if (anchorModel.isEmotion == "0" && UserInfo.GetSettingString("isinsvip") != "1")
            {
                this._mainWindow.ShowVipPopup_Svip();
                return false;
            }
            return true;
        }
        private void ShowSvipPopup(object sender, RoutedEventArgs e)
        {
            // Closes the SVIP prompt before opening the membership popup, so the two do not
            // overlap.
            showSvipSavePopup.IsOpen = false;
            _mainWindow.ShowVipPopup_Svip();
        }
        /// <summary>
        /// Export path: stops playback, synthesizes all lines under a new task as PrePlay does,
        /// joins them, then passes the result on and switches view.
        /// </summary>
        private async void ShowSynth(object sender, RoutedEventArgs e)
        {
            if (dialogueAnchors.Count == 0)
            {
                MessageBox.Show("请输入配音内容");
                return;
            }
            if (UserInfo.GetSettingString("userid") == null || UserInfo.GetSettingString("userid") == "")
            {
                _mainWindow.ShowLoginPopup(null, null);
                return;
            }

            Playing(null, null);
            _mainWindow.ShowLoadingSynth();
            string taskId = await NewTaskId();
            string totalText = "";

            for (var i = 0; i < dialogueAnchors.Count; i++)
            {
                // Each text is followed by a comma, so lines "a" and "b" give "a,b,".
                totalText += dialogueAnchors[i].text + ",";
                string currentFrame = i.ToString();
                string totalFrame = dialogueAnchors.Count.ToString();
                bool isSynth_out = await Synth_out(currentFrame, totalFrame, taskId, dialogueAnchors[i]);
                if (!isSynth_out)
                {
                    _mainWindow.CloseLoadingSynth();
                    return;
                }
                if (i == dialogueAnchors.Count - 1)
                {
                    string intactOssUrl = await getIntactUrl(dialogueAnchors.Count, taskId);
                    if (intactOssUrl == "")
                    {
                        _mainWindow.CloseLoadingSynth();
                        return;
                    }
                    _mainWindow.CloseLoadingSynth();
                    // Only the first line's voice id, name and speed are passed on, together with
                    // all texts and the joined url.
                    Delegate_TransferData.Send = new TransferData(dialogueAnchors[0].anchorModel.id, dialogueAnchors[0].anchorModel.name, dialogueAnchors[0].speed, totalText, intactOssUrl, "0");
                    _mainWindow.ShowSynth();
                }
            }
        }
        private void CloseNotify(object sender, MouseButtonEventArgs e)
        {
            notify.Visibility = Visibility.Collapsed;
        }
        private void InsertPause(object sender, RoutedEventArgs e)
        {
            InsertPausePopup_.IsOpen = true;
        }
        private void PolyphonicWord(object sender, RoutedEventArgs e)
        {
            // Needs exactly one selected character. The popup opens only when it has more than one
            // reading and grows 35 per reading: 3 readings give a popup of 210 and a border of
            // 200.
            if (selectedText.Length == 1)
            {
                ArrayList dicValues = PinyinUtil.GetPinYinArray(selectedText);
                if (dicValues == null)
                {
                    return;
                }
                if (dicValues.Count > 1)
                {
                    PYItems.ItemsSource = dicValues;
                    PinYinPopup.Height = 105 + dicValues.Count * 35;
                    PinYinBorder.Height = 95 + dicValues.Count * 35;
                    PinYinText.Text = "‘" + selectedText + "’";
                    PinYinPopup.IsOpen = true;
                }
            }
            else
            {
                MessageBox.Show("请先指定内容，使用单字进行识别");
            }
        }
        private void SelectedPauseTime(object sender, RoutedEventArgs e)
        {
            string text_ = (sender as FrameworkElement).DataContext as string;
            // Inserts the chosen pause in brackets at the caret without replacing any selection;
            // the popup item's DataContext is the pause string.
            text.Text = text.Text.Insert(text.SelectionStart, "[" + text_ + "]");
            InsertPausePopup_.IsOpen = false;
        }
        private void SelectedPinyin(object sender, RoutedEventArgs e)
        {
            Button btn = sender as Button;
            if (btn != null)
            {
                string pinyin = btn.Content.ToString();
                PinYinPopup.IsOpen = false;
                // Replaces the current selection with the character and reading in brackets:
                // character X with reading xing2 gives [X=xing2].
                text.SelectedText = "[" + selectedText + "=" + pinyin + "]";
            }
        }
        private void Text_SelectionChanged(object sender, RoutedEventArgs e)
        {
            var _txt = sender as TextBox;
            // Runs on every selection change, so selectedText always matches the box at the moment
            // a popup button is pressed.
            selectedText = _txt.SelectedText;
        }

    }
}
