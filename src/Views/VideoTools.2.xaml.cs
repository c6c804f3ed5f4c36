/*
 * Switches between a tool menu and a frame hosting one tool page at a time. Each Show handler
 * navigates the frame to a new page, flips to frame mode and records the tool in openedTool.
 * GoBack disposes the shared audio player and restores the menu, while RefreshCopywriting rebuilds
 * the copywriting page only while it is showing.
 */
using System.Windows.Controls;
using System.Windows;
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
		/// 0 means nothing opened yet; 1, 2 and 3 are set by ShowMd5, ShowWatermarkc and
		/// ShowCopywriting.
		/// </summary>
		int openedTool = 0;
		public VideoTools()
		{
			InitializeComponent();
		}

		private void ShowMd5(object sender, RoutedEventArgs e)
		{
			toolFrame.NavigationService.Navigate(new Md5());
			ChangeVisibilityStatus("1");
			openedTool = 1;
		}

		private void ShowWatermarkc(object sender, RoutedEventArgs e)
		{
			toolFrame.NavigationService.Navigate(new Watermarkc());
			ChangeVisibilityStatus("1");
			openedTool = 2;
		}

		private void ShowCopywriting(object sender, RoutedEventArgs e)
		{
			Copywriting c = new Copywriting();
			// RefreshCopywriting repeats this setup (hide the top bar, call ChangeStatus,
			// navigate), so changes here must be copied there.
			c.copywritingTop.Visibility = Visibility.Collapsed;
			c.ChangeStatus();
			toolFrame.NavigationService.Navigate(c);
			ChangeVisibilityStatus("1");
			openedTool = 3;
		}

		public void RefreshCopywriting()
		{
			// Both checks are needed: back is visible only while a tool is open, and openedTool is
			// never reset on return, so it alone could reopen over the menu.
			if (back.Visibility == Visibility.Visible && openedTool == 3)
			{
				Copywriting c = new Copywriting();
				c.copywritingTop.Visibility = Visibility.Collapsed;
				c.ChangeStatus();
				toolFrame.NavigationService.Navigate(c);
				ChangeVisibilityStatus("1");
			}
        }


		/// <summary>
		/// 更改组件显示状态
		/// </summary>
		/// <param name="status"></param>
		public void ChangeVisibilityStatus(string status)
		{
			// Only "0" shows the menu; any other string, including null, shows the frame and back
			// button.
			if("0" == status) {
				toolMenu.Visibility = Visibility.Visible;
				toolFrame.Visibility = Visibility.Collapsed;
				back.Visibility = Visibility.Collapsed;
			} else {
				toolMenu.Visibility = Visibility.Collapsed;
				toolFrame.Visibility = Visibility.Visible;
				back.Visibility = Visibility.Visible;
			}						
		}

		public void GoBack(object sender, MouseButtonEventArgs e)
		{
			// The page stays loaded in the hidden frame; only the player is disposed.
			NAudioPlayerUtil.Instance.DisPose();
			ChangeVisibilityStatus("0");
		}

	}
}
