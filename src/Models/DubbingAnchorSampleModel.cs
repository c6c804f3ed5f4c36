/*
 * Holds one emotion of an emotion anchor, with its degree, style and sample url. AnchorViewModel
 * copies icon and anchorName from the parent so a sample can be shown on its own.
 */
namespace tts.Models
{
    /// <summary>
    /// 情感主播的一种情感
    /// </summary>
    public class DubbingAnchorSampleModel
    {
        public string id { get; set; }
        public string name { get; set; }
        public string icon { get; set; }
        public string degree { get; set; }
        public string style { get; set; }
        public string anchorName { get; set; }
        public string url { get; set; }

        public DubbingAnchorSampleModel(string id, string name, string icon, string degree, string style, string anchorName, string url)
        {
            this.id = id;
            this.name = name;
            this.icon = icon;
            this.degree = degree;
            this.style = style;
            this.anchorName = anchorName;
            this.url = url;
        }
    }
}
