/*
 * Hosts the audio tool menu and swaps it for a frame that shows one tool page at a time. Each tile
 * handler navigates the frame to a tool page, then calls ChangeVisibilityStatus with "1" to hide
 * the menu and show the frame and back button. GoBack reverses this with "0". The cut page is
 * built once and reused on every visit, while every other tool page is created anew each time, so
 * only the cut page keeps its state between visits.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Navigation;
using tts.Utils;
using tts.Views;
using tts.UserComponent;
using tts.UserComponent.ToolsComponent;

namespace tts.Views
{
    /// <summary>
    /// AudioTools.xaml 的交互逻辑
    /// </summary>
    public partial class AudioTools : Page
    {
        MainWindow mainWindow = Application.Current.Windows.Cast<Window>().FirstOrDefault(window => window is MainWindow) as MainWindow;
        /// <summary>
        /// The single cut page shared by ShowCutAudio and GoBack. It is created in the constructor,
        /// so it exists before either handler runs.
        /// </summary>
        CutAudio cutAudio = null;
        public AudioTools()
        {
            InitializeComponent();

            cutAudio = new CutAudio();
        }

        private void ShowCutAudio(object sender, RoutedEventArgs e)
        {
            toolFrame.NavigationService.Navigate(cutAudio);
            ChangeVisibilityStatus("1");
        }
        private void ShowSplicing(object sender, RoutedEventArgs e)
        {
            toolFrame.NavigationService.Navigate(new tts.UserComponent.Splicing());
            ChangeVisibilityStatus("1");
        }
        private void ShowFormat(object sender, RoutedEventArgs e)
        {
            toolFrame.NavigationService.Navigate(new tts.UserComponent.ToolsComponent.Format());
            ChangeVisibilityStatus("1");
        }
        private void ShowAddBgm(object sender, RoutedEventArgs e)
        {
            toolFrame.NavigationService.Navigate(new tts.UserComponent.ToolsComponent.AddBgm());
            ChangeVisibilityStatus("1");
        }
        private void ShowVolume(object sender, RoutedEventArgs e)
        {
            toolFrame.NavigationService.Navigate(new tts.UserComponent.ToolsComponent.Volume());
            ChangeVisibilityStatus("1");
        }
        private void ShowExtractAudio(object sender, RoutedEventArgs e)
        {
            toolFrame.NavigationService.Navigate(new tts.UserComponent.ToolsComponent.ExtractAudio());
            ChangeVisibilityStatus("1");
        }

        private void ShowShorten(object sender, RoutedEventArgs e)
        {
            toolFrame.NavigationService.Navigate(new tts.UserComponent.ToolsComponent.Shorten());
            ChangeVisibilityStatus("1");
        }
        private void ShowExtract(object sender, RoutedEventArgs e)
        {
            toolFrame.NavigationService.Navigate(new tts.UserComponent.ToolsComponent.Extract());
            ChangeVisibilityStatus("1");
        }

        public void GoBack(object sender, MouseButtonEventArgs e)
        {
            // Calls DisPose on the shared player before the menu returns, whichever tool page was
            // open.
            NAudioPlayerUtil.Instance.DisPose();
            ChangeVisibilityStatus("0");
            // Runs the reused cut page's Playing handler with a null sender and null args. Because
            // that page outlives each visit, this runs on every return, even when another tool was
            // shown.
            cutAudio.Playing(null, null);
        }

        /// <summary>
        /// 切换目录页面和功能页面显示
        /// </summary>
        /// <param name="status">"0":目录页面 "1":功能页面</param>
        public void ChangeVisibilityStatus(string status)
        {
            // Only the exact string "0" selects the menu. Any other value, including null, falls
            // through to the tool view.
            if ("0" == status)
            {
                toolMenu.Visibility = Visibility.Visible;
                toolFrame.Visibility = Visibility.Hidden;
                back.Visibility = Visibility.Hidden;
            }
            else
            {
                // The back button is shown and hidden together with the frame, so it is reachable
                // only while a tool page is on screen.
                toolMenu.Visibility = Visibility.Hidden;
                toolFrame.Visibility = Visibility.Visible;
                back.Visibility = Visibility.Visible;
            }
        }
    }
}
