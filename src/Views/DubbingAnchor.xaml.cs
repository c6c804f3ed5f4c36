/*
 * Code-behind for a voice-anchor picker. It creates an AnchorViewModel as its data context, keeps
 * an inner panel sized to the control, plays anchor samples, and forwards favorite and search
 * actions to the view model. Choosing an anchor stores the clicked item's model in a static Send
 * property and then asks the main window to close the picker, so the choice is handed over before
 * the picker goes away. Every handler takes its item from the sender's DataContext.
 */
using tts.Common;
using tts.Models;
using tts.Utils;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace tts.Views
{
    public partial class DubbingAnchor : UserControl
    {
        /// <summary>
        /// Found once, when the control is created, among the application's open windows; it is
        /// null if no MainWindow is open at that moment.
        /// </summary>
        private MainWindow _mainWindow = Application.Current.Windows.Cast<Window>().FirstOrDefault(window => window is MainWindow) as MainWindow;
        public DubbingAnchor()
        {
            InitializeComponent();
            // Although the handler is named after the main window, it is attached to this
            // control's own SizeChanged event.
            this.SizeChanged += MainWindow_SizeChanged;

            AnchorViewModel viewModel = new AnchorViewModel();
            this.DataContext = viewModel;
        }

        private void MainWindow_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            double width = this.ActualWidth;
            double height = this.ActualHeight;

            // The root panel stays at 74% of the control's width and 68% of its height, so a
            // 1000x800 control gives a 740x544 panel.
            dubbingAnchorRoot.Width = width * 0.74;
            dubbingAnchorRoot.Height = height * 0.68;
        }
        private void Close(object sender, RoutedEventArgs e)
        {
            DialogUtil.CloseAnchorDialog();
        }

        //非情绪配音员试听
        private void NonEmotionalAnchor_Audition(object sender, MouseButtonEventArgs e)
        {
            var element = sender as FrameworkElement;
            var dataContext = element.DataContext as DubbingAnchorModel;

            // The sample is played by the shared player instance from the url on the clicked
            // anchor's model.
            NAudioPlayerUtil.Instance.Play(dataContext.url, false);
        }

        //非情绪配音员“试听并使用”按钮。
        private async void NonEmotionalAnchor_Use(object sender, MouseButtonEventArgs e)
        {
            var element = sender as FrameworkElement;
            var dataContext = element.DataContext as DubbingAnchorModel;
            // The choice is stored before the picker closes, so whatever reads Send finds it
            // already set.
            tts.Common.Delegate_DubbingAnchor.Send = dataContext;
            _mainWindow.CloseDubbingAnchor();
        }

        //情绪配音员试听
        private void EmotionalAnchor_Audition(object sender, RoutedEventArgs e)
        {
            var element = sender as FrameworkElement;
            // Emotional anchors are bound to DubbingAnchorSampleModel items rather than
            // DubbingAnchorModel.
            var dataContext = element.DataContext as DubbingAnchorSampleModel;

            NAudioPlayerUtil.Instance.Play(dataContext.url, false);
        }

        //情绪配音员“试听并使用”按钮。
        private void EmotionalAnchor_Use(object sender, RoutedEventArgs e)
        {
            var element = sender as FrameworkElement;
            var dataContext = element.DataContext as DubbingAnchorSampleModel;

            Delegate_DubbingAnchorSample.Send = dataContext;
            _mainWindow.CloseDubbingAnchor();
        }


        private void Collection(object sender, RoutedEventArgs e)
        {
            var element = sender as FrameworkElement;
            var dataContext = element.DataContext as DubbingAnchorModel;

            AnchorViewModel viewModel = this.DataContext as AnchorViewModel;
            // Favoriting goes through the view model set as DataContext in the constructor; the
            // cast expects that DataContext has not been replaced.
            viewModel.Collection(dataContext);
        }
        private void NonCollection(object sender, RoutedEventArgs e)
        {
            var element = sender as FrameworkElement;
            var dataContext = element.DataContext as DubbingAnchorModel;

            AnchorViewModel viewModel = this.DataContext as AnchorViewModel;
            viewModel.CancelCollection(dataContext);
        }
        private void Collection_emotion(object sender, RoutedEventArgs e)
        {
            var element = sender as FrameworkElement;
            var dataContext = element.DataContext as DubbingAnchorModel;

            AnchorViewModel viewModel = this.DataContext as AnchorViewModel;
            viewModel.Collection_emotion(dataContext);
        }
        private void NonCollection_emotion(object sender, RoutedEventArgs e)
        {
            var element = sender as FrameworkElement;
            var dataContext = element.DataContext as DubbingAnchorModel;

            AnchorViewModel viewModel = this.DataContext as AnchorViewModel;
            viewModel.CancelCollection_emotion(dataContext);
        }
        private void SearchAnchor(object sender, TextChangedEventArgs e)
        {
            (this.DataContext as AnchorViewModel).SearchAnchor(searchAnchorTextBox.Text);
            // The filter runs on every keystroke. An empty box shows the by-type list and hides
            // the results; any text swaps the two.
            AnchorsOfSearch.Visibility = searchAnchorTextBox.Text == "" ? Visibility.Collapsed : Visibility.Visible;
            AnchorsOfType.Visibility = searchAnchorTextBox.Text == "" ? Visibility.Visible : Visibility.Collapsed;
        }
    }
}
