/*
 * One dialogue line: its side, its text and speed, the AnchorModel voice and a url.
 */
namespace tts.Models
{
    /// <summary>
    /// 对话配音的一句：way "0" 左侧、"1" 右侧
    /// </summary>
    public class DialogueAnchor
    {
        public string way { get; set; }
        public string text { get; set; }
        public string speed { get; set; }
        public AnchorModel anchorModel { get; set; }
        public string url { get; set; }
    }
}
