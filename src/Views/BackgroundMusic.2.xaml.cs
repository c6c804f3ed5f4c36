using Microsoft.Win32;
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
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
        private MainWindow _mainWindow = Application.Current.Windows.Cast<Window>().FirstOrDefault(window => window is MainWindow) as MainWindow;

        public BackgroundMusic()
        {
            InitializeComponent();

            this.SizeChanged += MainWindow_SizeChanged;

            this.DataContext = new BackgroundMusicViewModel();
        }

        /// <summary>
        /// 主界面大小改变事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MainWindow_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            var width = this.ActualWidth;
            var height = this.ActualHeight;
            // The root takes 74% of the width and 61% of the height. For example, 1000x800 gives
            // 740x488.
            this.backgroundMusicRoot.Width = width * (740.0 / 1000);
            this.backgroundMusicRoot.Height = height * (610.0 / 1000);
        }


        /// <summary>
        /// 关闭界面
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Close(object sender, RoutedEventArgs e)
        {
            DialogUtil.CloseBackgroundMusicDialog();
        }

        /// <summary>
        /// 清除背景音乐
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BackgroundMusic_Clear(object sender, RoutedEventArgs e)
        {
            Close(null, null);
            // Empty id and url with the default "add" caption tells receivers that no music is
            // selected.
            Delegate_BackgroundMusic.Send = new BackgroundMusicModel("", "添加背景音乐", "");
        }


        /// <summary>
        /// 从我的上传中添加背景音乐
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private async void BackgroundMusic_Upload(object sender, RoutedEventArgs e)
        {
            // A null or empty user id sends the user to login instead.
            if ((UserInfo.GetSettingString("userid") == null || "" == UserInfo.GetSettingString("userid")))
            {
                Close(null, null);
                DialogUtil.ShowLoginDialog();
                return;
            }

            // Either flag equal to "1" allows uploading.
            if (UserInfo.GetSettingString("vipStatus") != "1" && UserInfo.GetSettingString("isinsvip") != "1")
            {
                Close(null, null);
                DialogUtil.ShowVipDialog();
                return;
            }

            OpenFileDialog fileDialog = new OpenFileDialog();
            fileDialog.Title = "文字转语音-选择音乐";
            fileDialog.RestoreDirectory = true;
            fileDialog.Multiselect = false;
            fileDialog.Filter = "mp3文件|*.mp3";

            // 点击确认 获取路径
            if (!fileDialog.ShowDialog().Value)
            {
                return;
            }
            Close(null, null);
            string path = fileDialog.FileName;
            // The name is the text before the first dot. For example, "a.b.mp3" gives "a".
            string fileName = path.Substring(path.LastIndexOf("\\") + 1);
            string musicName = fileName.Split(new char[] { '.' })[0];

            // 上传到阿里云 获取访问地址
            DateTime dt = DateTime.Now;
            Uri uri = null;
            // The key is built from year, month and day without zero padding, then the user id and
            // the Unix time in milliseconds. The upload runs off the UI thread, and execution returns
            // to it before Send is set.
            await Task.Run(() => uri = AliyunOssUtil.upload("web2/music/" + dt.Year + "/" + dt.Month + "/" + dt.Day + "/" + Common.APP.UserId + DateTimeOffset.Now.ToUnixTimeMilliseconds() + ".mp3", path));
            if (uri == null)
            {
                MessageBox.Show("上传失败");
                return;
            }
            Delegate_BackgroundMusic.Send = new BackgroundMusicModel("", musicName, uri.ToString());
        }

        /// <summary>
        /// 试听背景音乐
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BackgroundMusic_Audition(object sender, RoutedEventArgs e)
        {
            // The button inherits the list item's DataContext, so this is the clicked row's model.
            BackgroundMusicModel music = (sender as FrameworkElement).DataContext as BackgroundMusicModel;
            NAudioPlayerUtil.Instance.Play(music.url, false);
        }

        /// <summary>
        /// 使用音乐
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BackgroundMusic_Use(object sender, MouseButtonEventArgs e)
        {
            // The dialog is closed before the selection is sent to listeners.
            Close(null, null);
            Delegate_BackgroundMusic.Send = (sender as FrameworkElement).DataContext as BackgroundMusicModel;
        }
    }
}
