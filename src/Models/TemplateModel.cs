/*
 * Plain id, type and content holder that CommonViewModel and Copywriting fill from template JSON.
 */
namespace tts.Models
{
    /// <summary>
    /// 样音模板（文案）
    /// </summary>
    public class TemplateModel
    {
        public string id { get; set; }
        public string type { get; set; }
        public string content { get; set; }
    }
}
