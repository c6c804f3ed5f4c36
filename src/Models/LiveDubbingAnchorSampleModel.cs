/*
 * One sample clip of a live actor, with url, name and desc; only IsPlaying calls onPropertyChanged
 * when set.
 */
using tts.Common;

namespace tts.Models
{
    /// <summary>
    /// 真人配音员的样音；IsPlaying "1" 为播放中，"0" 为未播放
    /// </summary>
    public class LiveDubbingAnchorSampleModel : ViewModelBase
    {
        public string url { get; set; }
        public string name { get; set; }
        public string desc { get; set; }

        private string isPlaying = "0";
        public string IsPlaying
        {
            get { return isPlaying; }
            set { isPlaying = value; onPropertyChanged(); }
        }
    }
}
