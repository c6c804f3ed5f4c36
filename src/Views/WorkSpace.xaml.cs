/*
 * The text-to-speech page: one text box converted to speech with the chosen voice, speed and
 * background music. Voice and music choices arrive through the same delegates DialogueDubbing
 * listens to. Preview and export both split the text into frames, synthesize every frame under
 * one task and join them; preview plays the joined audio with the music, export hands it to the
 * export dialog.
 */
using Newtonsoft.Json.Linq;
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using tts.Api;
using tts.Common;
using tts.Models;
using tts.Utils;

namespace tts.Views
{
    /// <summary>
    /// WorkSpace.xaml 的交互逻辑
    /// </summary>
    public partial class WorkSpace : UserControl
    {
        /// <summary>
        /// 背景音乐，未选择时为 null
        /// </summary>
        public BackgroundMusicModel backgroundMusicModel;
        /// <summary>
        /// 当前主播，默认与对话配音相同
        /// </summary>
        private AnchorModel anchorModel = new AnchorModel("tx_101018", "智靖", "https://cdn.example/app/anchor_icon1/man_153.png", "0", "0", "", "", "");
        /// <summary>
        /// Found once, when the page is built, among the application's open windows; all popup
        /// calls on this page use it.
        /// </summary>
        MainWindow _mainWindow = Application.Current.Windows.Cast<Window>().FirstOrDefault(window => window is MainWindow) as MainWindow;

        public WorkSpace()
        {
            InitializeComponent();
            // Loaded can fire each time the page re-enters the visual tree, so the play state is
            // reset whenever the page is shown.
            this.Loaded += WorkSpace_Loaded;

            // Each voice source replaces the whole anchorModel, so preview and export always use
            // whichever voice was chosen last.
            Delegate_DubbingAnchor.Get += delegate (DubbingAnchorModel dubbingAnchorModel_)
            {
                // A plain voice passes "0" and empty strings in the last four arguments, while a
                // sample voice below passes "1", "1" and its name, degree and style.
                anchorModel = new AnchorModel(dubbingAnchorModel_.id, dubbingAnchorModel_.name, dubbingAnchorModel_.icon, dubbingAnchorModel_.issvip, "0", "", "", "");
                anchorIcon.ImageSource = new BitmapImage(new Uri(dubbingAnchorModel_.icon, UriKind.Absolute));
                anchorName.Text = dubbingAnchorModel_.name;
                anchorName.ToolTip = dubbingAnchorModel_.name;
            };

            Delegate_DubbingAnchorSample.Get += delegate (DubbingAnchorSampleModel dubbingAnchorSampleModel_)
            {
                anchorModel = new AnchorModel(dubbingAnchorSampleModel_.id, dubbingAnchorSampleModel_.name, dubbingAnchorSampleModel_.icon, "1", "1", dubbingAnchorSampleModel_.name, dubbingAnchorSampleModel_.degree, dubbingAnchorSampleModel_.style);
                anchorIcon.ImageSource = new BitmapImage(new Uri(dubbingAnchorSampleModel_.icon, UriKind.Absolute));
                // A sample voice is labelled "anchor-sample", for example "A-B" for anchor A and
                // sample B.
                anchorName.Text = dubbingAnchorSampleModel_.anchorName + "-" + dubbingAnchorSampleModel_.name;
                anchorName.ToolTip = dubbingAnchorSampleModel_.anchorName + "-" + dubbingAnchorSampleModel_.name;
            };

            // Both music delegates set the same field, so a choice made from either source applies
            // here.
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

            // 播放自然结束时停止背景音乐并恢复试听按钮
            Delegate_PlayStopped.Get += delegate (string url)
            {
                // Only the preview player raises this delegate, so natural end of the voice also
                // stops the music, which would otherwise keep playing.
                Playing(null, null);
            };

            // 选中的样音模板或文案放入文本框，并切到本页
            Delegate_Text.Get += delegate (string text_)
            {
                text.Text = text_;
                // The text is filled before switching menus, so this page already shows it when
                // selected.
                _mainWindow.checkedMenu_1();
            };
        }

