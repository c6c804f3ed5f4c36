/*
 * Raises PropertyChanged for bound views; a property setter calls onPropertyChanged with no
 * argument, and the compiler supplies that property's name.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace tts.Common
{
    public class ViewModelBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public void onPropertyChanged([CallerMemberName] string propName = "")
        {
            // With no subscribers, the event is null and nothing is raised.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propName));
        }
    }
}
