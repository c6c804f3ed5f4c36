/*
 * Strips every character in the Unicode control, format, surrogate and private-use categories,
 * then trims outer whitespace; brackets, letters and punctuation pass through.
 */
using System.Text.RegularExpressions;

namespace tts.Utils
{
    public class FilterTextUtil
    {
        /// <summary>
        /// 合成前清理文本：去掉控制字符、格式字符和表情等合成读不出的字符，去掉首尾空白；
        /// [停顿] 与 [字=读音] 标记保留
        /// </summary>
        public static string filterText(string text)
        {
            return Regex.Replace(text, @"[\p{Cc}\p{Cf}\p{Cs}\p{Co}]", "").Trim();
        }
    }
}