        private void WorkSpace_Loaded(object sender, RoutedEventArgs e)
        {
            ChangePlayStatus("-1");
            // An empty name means no voice delegate has fired yet, so the built-in default voice
            // is displayed.
            if (anchorName.Text == "")
            {
                anchorIcon.ImageSource = new BitmapImage(new Uri(anchorModel.icon, UriKind.Absolute));
                anchorName.Text = anchorModel.name;
                anchorName.ToolTip = anchorModel.name;
            }
        }

        /// <summary>
        /// 字数上限："1" 超级会员 10000 字，其他 5000 字
        /// </summary>
        public void ChangeTextMaxLength(string type)
        {
            text.MaxLength = "1" == type ? 10000 : 5000;
            // Changing MaxLength does not raise TextChanged, so the counter is refreshed by hand;
            // for example, type "1" with 120 characters shows "120/10000".
            Text_TextChanged(null, null);
        }

        /// <summary>
        /// 重新读取文本，显示字数和上限
        /// </summary>
        public void Text_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Length counts UTF-16 units of the raw text, before filtering.
            textCount.Text = text.Text.Length + "/" + text.MaxLength;
        }

        private void ShowAnchor(object sender, RoutedEventArgs e)
        {
            // The SVIP hint popup is closed before opening the voice chooser so it does not stay
            // over it.
            showSvipSavePopup.IsOpen = false;
            this._mainWindow.ShowDubbingAnchor();
            // Preview audio is stopped when a chooser opens, so a sample played there does not
            // overlap the preview.
            NAudioPlayerUtil.Instance.DisPose();
        }
        private void ShowBackground(object sender, RoutedEventArgs e)
        {
            this._mainWindow.ShowBackgroundMusic();
            NAudioPlayerUtil.Instance.DisPose();
        }
        private void ShowCopywriting(object sender, RoutedEventArgs e)
        {
            _mainWindow.ShowCopywriting();
        }
        private void ShowSvipPopup(object sender, RoutedEventArgs e)
        {
            showSvipSavePopup.IsOpen = false;
            _mainWindow.ShowVipPopup_Svip();
        }

        private async void PrePlay(object sender, RoutedEventArgs e)
        {
            // Preview also checks the audio device because it plays sound; export below checks
            // only the text.
            if (!DialogueDubbing.CheckText(_mainWindow, text.Text, 0, anchorModel, showSvipSavePopup) || !DialogueDubbing.CheckAudioDevice())
            {
                return;
            }
            // The button shows loading during synthesis; an empty result returns it to the ready
            // state.
            ChangePlayStatus("0");
            string intactOssUrl = await SynthText();
            if (intactOssUrl == "")
            {
                ChangePlayStatus("-1");
                return;
            }
            // The voice goes to the preview player, whose natural end triggers Playing; the music
            // goes to the music player and plays once unless it is stopped first.
            NAudioPlayerUtil.Instance.Play(intactOssUrl);
            if (this.backgroundMusicModel != null && this.backgroundMusicModel.url != "")
            {
                NAudioBgmPlayerUtil.Instance.Play(this.backgroundMusicModel.url);
            }
            ChangePlayStatus("1");
        }

        /// <summary>
        /// 停止播放并恢复试听按钮
        /// </summary>
        private void Playing(object sender, RoutedEventArgs e)
        {
            NAudioPlayerUtil.Instance.DisPose();
            NAudioBgmPlayerUtil.Instance.DisPose();
            ChangePlayStatus("-1");
        }

