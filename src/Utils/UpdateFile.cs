using Microsoft.Win32;
using System;
using System.Collections.Generic;

namespace tts.Utils
{
    class UpdateFile
    {
        /// <summary>
        /// 选择文件上传文件至OSS
        /// </summary>
        public static Dictionary<string, string> UpdateSingleType(string Type)
        {
            var map = new Dictionary<string, string>();
            string Title, Type1;
            if (Type.Equals("mp4"))
            {
                Title = "-选择视频"; Type1 = "video";
            }
            else
            {
                Title = "-选择音乐"; Type1 = "music";
            }
            OpenFileDialog openFileDialog = new OpenFileDialog();
            openFileDialog.Title = "文字转语音" + Title;
            openFileDialog.RestoreDirectory = true;
            openFileDialog.Multiselect = false;  //是否可多选
            openFileDialog.Filter = Type + "文件|*." + Type;
            if (openFileDialog.ShowDialog() == true)
            {
                string urlIN = openFileDialog.FileName;
                string name = urlIN.Substring(urlIN.LastIndexOf("\\") + 1);
                DateTime dateTime = DateTime.Now;
                Uri objString = AliyunOssUtil.upload("web2/"+Type1+"/"+ dateTime.Year + "/"+ dateTime.Month + "/"+ dateTime.Day + "/"+Common.APP.UserId + DateTimeOffset.Now.ToUnixTimeMilliseconds() +"."+Type, urlIN);
                if (objString == null)
                {
                    return null;
                }
                map.Add("FileName", name.Split('.')[0]);
                map.Add("FileUrl", objString.ToString());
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
