/*
 * Runs the background-music picker dialog, whose item list comes from the BackgroundMusicViewModel
 * set as data context. Every way of leaving with a choice (clearing, uploading or picking a listed
 * track) closes the dialog through DialogUtil and assigns a BackgroundMusicModel to
 * Delegate_BackgroundMusic.Send, which is how the choice leaves the dialog. Upload first checks
 * the stored user id and membership flags. It then copies the chosen MP3 to OSS on a worker thread
 * and sends a model holding the returned address. Preview plays an item's url through the shared
 * NAudioPlayerUtil without closing the dialog.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using tts.Common;
using tts.Models;
using tts.Utils;

namespace tts.Views
{
    /// <summary>
    /// BackgroundMusic.xaml 的交互逻辑
    /// </summary>
    public partial class BackgroundMusic : UserControl
    {
        MainWindow _mainWindow = Application.Current.Windows.Cast<Window>().FirstOrDefault(window => window is MainWindow) as MainWindow;
        public BackgroundMusic()
        {
            InitializeComponent();

            // Resizes the inner panel whenever this overlay's size changes, so the dialog keeps
            // its proportion of the window.
            this.SizeChanged += MainWindow_SizeChanged;

            this.DataContext = new BackgroundMusicViewModel();
        }

        /// <summary>
        /// 大小改变事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MainWindow_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // 获取当前控件的宽度和高度
            double mainWindowWidth = this.ActualWidth;
            double mainWindowHeight = this.ActualHeight;

            // 计算对话框的宽度和高度（占据宽度的74%和高度的61%）
            backgroundMusicRoot.Width = mainWindowWidth * 0.74;
            // For a 1000 by 800 overlay, the panel becomes 740 by 488.
            backgroundMusicRoot.Height = mainWindowHeight * 0.61;
        }

        /// <summary>
        /// 关闭对话框
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Close(object sender, RoutedEventArgs e)
        {
            DialogUtil.CloseBackgroundMusicDialog();
        }

        /// <summary>
        /// 不添加背景音乐
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BackgroundMusic_Clear(object sender, RoutedEventArgs e)
        {
            Close(null, null);
            // The model carries an empty url and, as its name, the same text as the
            // add-background-music label.
            Delegate_BackgroundMusic.Send = new BackgroundMusicModel("", "添加背景音乐", "");
        }

        /// <summary>
        /// 上传背景音乐
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private async void BackgroundMusic_Upload(object sender, RoutedEventArgs e)
        {
            // Not signed in means a null or empty userid. The dialog is closed before the login
            // dialog opens.
            if (UserInfo.GetSettingString("userid") == null || "" == UserInfo.GetSettingString("userid"))
            {
                Close(null, null);
                DialogUtil.ShowLoginDialog();
                return;
            }
            // Membership passes if either vipStatus or isinsvip equals "1". Both must differ from
            // "1" for the VIP dialog to appear.
            if (UserInfo.GetSettingString("vipStatus") != "1" && UserInfo.GetSettingString("isinsvip") != "1")
            {
                Close(null, null);
                DialogUtil.ShowVipDialog();
                return;
            }

            Microsoft.Win32.OpenFileDialog openFileDialog = new Microsoft.Win32.OpenFileDialog();
            openFileDialog.Title = "文字转语音-选择音乐";
            openFileDialog.RestoreDirectory = true;//保持对话框中路径为上一次打开的路径
            openFileDialog.Multiselect = false;//设置不可多选
            openFileDialog.Filter = "mp3文件|*.mp3";//设置弹出窗口默认显示的文件类型（包括类型名称和文件扩展名格式）
            bool? result = openFileDialog.ShowDialog();
            // ShowDialog returns false on cancel. In that case the music dialog stays open; it
            // closes only once a file is chosen.
            if (!result.Value)
                return;

            Close(null, null);
            string sFilePath = openFileDialog.FileName;
            // The name is the text before the first dot of the file name, so C:\a\my.song.mp3
            // yields my.
            string file = sFilePath.Substring(sFilePath.LastIndexOf("\\") + 1);
            string name = file.Split('.')[0];
            DateTime dt = DateTime.Now;
            Uri uri = null;
            //上传服务器
            await Task.Run(() =>
            {
                // The key groups uploads by year, month and day without zero padding. It ends with
                // Common.APP.UserId followed by the current Unix time in milliseconds, 13 digits, so
                // user 42 at 1766000000123 gives 421766000000123.mp3.
                string ossPath = "web2/music/" + dt.Year + "/" + dt.Month + "/" + dt.Day + "/" + Common.APP.UserId + DateTimeOffset.Now.ToUnixTimeMilliseconds() + ".mp3";
                // The upload runs off the UI thread. uri is read only after the await, back on the
                // calling context, when Send is assigned.
                uri = AliyunOssUtil.upload(ossPath, sFilePath);
            });
            if (uri == null)
            {
                MessageBox.Show("上传失败");
                return;
            }
            //广播背景音乐
            Delegate_BackgroundMusic.Send = new BackgroundMusicModel("", name, uri.ToString());
        }

        /// <summary>
        /// 试听背景音乐
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BackgroundMusic_Audition(object sender, RoutedEventArgs e)
        {
            // The button's data context is the item bound by the row template, so this is that
            // row's BackgroundMusicModel.
            BackgroundMusicModel model = (sender as FrameworkElement).DataContext as BackgroundMusicModel;
            NAudioPlayerUtil.Instance.Play(model.url, false);
        }

        /// <summary>
        /// 使用背景音乐
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BackgroundMusic_Use(object sender, MouseButtonEventArgs e)
        {
            // Left clicks on a row's preview button are handled by the button and do not bubble to
            // this handler, so previewing does not select the track.
            Close(null, null);
            BackgroundMusicModel model = (sender as FrameworkElement).DataContext as BackgroundMusicModel;
            //广播背景音乐
            Delegate_BackgroundMusic.Send = model;
        }
    }
}
