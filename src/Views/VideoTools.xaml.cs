/*
 * Switches between a tool menu and a frame that hosts one tool page plus a back button. Each menu
 * handler navigates the frame to a new page, hides the menu and records the tool in openedTool;
 * GoBack disposes the shared audio player and shows the menu again.
 */
using HandyControl.Controls;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using tts.UserComponent;
using tts.UserComponent.ToolsComponent;
using tts.Utils;

namespace tts.Views
{
    /// <summary>
    /// VideoTools.xaml 的交互逻辑
    /// </summary>
    public partial class VideoTools : UserControl
    {
      
        /// <summary>
        /// Last tool opened: 0 none, 1 MD5, 2 text watermark, 3 library; going back leaves it
        /// unchanged, so RefreshCopywriting also checks the back button.
        /// </summary>
        private int openedTool = 0;
        #region 构造函数
        public VideoTools()
        {
            InitializeComponent();
        }
        #endregion
        /// <summary>
        /// MD5
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ShowMd5(object sender, RoutedEventArgs e)
        {
            this.toolFrame.NavigationService.Navigate(new Md5());
            this.ChangeVisibilityStatus("1");
            openedTool = 1;
        }
        /// <summary>
        /// 文字水印
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ShowWatermarkc(object sender, RoutedEventArgs e)
        {
            this.toolFrame.NavigationService.Navigate(new Watermarkc());
            this.ChangeVisibilityStatus("1");
            openedTool = 2;
        }
        /// <summary>
        /// 素材库
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ShowCopywriting(object sender, RoutedEventArgs e)
        {
            //隐藏上面的按钮
            Copywriting copywriting = new Copywriting();
            // The top bar is hidden and ChangeStatus runs before navigation, so the page already
            // has these settings when the frame shows it.
            copywriting.copywritingTop.Visibility = Visibility.Hidden;
            copywriting.ChangeStatus();
            this.toolFrame.NavigationService.Navigate(copywriting);
            this.ChangeVisibilityStatus("1");
            openedTool = 3;
        }
        public void RefreshCopywriting()
        {
            // Both checks are needed: openedTool stays 3 after GoBack, so without the visibility
            // test this would reopen the library from the menu.
            if (this.back.Visibility==Visibility.Visible && openedTool == 3)
            {
                //隐藏上面的按钮
                Copywriting copywriting = new Copywriting();
                copywriting.copywritingTop.Visibility = Visibility.Hidden;
                copywriting.ChangeStatus();
                this.toolFrame.NavigationService.Navigate(copywriting);
                this.ChangeVisibilityStatus("1");
            }
        }
        public  void ChangeVisibilityStatus(string status)
        {
            // Only "0" shows the menu; any other value, such as "1", shows the frame and back
            // button.
            if ("0" == status)
            {
                this.toolMenu.Visibility = Visibility.Visible;
                this.toolFrame.Visibility = Visibility.Hidden;
                this.back.Visibility = Visibility.Hidden;
            }
            else
            {
                this.toolMenu.Visibility = Visibility.Hidden;
                this.toolFrame.Visibility = Visibility.Visible;
                this.back.Visibility = Visibility.Visible;
            }
        }

        public void GoBack(object sender, MouseButtonEventArgs e)
        {
            // Disposes the shared NAudio player so playback stops before the menu returns.
            NAudioPlayerUtil.Instance.DisPose();
            ChangeVisibilityStatus("0");
        }
    }
}
