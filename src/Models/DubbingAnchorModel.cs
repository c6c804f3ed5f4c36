/*
 * Holds one synthesized voice as the server lists it, every field a string. AnchorViewModel groups
 * anchors by type and treats isEmotion "1" as an emotion anchor.
 */
using System.Collections.ObjectModel;

namespace tts.Models
{
    /// <summary>
    /// 配音主播；情感主播的各个情感在 samples 里
    /// </summary>
    public class DubbingAnchorModel
    {
        public string id { get; set; }
        public string name { get; set; }
        public string icon { get; set; }
        public string issvip { get; set; }
        public string url { get; set; }
        public string type { get; set; }
        public string isEmotion { get; set; }
        public ObservableCollection<DubbingAnchorSampleModel> samples { get; set; } = new ObservableCollection<DubbingAnchorSampleModel>();

        /// <summary>
        /// The defaults, an empty type and isEmotion "0", leave an anchor in no category and not
        /// treated as emotional.
        /// </summary>
        public DubbingAnchorModel(string id, string name, string icon, string issvip, string url, string type = "", string isEmotion = "0")
        {
            this.id = id;
            this.name = name;
            this.icon = icon;
            this.issvip = issvip;
            this.url = url;
            this.type = type;
            this.isEmotion = isEmotion;
        }
    }
}
