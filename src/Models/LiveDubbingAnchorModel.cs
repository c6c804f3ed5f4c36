/*
 * Holds one live voice actor's profile as strings, with a collection of sample clips. The strings
 * are name, valid, introduction, description, country, price, gender, type, lg, character, icon
 * and tag.
 */
using System.Collections.ObjectModel;

namespace tts.Models
{
    /// <summary>
    /// 真人配音员
    /// </summary>
    public class LiveDubbingAnchorModel
    {
        public string id { get; set; }
        public string name { get; set; }
        public string valid { get; set; }
        public string introduce { get; set; }
        public string desc { get; set; }
        public string country { get; set; }
        public string price { get; set; }
        public string gender { get; set; }
        public string type { get; set; }
        public string lg { get; set; }
        public string character { get; set; }
        public string icon { get; set; }
        public string tag { get; set; }
        public ObservableCollection<LiveDubbingAnchorSampleModel> liveDubbingAnchorSampleList { get; set; }

        public LiveDubbingAnchorModel(string id, string name, string valid, string introduce, string desc, string country, string price, string gender, string type, string lg, string character, string icon, string tag, ObservableCollection<LiveDubbingAnchorSampleModel> liveDubbingAnchorSampleList)
        {
            this.id = id;
            this.name = name;
            this.valid = valid;
            this.introduce = introduce;
            this.desc = desc;
            this.country = country;
            this.price = price;
            this.gender = gender;
            this.type = type;
            this.lg = lg;
            this.character = character;
            this.icon = icon;
            this.tag = tag;
            // The given collection itself is stored, not copied, and there is no default, so
            // passing null leaves it null. Changes made to that collection raise notifications to
            // bound views.
            this.liveDubbingAnchorSampleList = liveDubbingAnchorSampleList;
        }
    }
}
