/*
 * Saving indicator view whose code only loads its markup, adding no behavior.
 */
using System.Windows.Controls;

namespace tts.UserComponent
{
    /// <summary>
    /// LoadingSave.xaml 的交互逻辑
    /// </summary>
    public partial class LoadingSave : UserControl
    {
        public LoadingSave()
        {
            InitializeComponent();
        }
    }
}
