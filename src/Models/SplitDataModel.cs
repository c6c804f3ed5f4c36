/*
 * Holds the progress of one split dubbing task: a status, the current frame out of totalFrames,
 * per-frame texts and urls, the task id, a background music url and intactUrl.
 */
namespace tts.Models
{
    /// <summary>
    /// 拆分后的配音文本：每一帧的文本和合成地址，同属一个任务
    /// </summary>
    public class SplitDataModel
    {
        public int status { get; set; }
        public int currentFrame { get; set; }
        public int totalFrames { get; set; }
        public string[] textArray { get; set; }
        public string[] urlArray { get; set; }
        public string taskId { get; set; }
        public string bgMusicUrl { get; set; }
        public string intactUrl { get; set; }

        /// <summary>
        /// The arrays are stored as given, not copied, so later changes the caller makes to them
        /// stay visible here.
        /// </summary>
        public SplitDataModel(int status, int currentFrame, int totalFrames, string[] textArray, string[] urlArray, string taskId, string bgMusicUrl, string intactUrl)
        {
            this.status = status;
            this.currentFrame = currentFrame;
            this.totalFrames = totalFrames;
            this.textArray = textArray;
            this.urlArray = urlArray;
            this.taskId = taskId;
            this.bgMusicUrl = bgMusicUrl;
            this.intactUrl = intactUrl;
        }
    }
}
