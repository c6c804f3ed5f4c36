/*
 * Looks up every reading of a single character in a table loaded once from an embedded resource,
 * then kept in a static dictionary for all later calls.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;

namespace tts.Libs
{
    /// <summary>
    /// 多音字读音，数据在 PinyinData.txt（每行：字=读音,读音…，读音为 xing2 这样的声调数字形式）
    /// </summary>
    public class PinyinUtil
    {
        private static Dictionary<string, string[]> pinyinDict;

        /// <summary>
        /// 一个字的全部读音；没有记录时返回 null
        /// </summary>
        public static ArrayList GetPinYinArray(string oneCharacter)
        {
            if (pinyinDict == null)
            {
                Dictionary<string, string[]> dict = new Dictionary<string, string[]>();
                using (StreamReader reader = new StreamReader(typeof(PinyinUtil).Assembly.GetManifestResourceStream("tts.Libs.PinyinData.txt")))
                {
                    string line;
                    while ((line = reader.ReadLine()) != null)
                    {
                        string[] parts = line.Split('=');
                        // A line such as 字=xing2,hang2 becomes key 字 with two readings. Lines
                        // without exactly one '=' are skipped, and a repeated key keeps its last
                        // line.
                        if (parts.Length == 2)
                        {
                            dict[parts[0]] = parts[1].Split(',');
                        }
                    }
                }
                // It is assigned only after the whole resource is read, so a failed read leaves it
                // null and the next call tries again.
                pinyinDict = dict;
            }
            string[] readings;
            // A new ArrayList is returned per call, so callers can change it without touching the
            // cached array.
            return pinyinDict.TryGetValue(oneCharacter, out readings) ? new ArrayList(readings) : null;
        }
    }
}
