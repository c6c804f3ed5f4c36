/*
 * Holds one online background music track's id, name and url; BackgroundMusicViewModel builds
 * these from the server list.
 */
namespace tts.Models
{
    public class BackgroundMusicModel
    {
        public string id { get; set; }
        public string name { get; set; }
        public string url { get; set; }

        /// <summary>
        /// 背景音乐
        /// </summary>
        public BackgroundMusicModel(string id, string name, string url)
        {
            this.id = id;
            this.name = name;
            this.url = url;
        }
    }
}
