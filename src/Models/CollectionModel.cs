/*
 * Carries type, id and name for SqliteHelperUtil inserts and deletes; AnchorViewModel later
 * matches stored rows to loaded anchors by id.
 */
namespace tts.Models
{
    /// <summary>
    /// 收藏的主播
    /// </summary>
    public class CollectionModel
    {
        public string type { get; set; }
        public string id { get; set; }
        public string name { get; set; }

        public CollectionModel(string type, string id, string name)
        {
            this.type = type;
            this.id = id;
            this.name = name;
        }
    }
}
