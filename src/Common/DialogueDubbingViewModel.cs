/*
 * Exposes a fixed list of pause-length labels, from 0.1 to 10 seconds, as an ObservableCollection
 * that the constructor fills once.
 */
using System.Collections.ObjectModel;

namespace tts.Common
{
    #region 视图模型
    class DialogueDubbingViewModel
    {

        /// <summary>
        /// 插入静音时间数据
        /// </summary>
        public ObservableCollection<string> insertPauseDatas { get; set; } = new ObservableCollection<string>();
        
        public DialogueDubbingViewModel()
        {
            initInsertPauseDatas();
        }
        /// <summary>
        /// 初始化插入静音时间数据
        /// </summary>
        private async void initInsertPauseDatas()
        {
            #region 插入静音时间
            // Nine entries are added in ascending order; they are display text ending in "秒", not
            // numeric values.
            insertPauseDatas.Add("0.1秒");
            insertPauseDatas.Add("0.2秒");
            insertPauseDatas.Add("0.3秒");
            insertPauseDatas.Add("0.5秒");
            insertPauseDatas.Add("1秒");
            insertPauseDatas.Add("2秒");
            insertPauseDatas.Add("3秒");
            insertPauseDatas.Add("5秒");
            insertPauseDatas.Add("10秒");
            #endregion
        }
    }
    #endregion 视图模型
}