        /// <summary>
        /// 导出：合成并拼接后交给合成弹框
        /// </summary>
        private async void ShowSynth(object sender, RoutedEventArgs e)
        {
            // A failed text check returns before anything else, so any running preview keeps
            // playing.
            if (!DialogueDubbing.CheckText(_mainWindow, text.Text, 0, anchorModel, showSvipSavePopup))
            {
                return;
            }
            // Any preview is stopped first so it does not keep playing under the loading overlay.
            Playing(null, null);
            _mainWindow.ShowLoadingSynth();
            string intactOssUrl = await SynthText();
            // The loading overlay closes before the result check, so it also closes on failure.
            _mainWindow.CloseLoadingSynth();
            if (intactOssUrl == "")
            {
                return;
            }
            // Speed is the slider value rounded by Convert.ToInt32 to the nearest integer, with
            // ties going to even, so 2.5 gives "2"; the text is sent filtered, the same text that
            // was synthesized.
            Delegate_TransferData.Send = new TransferData(anchorModel.id, anchorModel.name, Convert.ToInt32(speechSpeed.Value).ToString(), FilterTextUtil.filterText(text.Text), intactOssUrl, "0");
            _mainWindow.ShowSynth();
        }

        /// <summary>
        /// 过滤后 300 字以内为一帧，只向服务器取任务号；更长的文本由服务器拆分
        /// </summary>
        private async Task<SplitDataModel> SplitText()
        {
            // Length is measured after filtering, so removed characters do not count toward the
            // 300 limit.
            string dubbingText = FilterTextUtil.filterText(text.Text);
            JObject param = new JObject();
            // For example, a 250-character text sends an empty text and becomes one frame locally,
            // while a 1200-character text is sent whole and split by the server.
            param.Add("text", dubbingText.Length <= 300 ? "" : dubbingText);
            JObject splitText = await RequestApi.SplitText(param);
            if (splitText == null)
            {
                // A null reply ends here, and SynthText turns it into "".
                return null;
            }
            // The server list is used only for long texts; entries that are not strings become
            // null in the cast and OfType drops them.
            string[] textArray = dubbingText.Length <= 300 ? new string[] { dubbingText } : splitText["serverUri"].Select(j => (string)j).OfType<string>().ToArray();
            // The URL array has one empty slot per frame, and the music address is "" when no
            // music is chosen.
            return new SplitDataModel(1, 1, textArray.Length, textArray, new string[textArray.Length], splitText["taskId"].ToString(), backgroundMusicModel == null ? "" : backgroundMusicModel.url, "");
        }

        /// <summary>
        /// 用当前主播和语速逐帧合成（与对话配音导出一句相同）后拼接，返回完整音频地址；失败返回 ""
        /// </summary>
        private async Task<string> SynthText()
        {
            SplitDataModel splitData = await SplitText();
            if (splitData == null)
            {
                return "";
            }
            // Frames are synthesized one at a time in order, each awaited before the next starts,
            // all under the same task id.
            for (var i = 0; i < splitData.totalFrames; i++)
            {
                DialogueAnchor frame = new DialogueAnchor { text = splitData.textArray[i], speed = Convert.ToInt32(speechSpeed.Value).ToString(), anchorModel = anchorModel };
                // Index and total are sent as strings; the first failed frame aborts the whole run
                // with "" and nothing is joined.
                if (!await DialogueDubbing.Synth_out(i.ToString(), splitData.totalFrames.ToString(), splitData.taskId, frame))
                {
                    return "";
                }
            }
            // The joined audio is fetched by frame count and task id, and its address is returned
            // as received.
            splitData.intactUrl = await DialogueDubbing.getIntactUrl(splitData.totalFrames, splitData.taskId);
            return splitData.intactUrl;
        }

        /// <summary>
        /// "-1" 可试听，"0" 加载中，"1" 播放中
        /// </summary>
        private void ChangePlayStatus(string status)
        {
            // Exactly one control shows for "-1", "0" or "1"; any other string hides all three.
            prePlay.Visibility = status == "-1" ? Visibility.Visible : Visibility.Collapsed;
            playLoading.Visibility = status == "0" ? Visibility.Visible : Visibility.Collapsed;
            playing.Visibility = status == "1" ? Visibility.Visible : Visibility.Collapsed;
        }
    }
}
