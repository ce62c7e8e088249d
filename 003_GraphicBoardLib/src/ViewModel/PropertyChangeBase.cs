using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace GraphicBoardLib.ViewModel
{
    /// <summary>
    /// Base of the bindable classes: raises PropertyChanged for one of its properties.
    /// </summary>
    public class PropertyChangeBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
