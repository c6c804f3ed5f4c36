/*
 * Upload loading view whose code only loads its markup, adding no behavior.
 */
using System.Windows.Controls;

namespace tts.UserComponent
{
    /// <summary>
    /// LoadingUpload.xaml 的交互逻辑
    /// </summary>
    public partial class LoadingUpload : UserControl
    {
        public LoadingUpload()
        {
            InitializeComponent();
        }
    }
}
