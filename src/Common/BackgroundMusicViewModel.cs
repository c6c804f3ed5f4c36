/*
 * Fetches the online background music list once, when the view model is built, and adds each track
 * to MusicList for bound views to show.
 */
using Newtonsoft.Json.Linq;

using System.Collections.ObjectModel;

using tts.Api;
using tts.Models;

namespace tts.Common
{
    #region 视图模型
    public class BackgroundMusicViewModel
    {
        /// <summary>
        /// 在线背景音乐
        /// </summary>
        public ObservableCollection<BackgroundMusicModel> MusicList { get; set; } = new ObservableCollection<BackgroundMusicModel>();
        public BackgroundMusicViewModel()
        {
            initMusicList();
        }
        /// <summary>
        /// 请求在线背景音乐列表
        /// </summary>
        private async void initMusicList()
        {
            JObject response = await RequestApi.queryOnlineMusicList(null);
            // Tracks are appended in the order the musics array returns them.
            foreach (JObject item in (JArray)response["musics"])
            {
                MusicList.Add(new BackgroundMusicModel(item["id"].ToString(), item["name"].ToString(), item["url"].ToString()));
            }
        }
    }
    #endregion 视图模型
}
