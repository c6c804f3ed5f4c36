/*
 * Lists the characters of the text that have more than one reading, one row per character, and
 * writes every character whose reading was picked as [字=reading], the form DialogueDubbing
 * inserts. Characters already inside a [...] mark are left as they are.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using tts.Libs;

namespace tts.UserComponent
{
    /// <summary>
    /// PolyphonicWord_All.xaml 的交互逻辑
    /// </summary>
    public partial class PolyphonicWord_All : UserControl
    {
        /// <summary>
        /// 一个多音字及其读音，reading 为选中的读音
        /// </summary>
        public class PolyphonicWord
        {
            public string word { get; set; }
            public ArrayList readings { get; set; }
            /// <summary>
            /// Stays null until the user picks a reading; ReplaceAll skips characters whose reading
            /// is null.
            /// </summary>
            public string reading { get; set; }
        }

        /// <summary>
        /// Holds the text last given to SetText, which ReplaceAll rebuilds.
        /// </summary>
        private string text = "";
        private List<PolyphonicWord> words = new List<PolyphonicWord>();
        MainWindow _mainWindow = Application.Current.Windows.Cast<Window>().FirstOrDefault(window => window is MainWindow) as MainWindow;

        public PolyphonicWord_All()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 列出文本中（[...] 之外）有多个读音的字，每个字一行
        /// </summary>
        public void SetText(string text_)
        {
            text = text_;
            // A fresh list is made on each call, so readings picked for an earlier text are
            // discarded.
            words = new List<PolyphonicWord>();
            bool inMark = false;
            foreach (char c in text)
            {
                if (c == '[' || c == ']')
                {
                    // '[' opens a mark and ']' closes it with no nesting count, so in a[b[c]d] the
                    // d is scanned again.
                    inMark = c == '[';
                    continue;
                }
                // Each character is listed once however often it occurs, and characters inside a
                // mark are never listed.
                if (inMark || words.Any(w => w.word == c.ToString()))
                {
                    continue;
                }
                ArrayList readings = PinyinUtil.GetPinYinArray(c.ToString());
                if (readings != null && readings.Count > 1)
                {
                    words.Add(new PolyphonicWord() { word = c.ToString(), readings = readings });
                }
            }
            wordList.ItemsSource = words;
            // The noWords notice shows only when no character qualified.
            noWords.Visibility = words.Count == 0 ? Visibility.Visible : Visibility.Collapsed;
        }

        /// <summary>
        /// 选了读音的字在 [...] 之外全部写成 [字=读音]
        /// </summary>
        private void ReplaceAll(object sender, RoutedEventArgs e)
        {
            // Keys are unique because SetText never adds a character twice, so ToDictionary meets
            // no duplicates.
            Dictionary<string, string> picked = words.Where(w => w.reading != null).ToDictionary(w => w.word, w => w.reading);
            StringBuilder newText = new StringBuilder();
            bool inMark = false;
            foreach (char c in text)
            {
                if (c == '[' || c == ']')
                {
                    // Unlike SetText there is no continue, so brackets are copied through and
                    // characters inside marks keep their old form. With 行 picked as xing2,
                    // 行[行=hang2] becomes [行=xing2][行=hang2].
                    inMark = c == '[';
                }
                if (!inMark && picked.ContainsKey(c.ToString()))
                {
                    newText.Append("[" + c + "=" + picked[c.ToString()] + "]");
                }
                else
                {
                    newText.Append(c);
                }
            }
            // The rebuilt text goes to MainWindow before this view closes itself.
            _mainWindow.ReplaceAllPolyphonicWord(newText.ToString());
            Close(null, null);
        }

        private void Close(object sender, RoutedEventArgs e)
        {
            _mainWindow.ClosePolyphonicCharacterView(null, null);
        }
    }
}
