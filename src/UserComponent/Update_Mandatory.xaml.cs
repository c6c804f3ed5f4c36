/*
 * Downloads a replacement program file into the current directory while showing progress, then
 * swaps it in for tts.exe and starts the new executable. Three panels show the state: the update
 * prompt, the download progress and the finished download. The download starts from
 * downloadNewVersionAPP, its progress and completion arrive through the WebClient events, and
 * UpdateApp performs the swap only after the user confirms. A failed download returns to the
 * prompt so it can be retried.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace tts.UserComponent
{
    /// <summary>
    /// Interaction logic for Update_Mandatory.xaml
    /// </summary>
    public partial class Update_Mandatory : UserControl
    {
        MainWindow _mainWindow = System.Windows.Application.Current.Windows.Cast<System.Windows.Window>().FirstOrDefault(window => window is MainWindow) as MainWindow;
        public Update_Mandatory()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Switches to the progress panel and starts an asynchronous download; the two handlers
        /// report progress and completion.
        /// </summary>
        private void downloadNewVersionAPP(object sender, MouseButtonEventArgs e)
        {
            showMandatoryUpdatePopup.Visibility = Visibility.Collapsed;
            showDownloadPropress.Visibility = Visibility.Visible;
            showDownloadComplete.Visibility = Visibility.Collapsed;

            using (WebClient wc = new WebClient())
            {
                
                string urlAddress = "https://updates.example/windows/app/wzzyy_update.new";
                string SaveFileName = "wzzyy_update.new";
                string curDir = Directory.GetCurrentDirectory();
                string newFilename = Path.Combine(curDir, SaveFileName);
                wc.DownloadProgressChanged += new DownloadProgressChangedEventHandler(wc_DownloadProgressChanged);
                wc.DownloadFileCompleted += new AsyncCompletedEventHandler(wc_DownloadFileCompleted);
                // The file goes to "wzzyy_update.new" in the working directory, the same path
                // UpdateApp later reads.
                wc.DownloadFileAsync(new System.Uri(urlAddress), newFilename, SaveFileName);
            }
        }
        private void wc_DownloadProgressChanged(object sender, DownloadProgressChangedEventArgs e)
        {
            //此事件註冊於webclient的DownLoadProccessChange事件內，此事件會自行告訴我們下載狀態。
            proBarDownLoad.Minimum = 0;
            // The bar's range is the expected byte count, so its value is the number of bytes
            // received so far.
            proBarDownLoad.Maximum = (int)e.TotalBytesToReceive;
            proBarDownLoad.Value = (int)e.BytesReceived;
            lblPercent.Text = e.ProgressPercentage.ToString() + "%";// 下載量百分率
        }
        private void wc_DownloadFileCompleted(object sender, AsyncCompletedEventArgs e)
        {
            // On error the prompt returns so the user can start the download again.
            if (e.Error != null)
            {
                // 下载失败：回到更新提示，可重新下载
                showMandatoryUpdatePopup.Visibility = Visibility.Visible;
                showDownloadPropress.Visibility = Visibility.Collapsed;
                MessageBox.Show(e.Error.Message);
                return;
            }
            showMandatoryUpdatePopup.Visibility = Visibility.Collapsed;
            showDownloadPropress.Visibility = Visibility.Collapsed;
            showDownloadComplete.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Closes the main window, then moves tts.exe to tts.old and the downloaded file to tts.exe
        /// before starting it.
        /// </summary>
        private void UpdateApp(object sender, MouseButtonEventArgs e)
        {
            //替换文件进行更新
            try
            {
                string curDir = Directory.GetCurrentDirectory();
                string newFilename = Path.Combine(curDir, "wzzyy_update.new");
                string oldFilename = Path.Combine(curDir, "tts.exe");
                string tempFile = Path.Combine(curDir, "tts.old");
                _mainWindow.Close();
                // A tts.old left by an earlier update is removed first, because File.Move throws
                // when the destination already exists.
                if (File.Exists(tempFile))
                {
                    File.Delete(tempFile);
                }
                File.Move(oldFilename, tempFile);
                File.Move(newFilename, oldFilename);

                Process.Start(@oldFilename); //只能启动路径上的，而且是exe
            }
            catch (Exception ex)
            {
                // If any step fails, the error is shown and the download page is opened through
                // explorer.exe.
                MessageBox.Show(ex.Message);
                Process.Start("explorer.exe", "http://www.voice-downloads.example/wzzyy/downloads");
            }
        }
    }
}
