/*
 * Uploads an MP4, has the service return a copy with a changed checksum, and saves that copy
 * locally. ClickSelect checks login and membership, uploads on a worker thread and stores the
 * file's URL. ClickExport posts that URL to RequestApi.Md5modify and passes the returned resUrl to
 * DownloadSave. The loading overlay opened by ClickExport stays up until DownloadSave closes it:
 * when the dialog is cancelled, when starting the download throws, or when the download completes.
 */
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using tts.Api;
using tts.Utils;

namespace tts.UserComponent.ToolsComponent
{
    /// <summary>
    /// 视频MD5修改
    /// </summary>
    public partial class Md5 : UserControl
    {

        MainWindow _mainWindow = System.Windows.Application.Current.Windows
            .Cast<Window>()
            .FirstOrDefault(window => window is MainWindow) as MainWindow;

        /// <summary>
        /// URL of the uploaded video; it stays empty until an upload succeeds, and ClickExport
        /// checks for that.
        /// </summary>
        string SelectVideoUrl = "";
        public Md5()
        {
            InitializeComponent();
        }

        private async void ClickSelect(object sender, MouseButtonEventArgs e)
        {            
            if (UserInfo.GetSettingString("userid") == null || "" == UserInfo.GetSettingString("userid"))
            {
                //弹出登录面板
                _mainWindow.ShowLoginPopup(null, null);              
            }
            else
            {
                // Either vipStatus or isinsvip equal to "1" is enough here, a looser check than
                // the audio tools use.
                if (UserInfo.GetSettingString("vipStatus") != "1" && UserInfo.GetSettingString("isinsvip") != "1")
                {
                    // 会员弹窗页面
                    _mainWindow.ShowVipPopup(null, null);                  
                    
                }
                else
                {
                    _mainWindow.ShowLoading("");
                    Dictionary<string, string> myDictionary = null;
                    await Task.Run(() =>
                    {
                        myDictionary = UploadFile.UploadSingleType("mp4");
                    });
                    // A null result is reported as a failed upload; a non-null result is reported
                    // as a success unless it is the "FileNameIsNo" marker of a cancelled pick.
                    if (myDictionary != null)
                    {
                        if (myDictionary["FileName"] != "FileNameIsNo")
                        {
                            System.Windows.MessageBox.Show("上传成功");
                            SelectVideoUrl = myDictionary["FileUrl"];
                            OneAudio.Text = myDictionary["FileName"];
                        }
                    }
                    else
                    {
                        System.Windows.MessageBox.Show("上传失败");
                    }
                    _mainWindow.CloseLoading();
                }
            }             
        }
        private async void ClickExport(object sender, RoutedEventArgs e)
        {
            if (SelectVideoUrl=="")
            {
                System.Windows.MessageBox.Show("请先选择视频...");
            }
            else
            {
                Newtonsoft.Json.Linq.JObject param = new Newtonsoft.Json.Linq.JObject();
                param.Add("reqUrl", SelectVideoUrl);
                _mainWindow.ShowLoading("");
                // The service returns the processed video's address under resUrl; the download
                // keeps the shown name with "_md5修改" appended.
                Newtonsoft.Json.Linq.JObject resultDatas = await RequestApi.Md5modify(param);
                if (resultDatas != null)
                {
                    DownloadSave(resultDatas["resUrl"].ToString(), "mp4", OneAudio.Text + "_md5修改");
                }
                else
                {
                    _mainWindow.CloseLoading();
                }
            }
        }
        private async void DownloadSave(string url, string type, string title)
        {
            //保存文件
            // 配置保存文件路径的对话框(窗体)
            SaveFileDialog dialog = new SaveFileDialog();
            //对话框的标题
            dialog.Title = "文字转语音-保存";
            //初始化对话框对话框的显示的一些属性
            dialog.RestoreDirectory = true;
            //对话框文件类型的过滤器
            dialog.Filter = null;
            //对话框的默认文件名
            dialog.FileName = title;
            // With no filter set, DefaultExt supplies the extension when the user types a name
            // without one, e.g. "clip" is saved as "clip.mp4".
            dialog.DefaultExt = "." + type;
            //点击OK会打开
            if (dialog.ShowDialog().Value)
            {
                string filePaths = dialog.FileName;
                WebClient wc = new WebClient();
                try
                {
                    wc.DownloadFileCompleted += new AsyncCompletedEventHandler(webClient_DownloadFileCompleted);
                    // The download is started without awaiting it, so the method returns at once.
                    // Completion is signalled by webClient_DownloadFileCompleted, which shows the
                    // finished or failed message and closes the overlay.
                    wc.DownloadFileTaskAsync(url, filePaths);
                }
                catch (Exception e)
                {
                    _mainWindow.CloseLoading();
                    System.Windows.MessageBox.Show("下载出错，请重新合成！错误原因：" + e.ToString());
                }
            }
            else
            {
                _mainWindow.CloseLoading();
            }
        }
        private void webClient_DownloadFileCompleted(object sender, AsyncCompletedEventArgs e)
        {
            (sender as WebClient).Dispose();
            if (e.Error != null)
            {
                System.Windows.MessageBox.Show("下载出错，请重新合成！错误原因：" + e.Error.ToString());
            }
            else
            {
                System.Windows.MessageBox.Show("作品下载完成", "");
            }
            _mainWindow.CloseLoading();
        }

    }
}
