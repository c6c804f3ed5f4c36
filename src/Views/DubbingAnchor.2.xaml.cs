/*
 * Backs the voice-anchor picker dialog. It resizes its inner panel to follow the control's size
 * and plays an anchor's sample audio. It hands the chosen anchor or emotional sample to the rest
 * of the app through the static Send properties of Delegate_DubbingAnchor and
 * Delegate_DubbingAnchorSample, and forwards favourite and unfavourite clicks to the
 * AnchorViewModel it creates as its DataContext. Each click handler reads its model from the
 * DataContext of the clicked element, so the XAML item templates must bind those elements to
 * DubbingAnchorModel or DubbingAnchorSampleModel items. Choosing an anchor also closes the dialog
 * through the main window.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using tts.Common;
using tts.Models;
using tts.Utils;

namespace tts.Views
{
    /// <summary>
    /// DubbingAnchor.xaml 的交互逻辑
    /// </summary>
    public partial class DubbingAnchor : UserControl
    {
        /// <summary>
        /// Looked up once, when the control is built, among the application's open windows; it
        /// stays null if no MainWindow is open at that moment.
        /// </summary>
        private MainWindow _mainWindow = Application.Current.Windows.Cast<Window>().FirstOrDefault(window => window is MainWindow) as MainWindow;

        public DubbingAnchor()
        {
            InitializeComponent();
           
            // The handler is attached to this control's own size changes, so the inner panel keeps
            // its proportions whenever the dialog area is resized.
            SizeChanged += MainWindow_SizeChanged;
            //初始化数据
            AnchorViewModel anchorViewModel = new AnchorViewModel();
            DataContext = anchorViewModel;
        }

        private void MainWindow_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            var width = this.ActualWidth;
            var height = this.ActualHeight;
            //根据dubbingContent宽高设置dubbingAnchor宽高
            dubbingAnchorRoot.Width = width * 0.69;
            dubbingAnchorRoot.Height = height * 0.68;
        }

        private void Close(object sender, RoutedEventArgs e)
        {
            DialogUtil.CloseAnchorDialog();
        }

        /// <summary>
        /// 主播试听
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void NonEmotionalAnchor_Audition(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            DubbingAnchorModel dubbingAnchorModel = ((FrameworkElement)sender).DataContext as DubbingAnchorModel;
            //播放OSS存储的音频文件
            NAudioPlayerUtil.Instance.Play(dubbingAnchorModel.url, false);

        }
        /// <summary>
        /// 使用主播(非情感主播)
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private async void NonEmotionalAnchor_Use(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            //显示AnchorDetail的DubbingAnchorDesc和Template的DubbingTemplateDesc
            Delegate_DubbingAnchor.Send = ((FrameworkElement)sender).DataContext as DubbingAnchorModel;
            // Send is set before the dialog closes, so whatever receives the chosen anchor already
            // holds it when the dialog disappears.
            _mainWindow.CloseDubbingAnchor();
        }

        /// <summary>
        /// 带情感的主播试听
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void EmotionalAnchor_Audition(object sender, RoutedEventArgs e)
        {
            DubbingAnchorSampleModel dubbingAnchorSampleModel = ((FrameworkElement)sender).DataContext as DubbingAnchorSampleModel;
            //播放OSS存储的音频文件
            NAudioPlayerUtil.Instance.Play(dubbingAnchorSampleModel.url, false); 
        }

        /// <summary>
        /// 使用带情感的主播
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void EmotionalAnchor_Use(object sender, RoutedEventArgs e)
        {
            //显示AnchorDetail的DubbingAnchorDesc和Template的DubbingTemplateDesc
            Delegate_DubbingAnchorSample.Send = ((FrameworkElement)sender).DataContext as DubbingAnchorSampleModel;
            _mainWindow.CloseDubbingAnchor();
        }

        //收藏
        private void Collection(object sender, RoutedEventArgs e)
        {
            DubbingAnchorModel dubbingAnchorModel = ((FrameworkElement)sender).DataContext as DubbingAnchorModel;
            // The cast relies on the DataContext still being the AnchorViewModel set in the
            // constructor.
            AnchorViewModel anchorViewModel = (AnchorViewModel)DataContext;
            anchorViewModel.Collection(dubbingAnchorModel);
        }

        //取消收藏
        private void NonCollection(object sender, RoutedEventArgs e)
        {
            DubbingAnchorModel dubbingAnchorModel = ((FrameworkElement)sender).DataContext as DubbingAnchorModel;
            AnchorViewModel anchorViewModel = (AnchorViewModel)DataContext;
            anchorViewModel.CancelCollection(dubbingAnchorModel);
        }
    }
}
