/*
 * Synthesis loading view whose code only loads its markup, adding no behavior.
 */
using System.Windows.Controls;

namespace tts.UserComponent
{
    /// <summary>
    /// LoadingSynth.xaml 的交互逻辑
    /// </summary>
    public partial class LoadingSynth : UserControl
    {
        public LoadingSynth()
        {
            InitializeComponent();
        }
    }
}
