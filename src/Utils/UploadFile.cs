/*
 * Lets the user pick one local file of the given extension and uploads it to object storage. An
 * "mp4" type goes to the video folder, and any other type goes to the music folder. The result has
 * three shapes: null when the upload fails, FileName plus FileUrl on success, and FileName
 * "FileNameIsNo" alone when the dialog is cancelled.
 */
using Microsoft.Win32;
using System;
using System.Collections.Generic;

namespace tts.Utils
{
    class UploadFile
    {
        /// <summary>
        /// 选择文件上传文件至OSS
        /// </summary>
        public static Dictionary<string, string> UploadSingleType(string Type)
        {
            var map = new Dictionary<string, string>();
            string Title, folder;
            if (Type.Equals("mp4"))
            {
                Title = "-选择视频"; folder = "video";
            }
            else
            {
                Title = "-选择音乐"; folder = "music";
            }
            OpenFileDialog openFileDialog = new OpenFileDialog();
            openFileDialog.Title = "文字转语音" + Title;
            openFileDialog.RestoreDirectory = true;
            openFileDialog.Multiselect = false;  //是否可多选
            // For example, Type "mp3" gives the filter "mp3文件|*.mp3".
            openFileDialog.Filter = Type + "文件|*." + Type;
            if (openFileDialog.ShowDialog() == true)
            {
                string filePath = openFileDialog.FileName;
                string name = filePath.Substring(filePath.LastIndexOf("\\") + 1);
                DateTime dateTime = DateTime.Now;
                // The key has the form web2/music/{year}/{month}/{day}/{UserId}{unix ms}.mp3, with
                // month and day not zero-padded; the millisecond stamp keeps repeat uploads by one
                // user apart.
                Uri uri = AliyunOssUtil.upload("web2/"+folder+"/"+ dateTime.Year + "/"+ dateTime.Month + "/"+ dateTime.Day + "/"+Common.APP.UserId + DateTimeOffset.Now.ToUnixTimeMilliseconds() +"."+Type, filePath);
                if (uri == null)
                {
                    return null;
                }
                // The name is taken as the text before the first dot, so "a.b.mp3" gives "a".
                map.Add("FileName", name.Split('.')[0]);
                map.Add("FileUrl", uri.ToString());
                return map;
            }
            else
            {
                map.Add("FileName", "FileNameIsNo");
                return map;
            }
        }
    }
}
