/*
 * Static shortcuts that forward to MainWindow's popup methods. The window is looked up again on
 * every call, so these need a MainWindow open at call time.
 */
using System.Linq;
using System.Windows;

namespace tts.Utils
{
    /// <summary>
    /// 弹框：各自调用主界面的同名弹框
    /// </summary>
    public static class DialogUtil
    {
        private static MainWindow _mainWindow
        {
            get { return Application.Current.Windows.Cast<Window>().FirstOrDefault(window => window is MainWindow) as MainWindow; }
        }

        public static void CloseAnchorDialog()
        {
            _mainWindow.CloseDubbingAnchor();
        }

        public static void CloseBackgroundMusicDialog()
        {
            _mainWindow.CloseBackgroundMusic();
        }

        public static void ShowLoginDialog()
        {
            // Methods shaped as event handlers receive null sender and args, the same way other
            // code calls them directly.
            _mainWindow.ShowLoginPopup(null, null);
        }

        public static void ShowVipDialog()
        {
            _mainWindow.ShowVipPopup(null, null);
        }

        public static void ShowBackgroundMusicDialog()
        {
            _mainWindow.ShowBackgroundMusic();
        }
    }
}
