/*
 * Holds the attributes of one voice, all stored as strings and filled through a single
 * constructor.
 */
namespace tts.Models
{
    public class AnchorModel
    {
        public string id { get; set; }
        public string name { get ; set ; }
        public string icon { get; set ; }
        public string issvip { get; set; }        
        public string isEmotion { get; set; }
        public string emotionName { get; set; }
        public string degree { get; set; }
        public string style { get; set; }
        /// <summary>
        /// 发音人基本属性
        /// </summary>
        /// <param name="name">名称</param>
        /// <param name="icon">头像</param>
        /// <param name="issvip">是否会员</param>
        public AnchorModel(string id, string name, string icon, string issvip,string isEmotion = "0", string emotionName = "", string degree = "", string style = "")
        {
            // Only id, name, icon and issvip are required. isEmotion defaults to "0", and
            // emotionName, degree and style default to empty strings, so a caller that passes four
            // values gets a voice with no emotion settings.
            this.id = id;
            this.name = name;
            this.icon = icon;
            this.issvip = issvip;
            this.isEmotion = isEmotion;
            this.emotionName = emotionName;
            this.degree = degree;
            this.style = style;
        }

    }
}
