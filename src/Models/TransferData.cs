/*
 * Bundles what an export needs about a finished synthesis. That means the anchor's id and name,
 * the speed, the text, a url and a type, all strings set by the constructor.
 */
namespace tts.Models
{
    /// <summary>
    /// 合成结果，交给导出弹框
    /// </summary>
    public class TransferData
    {
        public string anchorId { get; set; }
        public string anchorName { get; set; }
        public string speed { get; set; }
        public string text { get; set; }
        public string url { get; set; }
        public string type { get; set; }

        public TransferData(string anchorId, string anchorName, string speed, string text, string url, string type)
        {
            this.anchorId = anchorId;
            this.anchorName = anchorName;
            this.speed = speed;
            this.text = text;
            this.url = url;
            this.type = type;
        }
    }
}
