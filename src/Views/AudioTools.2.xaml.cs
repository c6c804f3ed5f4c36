/*
 * Switches the page between a tool menu and a frame that hosts one audio tool at a time. Each Show
 * handler navigates the frame to its tool page and then calls ChangeVisibilityStatus with "1",
 * which hides the menu and reveals the frame and the back control. GoBack reverses this after
 * disposing the shared player instance. The cut page is built once and reused, while every other
 * tool page is created fresh on each click.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Navigation;
using tts.UserComponent;
using tts.Utils;

namespace tts.Views
{
    /// <summary>
    /// AudioTools.xaml 的交互逻辑
    /// </summary>
    public partial class AudioTools : Page
    {
        /// <summary>
        /// Holds the first open window whose type is MainWindow, or null when no such window
        /// exists.
        /// </summary>
        private MainWindow mainWindow = Application.Current.Windows.Cast<Window>().FirstOrDefault(window => window is MainWindow) as MainWindow;
        private CutAudio cutAudio;
        public AudioTools()
        {
            InitializeComponent();
            // Kept as a field so ShowCutAudio always shows the same instance and GoBack can call
            // into it.
            cutAudio = new CutAudio();
        }

        private void ShowCutAudio(object sender, RoutedEventArgs e)
        {
            // 跳转到截取音频页面
            this.toolFrame.NavigationService.Navigate(cutAudio);
            // Navigation comes first, and only then is the frame made visible.
            ChangeVisibilityStatus("1");
        }
        private void ShowSplicing(object sender, RoutedEventArgs e)
        {
            // 跳转到拼接音频页面
            this.toolFrame.NavigationService.Navigate(new Splicing());
            ChangeVisibilityStatus("1");
        }
        private void ShowFormat(object sender, RoutedEventArgs e)
        {
            // 跳转到转换音频格式页面
            this.toolFrame.NavigationService.Navigate(new UserComponent.ToolsComponent.Format());
            ChangeVisibilityStatus("1");
        }
        private void ShowAddBgm(object sender, RoutedEventArgs e)
        {
            // 跳转到添加背景音乐页面
            this.toolFrame.NavigationService.Navigate(new UserComponent.ToolsComponent.AddBgm());
            ChangeVisibilityStatus("1");
        }
        private void ShowVolume(object sender, RoutedEventArgs e)
        {
            // 跳转到调整音量页面
            this.toolFrame.NavigationService.Navigate(new UserComponent.ToolsComponent.Volume());
            ChangeVisibilityStatus("1");
        }
        private void ShowExtractAudio(object sender, RoutedEventArgs e)
        {
            // 跳转到提取音频页面
            this.toolFrame.NavigationService.Navigate(new UserComponent.ToolsComponent.ExtractAudio());
            ChangeVisibilityStatus("1");
        }
        private void ShowShorten(object sender, RoutedEventArgs e)
        {
            // 跳转到功能-缩短时间页面
            this.toolFrame.NavigationService.Navigate(new UserComponent.ToolsComponent.Shorten());
            ChangeVisibilityStatus("1");
        }
        private void ShowExtract(object sender, RoutedEventArgs e)
        {
            // 跳转到功能-提取时间页面
            this.toolFrame.NavigationService.Navigate(new UserComponent.ToolsComponent.Extract());
            ChangeVisibilityStatus("1");
        }

        public void GoBack(object sender, MouseButtonEventArgs e)
        {
            // The shared player is disposed before the menu is restored.
            NAudioPlayerUtil.Instance.DisPose();
            ChangeVisibilityStatus("0");
            // Called with null sender and event arguments, so Playing receives no event data from
            // here.
            cutAudio.Playing(null, null);
        }

        /// <summary>
        /// 改变显示状态
        /// </summary>
        /// <param name="status">1:子页面 0:主页面</param>
        public void ChangeVisibilityStatus(string status)
        {
            // Only the exact string "0" shows the menu; any other value, such as "1" or "2", takes
            // the sub-page branch.
            if ("0" == status)
            {
                toolMenu.Visibility = Visibility.Visible;
                toolFrame.Visibility = Visibility.Collapsed;
                back.Visibility = Visibility.Collapsed;
            }
            else
            {
                toolMenu.Visibility = Visibility.Collapsed;
                toolFrame.Visibility = Visibility.Visible;
                back.Visibility = Visibility.Visible;
            }
        }
    }
}
