/*
 * Uploads a local file to object storage by sending its whole contents in one HTTP PUT to
 * BaseUrl_oss plus "/" plus the object key.
 */
using System;
using System.IO;
using System.Net;
using tts.Common;

namespace tts.Utils
{
    /// <summary>
    /// 对象存储：文件放到 appSettings 的 BaseUrl_oss 下，返回文件地址；上传失败时返回 null
    /// </summary>
    public class AliyunOssUtil
    {
        public static Uri upload(string objectKey, string localPath)
        {
            // The Uri is built outside the try block, so a malformed address throws to the caller
            // instead of returning null.
            Uri uri = new Uri(APP.BaseUrl_oss + "/" + objectKey);
            try
            {
                using (WebClient wc = new WebClient())
                {
                    wc.UploadData(uri, "PUT", File.ReadAllBytes(localPath));
                }
            }
            catch (Exception)
            {
                return null;
            }
            return uri;
        }
    }
}
