/*
 * Sets up the favorites database through SqliteHelperUtil first, then lets the base WPF startup
 * run.
 */
using System.Windows;
using tts.Utils;

namespace tts
{
    /// <summary>
    /// App.xaml 的交互逻辑
    /// </summary>
    public partial class App : Application
    {
        protected override void OnStartup(StartupEventArgs e)
        {
            //初始化数据库（主播收藏）
            SqliteHelperUtil.Instance.initDb();
            base.OnStartup(e);
        }
    }
}
