/*
 * Video loading indicator whose code only loads its markup, with no behavior.
 */
using System.Windows.Controls;

namespace tts.UserComponent
{
    /// <summary>
    /// LoadingMP4.xaml 的交互逻辑
    /// </summary>
    public partial class LoadingMP4 : UserControl
    {
        public LoadingMP4()
        {
            InitializeComponent();
        }
    }
}
