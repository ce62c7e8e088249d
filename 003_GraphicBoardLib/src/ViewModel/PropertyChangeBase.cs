using System.ComponentModel;

namespace GraphicBoardLib.ViewModel
{
    /// <summary>
    /// Base of the bindable classes: their PropertyChanged event.
    /// </summary>
    public class PropertyChangeBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
    }
}
