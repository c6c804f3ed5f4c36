/*
 * Two static helpers: one pulls a named value out of ampersand-joined key=value pairs, the other
 * asks for a save path, downloads a remote file there and reports the outcome in message boxes.
 */
using Microsoft.Win32;
using System;
using System.Net;
using System.Text.RegularExpressions;
using System.Windows;

namespace tts.Utils
{
    class DrarozoTools
    {
        /// <summary>
        /// 通过名称获得参数值
        /// </summary>
        /// <param name="name"></param>
        /// <param name="url"></param>
        /// <returns></returns>
        public static string GetQueryString(string name, string url)
        {
            // Keys are word characters and values run to the next ampersand; for a=1&b=2 and name
            // b, the second match has group 2 b and returns group 3, 2, while an absent name falls
            // through to an empty string.
            Regex re = new Regex(@"(^|&)?(\w+)=([^&]+)(&|$)?", RegexOptions.Compiled);
            MatchCollection mc = re.Matches(url);
            foreach (Match m in mc)
            {
                if (m.Result("$2").Equals(name))
                {
                    return m.Result("$3");
                }
            }
            return "";
        }

        /// <summary>
        /// 下载并保存至本地
        /// url   源数据
        /// title 下载显示的名称
        /// type  类型   
        /// </summary>
        public static async void DownloadSave(string url, string type, string title)
        {

            // Being async void, the call returns at the first await and cannot be awaited, so
            // callers learn the result only from the message boxes.
            SaveFileDialog saveFileDialog = new SaveFileDialog();
            saveFileDialog.Title = "文字转语音-保存";
            saveFileDialog.RestoreDirectory = true;
            saveFileDialog.Filter = null;
            saveFileDialog.FileName = title;
            saveFileDialog.DefaultExt = "." + type;
            if (saveFileDialog.ShowDialog() == true)
            {
                string fileName = saveFileDialog.FileName;
                WebClient wc = new WebClient();

                // A failed download shows the error box and returns before the success message;
                // finally disposes the client on both paths.
                try
                {
                    await wc.DownloadFileTaskAsync(url, fileName);
                }
                catch
                {
                    MessageBox.Show("下载出错，请重新合成！");
                    return;
                }
                finally
                {
                    wc.Dispose();
                }
                MessageBox.Show("作品下载完成", "");
            }
        }
    }
}
